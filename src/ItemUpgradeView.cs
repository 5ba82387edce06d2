/*
 * Lists one upgrade slot per item config, fills them from the player's stored levels each time the
 * view opens, and handles upgrade clicks by charging coins and raising the level by one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemUpgradeView : BaseUiView
{
    private const int MaxLevel = GameConfig.ItemMaxLv;

    public Transform ContentTrans;

    public GameObject CloseBtn;

    List<ItemUpgradeSlot> _itemList;  

    private void Awake()
    {
        _itemList = new List<ItemUpgradeSlot>();
        var count = ItemConfig.AllConfigs.Count;
        var res = Resources.Load("ItemUpgradeSlot");
        // Slots are created once, in config order, so slot i shows AllConfigs[i]; UpdateDiplay
        // relies on the counts matching.
        for (var i = 0; i < count; i++)
        {
            var item = (Instantiate(res, ContentTrans) as GameObject).GetComponent<ItemUpgradeSlot>();
            item.Init(OnUpgradeItem);
            _itemList.Add(item);
        }

        UGUIEventListener.Get(CloseBtn).onClick += OnClose;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowItemUpgrade, OnShow);

        Hide();
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ChangeLanguage, OnChangeLanguage);
    }

    private void OnChangeLanguage(IEventData obj)
    {
        // Only the configs are rebuilt; the slots show them the next time the view opens, since
        // UpdateDiplay runs on every show.
        ItemConfig.InitConfigs();
    }

    private void OnClose(GameObject go)
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);
        Hide();
    }

    private void OnShow(IEventData obj)
    {
        UpdateDiplay();
        Show();
    }

    private void UpdateDiplay()
    {
        var upgradeMap = GameData.UserItemUpgradeData.UpgradMap;
        var count = ItemConfig.AllConfigs.Count;
        for (int i = 0; i < count; i++)
        {
            var config = ItemConfig.AllConfigs[i];
            var curLv = upgradeMap[config.Id];
            _itemList[i].Show(config, curLv);
        }
    }
    

    private void OnUpgradeItem(ItemConfig config, int curLv, ItemUpgradeSlot slot)
    {
        // These checks repeat the slot's display rules, so a click at max level or on a fixed item
        // does nothing.
        if (curLv >= MaxLevel || !config.CanUpgrade)
        {
            return;
        }
        var cost = config.InitCost + config.LvAddCost * curLv;
        if (cost > GameData.Coins)
        {
            // Short of coins, a tip with the not-enough-gold text is queued and nothing is spent.
            AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<string>(EventEnums.ShowTip, GameData.LangNotEnoughGold));
            return;
        }
        var data = GameData.UserItemUpgradeData;
        var dic = data.UpgradMap;
        dic[config.Id] = curLv + 1;
        GameData.UserItemUpgradeData = data;
        GameData.Coins -= cost;
        // Only the clicked slot redraws, showing the new level and the next price.
        slot.Show(config, curLv + 1);
    }
}
