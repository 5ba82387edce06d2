using UnityEngine;

/// <summary>
/// A tween played on this object: ResetToBeginning puts it at its start, PlayForward runs it once
/// to its end over duration seconds. Subclasses say what the factor (0 to 1) changes.
/// </summary>
public class UITweener : MonoBehaviour
{
    public float duration = 0.3f;

    private float _factor;
    private bool _playing;

    public void ResetToBeginning()
    {
        _playing = false;
        _factor = 0f;
        OnUpdate(_factor);
    }

    public void PlayForward()
    {
        _playing = true;
    }

    private void Update()
    {
        if (!_playing)
        {
            return;
        }
        _factor = duration > 0f ? Mathf.Clamp01(_factor + Time.deltaTime / duration) : 1f;
        OnUpdate(_factor);
        if (_factor >= 1f)
        {
            _playing = false;
        }
    }

    protected virtual void OnUpdate(float factor)
    {
    }
}
