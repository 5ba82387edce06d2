using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar shown by the fill of an image; Value is a percentage, 0 to 100.
/// </summary>
public class FilledProgressBar : MonoBehaviour
{
    public Image FillImage;

    private float _value;

    public float Value
    {
        get { return _value; }
        set
        {
            _value = value;
            FillImage.fillAmount = Mathf.Clamp01(value / 100f);
        }
    }
}
