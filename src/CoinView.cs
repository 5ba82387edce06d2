/*
 * Keeps the coin label in line with the player's coins: it reads GameData.Coins when enabled or
 * shown, and in between it takes the new count carried by each CoinNumChange event.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinView : BaseUiView {

    public Text CoinText;
    public UITweener AddCoinTween;

    void Awake() {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.CoinNumChange, OnCoinChange);
    }

    void OnEnable() {
        UpdateView();
    }

    void OnCoinChange(IEventData eventData) {
        ParamEvent<int> paramEvent = (eventData as ParamEvent<int>);
        CoinText.text = paramEvent.GetParam().ToString();
    }

    void UpdateView() {
        CoinText.text = GameData.Coins.ToString();
    }

    protected override void Show() {
        UpdateView();
        base.Show();
    }
}
