/*
 * Rating prompt for the main menu that removes itself once the game is rated; otherwise it is
 * hidden on start and on StartGame and may appear on ShowMainMenu. Yes marks the game rated and
 * opens the rating page. No records today's day and broadcasts NoRating, which hides both rating
 * prompts.
 */
using UnityEngine;
using System;

public class RatingGuideView : BaseUiView
{
    public GameObject YesBtn;
    public GameObject NoBtn;
    public GameObject closeBtn;

    private void Awake()
    {
        if (GameData.IsRated)
        {
            Destroy(gameObject);
            return;
        }
        UGUIEventListener.Get(YesBtn).onClick += OnYes;
        UGUIEventListener.Get(NoBtn).onClick += OnNo;
        UGUIEventListener.Get(closeBtn).onClick += OnClose;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.NoRating, OnRaing);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowMainMenu, OnGameOver);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.StartGame, OnStartGame);
        Hide();
    }
    private void OnRaing(IEventData obj)
    {
        Hide();
    }
    private void OnGameOver(IEventData obj)
    {
        // A prompt that is already visible is left as it is rather than evaluated again.
        if (ViewObject.activeInHierarchy)
        {
            return;
        }
        DesideShow();
    }
    private void OnStartGame(IEventData obj)
    {
        Hide();
    }
    private void OnClose(GameObject go)
    {
        Hide();
    }
    private void OnNo(GameObject go)
    {
        // Only the day of the month is stored, so DesideShow treats any later date with the same
        // day number as the same day.
        GameData.LastShowMainRatingGuideDay = DateTime.Now.Day;
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.NoRating);
        Hide();
    }
    private void OnYes(GameObject go)
    {
        GameData.IsRated = true;
        Hide();
        Application.OpenURL(GameConfig.RatingUrl);
    }
    protected override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// The prompt shows only when remote config enables it, at least one game was started since the
    /// last result rating prompt (that counter is raised and reset by ResultRatingView), the game
    /// is unrated, and No was not pressed on a date with the current day of the month.
    /// </summary>
    private void DesideShow()
    {
        if (!RemoteConfig.OpenRatingGuide)
        {
            Hide();
            return;
        }
        if (GameData.GamePlayedSincedLastRatingShow <= 0)
        {
            Hide();
            return;
        }
        if (GameData.IsRated)
        {
            Hide();
            return;
        }
        if (GameData.LastShowMainRatingGuideDay != DateTime.Now.Day)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }
}
