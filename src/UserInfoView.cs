/*
 * Header that shows the player's name and coin count outside of games. It hides on StartGame and
 * shows again on GameOver or a forced exit. Showing refreshes both fields from GameData, while
 * coin and name events update them directly from the event value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfoView : BaseUiView
{
    public Text NameText;
    public Text CoinText;

    public UITweener CoinTweener;

    public GameObject SetInfoBtn;

    void Awake()
    {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.CoinNumChange, OnCoinChange);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.StartGame, OnGameStart);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.GameOver, OnGameOver);
	    AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayerForceExitLimitTimeGame, OnGameOver);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.RewardAdShowed, OnRewardAdShowed);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayerNameChange, OnNameChange);
        UGUIEventListener.Get(SetInfoBtn).onClick += OnSetInfo;
        UpdateView();
        Show();
    }

    void OnSetInfo(GameObject go)
    {
        // HideMainMenu is queued before the detail view is opened.
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.HideMainMenu);
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowUserDetail);
    }


    void OnRewardAdShowed(IEventData obj)
    {
        // Coins are granted only for the reward status equal to GameConfig.RewardAdCoin. This
        // handler adds to GameData.Coins but does not change CoinText itself.
        var rewardStatus = (obj as ParamEvent<int>).GetParam();
        if (rewardStatus != GameConfig.RewardAdCoin)
        {
            return;
        }
        GameData.Coins += GameConfig.RewardCoin;
    }

    void OnNameChange(IEventData obj)
    {
        NameText.text = (obj as ParamEvent<string>).GetParam();
    }

    void OnGameOver(IEventData obj)
    {
        Show();
    }

    void OnGameStart(IEventData obj)
    {
        Hide();
    }

    void OnCoinChange(IEventData eventData)
    {
        // Each coin change queues an effect sound and restarts the coin tween before setting the
        // text.
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<string>(EventEnums.PlayEffectSound , "jiesuan"));
        CoinTweener.ResetToBeginning();
        CoinTweener.PlayForward();

        var paramEvent = eventData as ParamEvent<int>;
        // The number shown comes from the event's int, not from GameData.Coins.
        CoinText.text = paramEvent.GetParam().ToString();
    }

    protected override void Show()
    {
        UpdateView();
        base.Show();
    }

    protected override void Hide()
    {
        base.Hide();
    }

    void UpdateView()
    {
        CoinText.text = GameData.Coins.ToString();
        NameText.text = GameData.LocalPlayerName;
    }
}
