/*
 * Shows the background view when a limit-time game is force-exited or an interstitial ad is shown,
 * and hides it when a game starts.
 */
using UnityEngine;

public class BgView : BaseUiView {

	void Awake () {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.StartGame, OnGameStart);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayerForceExitLimitTimeGame, OnGameOver);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowInterstitialAd, OnGameOver);
	}

    private void OnGameOver(IEventData obj) {
        Show();
    }

    private void OnGameStart(IEventData obj) {
        Hide();
    }
}
