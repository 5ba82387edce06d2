using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading spinner: fills its image over and over while shown.
/// </summary>
public class LoopFillImage : MonoBehaviour
{
    public Image FillImage;
    public float LoopTime = 1f;

    private void Update()
    {
        FillImage.fillAmount = Mathf.Repeat(Time.unscaledTime / LoopTime, 1f);
    }
}
