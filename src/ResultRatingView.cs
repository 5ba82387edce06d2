/*
 * Rating prompt on the game over screen, limited by a daily allowance and by a count of games
 * started. Awake refills the allowance when the stored day differs, StartGame increments the games
 * counter, and each GameOver runs DecideShow, which either shows the prompt and resets the counter
 * or hides it.
 */
using UnityEngine;
using System;

public class ResultRatingView : BaseUiView
{
    public GameObject YesBtn;
    public GameObject NoBtn;

    private void Awake()
    {
        if (GameData.IsRated)
        {
            Destroy(gameObject);
            return;
        }
        // On first launch, allow one prompt today and require 5 games before it.
        if (GameData.FirstGame)
        {
            GameData.TodayResultRatingGuideCount = 1;
            GameData.NextTimeShowRating = 5;
            GameData.LastShowResultRatingGuideDay = DateTime.Today.Day;
        }
        else if (GameData.LastShowResultRatingGuideDay != DateTime.Today.Day)
        {
            GameData.TodayResultRatingGuideCount = 1;
            GameData.LastShowResultRatingGuideDay = DateTime.Today.Day;
        }
        UGUIEventListener.Get(YesBtn).onClick += OnYes;
        UGUIEventListener.Get(NoBtn).onClick += OnNo;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.NoRating, OnRaing);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.GameOver, OnShowResult);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.StartGame, OnGameStart);
        Hide();
    }
    private void OnRaing(IEventData obj)
    {
        Hide();
    }
    private void OnGameStart(IEventData obj)
    {
        GameData.GamePlayedSincedLastRatingShow++;
    }
    private void OnShowResult(IEventData obj)
    {
        DecideShow();
    }
    /// <summary>
    /// Unlike the main menu prompt, declining here records no day, so only the daily allowance
    /// limits another showing.
    /// </summary>
    private void OnNo(GameObject go)
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.NoRating);
        Hide();
    }
    private void OnYes(GameObject go)
    {
        GameData.IsRated = true;
        Hide();
        Application.OpenURL(GameConfig.RatingUrl);
    }

    /// <summary>
    /// Every path queues exactly one event: ShowResultRating when the prompt shows, otherwise
    /// NoResultRating.
    /// </summary>
    private void DecideShow()
    {
        if (!RemoteConfig.OpenRatingGuide)
        {
            AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.NoResultRating);
            Hide();
            return;
        }
        if (GameData.IsRated)
        {
            AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.NoResultRating);
            Hide();
            return;
        }
        if (GameData.TodayResultRatingGuideCount <= 0)
        {
            AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.NoResultRating);
            Hide();
            return;
        }
        // Example: with a threshold of 5, the fifth StartGame brings the counter to 5 and that
        // game's GameOver shows the prompt. The counter then restarts at 0, and the next showing
        // needs 10 games and a refilled allowance.
        if (GameData.GamePlayedSincedLastRatingShow >= GameData.NextTimeShowRating)
        {
            AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowResultRating);
            GameData.GamePlayedSincedLastRatingShow = 0;
            GameData.NextTimeShowRating = 10;
            GameData.TodayResultRatingGuideCount--;
            Show();
        }
        else
        {
            AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.NoResultRating);
            Hide();
        }
    }
}
