/*
 * Shows ranking rows from a fixed pool of LeaderBoardItem objects built once in Awake. Picking a
 * tag in ChooseTag maps the tag index to a GameType, turns the loading indicator on and queues a
 * LoadLeaderboardData request. The reply arrives as LeaderboardDataLoded, which turns the
 * indicator off, fills the rows and sets the local player's rank text. ShowRankView selects tag 1
 * and shows the view, and the close button returns to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class LeaderBoardView : BaseUiView
{
    public TagMenu ChooseTag;
    public Transform ContentTrans;
    public ScrollRect ItemScroll;
    public Text LocalRank;
    public GridLayoutGroup Layout;
    public GameObject CloseBtn;
    List<LeaderBoardItem> _itemList;

    /// <summary>
    /// Maps tag index to game mode; an index not listed here makes the dictionary lookup in
    /// OnChooseTag throw KeyNotFoundException.
    /// </summary>
    static Dictionary<int, GameType> _TypeMap = new Dictionary<int, GameType>
    {
        { 1, GameType.Infinite },
        { 2, GameType.LimitTime },
        { 3, GameType.Item }
    };

    void Awake()
    {
        _itemList = new List<LeaderBoardItem>();

        //生成30个对象。
        var obj = Resources.Load("LeaderboardItem");
        // The pool size is fixed at GameConfig.ShowRankCnt and OnDataLoaded never adds rows, so a
        // reply longer than the pool is cut to it.
        for (int i = 0; i < GameConfig.ShowRankCnt; i++)
        {
            var go = GameObject.Instantiate(obj, ContentTrans) as GameObject;
            var item = go.GetComponent<LeaderBoardItem>();
            item.name = "Item"+i;
            _itemList.Add(item);
        }

        ChooseTag.Init(OnChooseTag);

        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowRankView, OnShowRank);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LeaderboardDataLoded, OnDataLoaded);

        UGUIEventListener.Get(CloseBtn).onClick += OnClose;

        for (int i = 0; i < GameConfig.ShowRankCnt; i++)
        {
            _itemList[i].Hide();
        }

        Hide();
    }

    void OnClose(GameObject go)
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);
        Hide();
    }

    //加载数据完成。
    void OnDataLoaded(IEventData obj)
    {
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<bool>(EventEnums.NetLoading, false));

        var msgObj = obj as ParamEvent<List<LeaderboardData>>;
        var msgList = msgObj.GetParam();

        int showItemCnt = _itemList.Count;

        string rankStr = Lang.noRank[GameData.CurrentLang];
        if (msgList == null || msgList.Count <= 0)
        {
            for (int i = 0; i <showItemCnt; i++)
            {
                _itemList[i].Hide();
            }
        
            //显示没有任何排行数据。

            LocalRank.text = rankStr;
      
            return;
        }

        // Rows beyond the reply are hidden: with a pool of 30 rows and 12 entries, rows 0 to 11
        // are filled and rows 12 to 29 are hidden.
        int displayCnt = msgList.Count;

        for (int i = 0; i < showItemCnt; i++)
        {
            if (i < displayCnt)
            {
                _itemList[i].UpdateDisplay(msgList[i]);
            }
            else
            {
                _itemList[i].Hide();
            }
        }

        //更新用户自己的排行。

        for (int i = 0; i < msgList.Count; i++)
        {
            // Searches the whole reply, including entries past the pool size, so the rank text can
            // show a rank whose row is not displayed; with no local entry the no-rank text stays.
            if (msgList[i].IsLocal)
            {
                rankStr = msgList[i].Rank.ToString();
                break;
            }
        }

        LocalRank.text = rankStr;
    }

    void OnChooseTag(int index, TagMenuItem tagObj)
    {
        var curType = _TypeMap[index];

        //选择排行课程的时候，要加入之前 排行课程id的设置。

        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<GameType>(EventEnums.ClickLeaderboard,curType));

        // The id sent with the request is looked up by the mode, not by the tag index.
        string leaderboardId = GameConfig.LeaderBoardIdMap[curType];

        //请求数据
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<bool>(EventEnums.NetLoading, true));

        AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.LoadLeaderboardData, new object[] { leaderboardId, GameConfig.RankCount }));
    }

    void OnShowRank(IEventData obj)
    {
        ChooseTag.ChooseTag(1);
        Show();
    }
}
