/*
 * Pages through a fixed set of help panels one at a time, either on request or by itself on the
 * very first game.
 */
using UnityEngine;

public class HelpView : BaseUiView
{
    public GameObject[] HelpDisplays;
    public GameObject CloseBtn;
    public GameObject NextBtn;

    private int _curHelpIndex;

    private bool _closeOnFinish;

    private void Awake()
    {
        UGUIEventListener.Get(CloseBtn).onClick += OnClose;
        UGUIEventListener.Get(NextBtn).onClick += OnNext;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowHelpMenu, OnShow);
    }

    private void Start()
    {
        if(GameData.FirstGame)
        {
            // On the first game the help opens alone and closes after the last page; OnShow resets
            // _closeOnFinish, so the flag is set after that call.
            OnShow(null);
            _closeOnFinish = true;
            GameData.FirstGame = false;
        }
        else
        {
            Hide();
        }
    }


    private void OnShow(IEventData obj)
    {
        _closeOnFinish = false;
        _curHelpIndex = 0;
        UpdataDisplay();
        Show();
    }

    private void UpdataDisplay()
    {
        var len = HelpDisplays.Length;
        for (var i = 0; i < len; i++)
        {
            HelpDisplays[i].SetActive(i == _curHelpIndex);
        }
    }

  
    private void OnNext(GameObject go)
    {
        _curHelpIndex++;
        // Opened on request, the help wraps past the last page back to page 0, e.g. with 3 pages,
        // Next on page 2 shows page 0.
        if (_curHelpIndex >= HelpDisplays.Length)
        {
            if (_closeOnFinish)
            {
                Hide();
                _closeOnFinish = false;
                return;
            }
            else
                _curHelpIndex = 0;
        }
        UpdataDisplay();
    }

   

    private void OnClose(GameObject go)
    {
        Hide();
    }

}
