/*
 * Reward coin button that stays hidden until a reward ad is loaded. It appears with a shake when
 * an ad loads, hides when an ad closes, and shakes again on game over or on the local player's
 * death.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardBtnView : MonoBehaviour
{
    public UITweener Shake;
    public Text RewardText;

    void Awake()
    {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.GameOver, OnGameOver);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LocalPlayerDead, OnGameOver);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.RewardAdLoaded, OnLoaded);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.RewardAdClosed, OnAdClosed);
        // The label shows the reward as X followed by GameConfig.RewardCoin.
        RewardText.text = "X" + GameConfig.RewardCoin;
        gameObject.SetActive(false);
    }
    private void OnAdClosed(IEventData obj)
    {
        gameObject.SetActive(false);
    }
    private void OnLoaded(IEventData obj)
    {
        gameObject.SetActive(true);
        Shake.ResetToBeginning();
        Shake.PlayForward();
    }
    private void OnGameOver(IEventData obj)
    {
        Shake.ResetToBeginning();
        Shake.PlayForward();
    }
}
