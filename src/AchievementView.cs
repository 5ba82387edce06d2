/*
 * Lists one achievement per group. Each score group, each total-kill group, the coin list and the
 * skin list become one row, built in Awake in that order. When shown, the view requests
 * achievement data if none is cached. Each row then shows the first achievement in its group that
 * is not both finished and rewarded. Reward clicks are forwarded as a GetAcReward event, and a
 * GetAcRewardSuccess event redraws the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementView : BaseUiView {

    public Transform ContentTrans;
    public GameObject CloseBtn;

    private List<AchievementItem> _itemList;
    /// <summary>
    /// Each inner list is one group, and its index matches the row at the same index in _itemList.
    /// </summary>
    private List<List<AchievementConfig>> _acTypeList;
    /// <summary>
    /// Set while waiting on a LoadAcData request this view made, so AcDataLoaded only ends the
    /// loading indicator and redraws for that request.
    /// </summary>
    private bool _isLoading;

    void Awake() {
        _isLoading = false;
        _acTypeList = new List<List<AchievementConfig>>();
        foreach (var item in GameConfig.ScoreAchievementMap) {
            _acTypeList.Add(item.Value);
        }
        foreach (var item in GameConfig.TotalKillAchievementMap) {
            _acTypeList.Add(item.Value);
        }
        _acTypeList.Add(GameConfig.CoinAchievementList);
        _acTypeList.Add(GameConfig.SkinAchievementList);

        //init items
        _itemList = new List<AchievementItem>();
        Object loadObj = Resources.Load("AchievementItem");
        int itemCount = _acTypeList.Count;
        for (int i = 0; i < itemCount; i++) {
            AchievementItem item = (Instantiate(loadObj, ContentTrans) as GameObject).GetComponent<AchievementItem>();
            item.Init(OnGetReward);
            _itemList.Add(item);
        }

        UGUIEventListener.Get(CloseBtn).onClick += OnClose;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.GetAcRewardSuccess, OnGetAcSuccess);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowAcheivement, OnShow);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.AcDataLoaded, OnDataLoaded);
        Hide();
    }

    void OnClose(GameObject go) {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);
        Hide();
    }

    void OnGetAcSuccess(IEventData obj) {
        UpdateDisplay();
    }

    void OnShow(IEventData obj) {
        Show();
        if (GameData.NetAcDataMap == null) { //doesn't load net ac ,load online
            _isLoading = true;
            AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<bool>(EventEnums.NetLoading, true));
            AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.LoadAcData);
        }
        else
            UpdateDisplay();
    }

    void OnDataLoaded(IEventData obj) {
        if (_isLoading) {
            AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<bool>(EventEnums.NetLoading, false));
            _isLoading = false;
            UpdateDisplay();
        }
    }

    void UpdateDisplay() {
        Dictionary<string, bool> rewardSaveData = GameData.UserAcRewardData.RewardMap;
        Dictionary<string, AchievementData> saveDataMap = GameData.NetAcDataMap;
        int count = _acTypeList.Count;
        for (int i = 0; i < count; i++) {
            AchievementItem item = _itemList[i];
            // Every row starts hidden and is shown again only when its group has a pending
            // achievement, so a group that is fully rewarded leaves its row hidden.
            item.Hide();
            List<AchievementConfig> dataList = _acTypeList[i];
            int acCount = dataList.Count;
            for (int j = 0; j < acCount; j++) {
                AchievementConfig config = dataList[j];
                string id = config.AchievementId;
                // Example: for a group [A, B, C] where A is finished and rewarded and B is
                // unfinished, A is skipped, B fills the row and the loop breaks, so C waits until
                // B is rewarded.
                if (saveDataMap.ContainsKey(id) && saveDataMap[id].IsFinsh && rewardSaveData.ContainsKey(id) && rewardSaveData[id]) {
                    continue;
                }
                item.UpdateDisplay(saveDataMap[id], config);
                item.Show();
                break;
            }
        }
    }

    void OnGetReward(string obj) {
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<string>(EventEnums.GetAcReward, obj));
    }
}
