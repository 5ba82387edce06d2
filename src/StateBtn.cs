using System;
using UnityEngine;

/// <summary>
/// An on/off button. Init shows the starting state through its callback; each click flips the
/// state and calls onOpen or onClose with the button.
/// </summary>
public class StateBtn : MonoBehaviour
{
    private bool _isOn;
    private Action<GameObject> _onOpen;
    private Action<GameObject> _onClose;

    public void Init(bool isOn, Action<GameObject> onOpen, Action<GameObject> onClose)
    {
        _onOpen = onOpen;
        _onClose = onClose;
        UGUIEventListener.Get(gameObject).onClick += OnClick;
        SetState(isOn);
    }

    private void OnClick(GameObject go)
    {
        SetState(!_isOn);
    }

    private void SetState(bool isOn)
    {
        _isOn = isOn;
        Action<GameObject> callback = isOn ? _onOpen : _onClose;
        if (callback != null)
        {
            callback(gameObject);
        }
    }
}
