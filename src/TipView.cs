/*
 * Popup that shows the string carried by a ShowTip event and hides when its close button is
 * clicked.
 */
using UnityEngine;

using UnityEngine.UI;

public class TipView : BaseUiView
{
    public GameObject CloseBtn;
    public Text Tip;
    private void Awake()
    {
        UGUIEventListener.Get(CloseBtn).onClick += OnClose;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowTip, OnShowTip);
        
        Hide();
    }

    void OnClose(GameObject go)
    {
        Hide();
    }

    void OnShowTip(IEventData obj)
    {
        var paramStrEvent = obj as ParamEvent<string>;
        Tip.text = paramStrEvent.GetParam();

        Show();
    }
}
