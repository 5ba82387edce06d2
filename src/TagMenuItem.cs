using UnityEngine;

/// <summary>
/// One tab of a TagMenu: its index and the mark shown while it is chosen.
/// </summary>
public class TagMenuItem : MonoBehaviour
{
    public int Index;
    public GameObject SelectedObj;

    public void SetSelected(bool selected)
    {
        if (SelectedObj)
        {
            SelectedObj.SetActive(selected);
        }
    }
}
