using UnityEngine;
using UnityEngine.UI;

//计时赛的开始显示。
public class LimitTimeGameView : BaseUiView
{
    /// <summary>
    /// Also shown for item mode, since MainMenu raises LimitTimeGameBegin there too; hidden on
    /// LimitTimeGameEnd or PlayerForceExitLimitTimeGame.
    /// </summary>
    public Text TimeText;

    // Use this for initialization
    void Awake()
    {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LimitTimeGameBegin, OnTimeGameBegin);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LimitTimeGameEnd, OnTimeGameEnd);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayerForceExitLimitTimeGame, OnTimeGameEnd);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LimitTimeGameTimeChange, OnTimeGameChange);

        Hide();
    }

    void OnTimeGameChange(IEventData obj)
    {
        var msgObj = obj as ParamEvent<int>;

        int leftTime = msgObj.GetParam();

        // Holds no timer itself; the text changes only on LimitTimeGameTimeChange.
        TimeText.text = DateUtils.SToMMSS(leftTime);
    }

    void OnTimeGameEnd(IEventData obj)
    {
        Hide();
    }

    void OnTimeGameBegin(IEventData obj)
    {
        //显示。
        Show();
        
    }
}
