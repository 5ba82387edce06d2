/*
 * Displays one item's upgrade row and reports a click on its upgrade button to the handler given
 * in Init, passing the item config, the level from the last Show and the slot itself so the caller
 * can redraw it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUpgradeSlot : BaseUiView
{
    /// <summary>
    /// At this level the button and the price are hidden.
    /// </summary>
    private const int MaxLevel = GameConfig.ItemMaxLv;

    public Image ItemIcon;
    public Text NameText;
    public Text DescText;
    public Text LvText;
    public Text DurationText;
    public Text GoldText;
    public GameObject LvUpBtn;
    public Text upgradeTxt;
    public Image GoldIcon;
    public GameObject UpgradeObj;

    private int _curItemId;
    private int _curItemLv;

    private ItemConfig _curItemConfig;
    

    void Awake()
    {
        upgradeTxt.text = Lang.upgrade[GameData.CurrentLang];
        UGUIEventListener.Get(LvUpBtn).onClick += OnLvUp;
    }

    private void OnLvUp(GameObject go)
    {
        if (OnUpLv != null)
        {
            OnUpLv(_curItemConfig,_curItemLv,this);
        }
    }

    public void Init(System.Action<ItemConfig,int,ItemUpgradeSlot> onUpLv)
    {
        // Assigning replaces any earlier handler instead of adding one.
        OnUpLv = onUpLv;
    }

    public event System.Action<ItemConfig,int,ItemUpgradeSlot> OnUpLv;
      
    

    public void Show(ItemConfig config,int curLv)
    {
        upgradeTxt.text = Lang.upgrade[GameData.CurrentLang];
        _curItemConfig = config;
        _curItemLv = curLv;
        _curItemId = config.Id;
        ItemIcon.overrideSprite = Resources.Load<Sprite>(config.ResourceName);
        NameText.text = config.Name;
        DescText.text = config.Desc;

        if (config.CanUpgrade)
        {
            // Duration grows by LevelAddDuration per level above 1, e.g. Duration 10,
            // LevelAddDuration 2 and level 3 give 14 s now and 16 s next.
            var curDuration = config.Duration + (curLv - 1) * config.LevelAddDuration;
            if (curLv < MaxLevel)
            {
                LvText.text = string.Format("LV{0}->{1}", curLv, curLv + 1);
                DurationText.text = string.Format("Time:{0}s->{1}s", curDuration, curDuration + config.LevelAddDuration);
                LvUpBtn.SetActive(true);
                GoldIcon.enabled = true;
                // The next level costs InitCost plus LvAddCost per current level, e.g. 100 + 50 ×
                // 3 = 250 at level 3; ItemUpgradeView charges the same amount.
                GoldText.text = (config.InitCost + config.LvAddCost * curLv).ToString();
                GoldText.enabled = true;
            }
            else
            {
                LvText.text = "LV" + MaxLevel;
                DurationText.text = string.Format("Time:{0}s", curDuration);
                LvUpBtn.SetActive(false);
                GoldIcon.enabled = false;
                GoldText.enabled = false;
            }
            UpgradeObj.SetActive(true);
        }
        else
        {
            // Items that can't be upgraded hide the whole upgrade block, leaving icon, name and
            // description.
            UpgradeObj.SetActive(false);
        }
    }
}
