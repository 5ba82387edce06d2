/*
 * Settings screen for control layout, language and the music and sound-effect switches. It opens
 * on the ShowControlSelect event and writes each choice straight into GameData as the player
 * clicks. It saves only when Confirm is pressed, which also returns to the main menu. Each
 * language button passes a code to setLanguage, which also updates the label and closes the picker
 * panel. The three layout buttons set GameData.ControlType and redraw through UpdateDisplay, which
 * the show handler also runs so the view matches the stored value before it appears.
 */
using UnityEngine;
using UnityEngine.UI;
public class SettingMenu : BaseUiView
{
    /// <summary>
    /// Selection markers; UpdateDisplay enables exactly one of them for the current control type.
    /// </summary>
    public Image LeftSelected;
    public Image RightSelected;
    public Image MidSelected;

    /// <summary>
    /// Option images; UpdateDisplay draws the chosen one opaque and the other two at half alpha.
    /// </summary>
    public Image Left;
    public Image Right;
    public Image Mid;

    public GameObject LeftBtn;
    public GameObject RightBtn;
    public GameObject MidBtn;
    public GameObject ConfirmBtn;

    public StateBtn BGMSetBtn;
    public StateBtn SoundEffectBtn;

    /// <summary>
    /// Indicator pairs that the open and close handlers below keep in opposite states.
    /// </summary>
    public GameObject BGMOpenObj;
    public GameObject BGMCloseObj;

    public GameObject SoundOpenObj;
    public GameObject SoundCloseObj;

    public GameObject LangBtn;
    public GameObject LangSelectPanel;
    public GameObject LangEnBtn;
    public GameObject LangJpBtn;
    public GameObject LangZhtwBtn;
    public GameObject LangPtBtn;
    public GameObject LangDeBtn;
    public GameObject LangSvBtn;
    public GameObject LangRuBtn;
    public GameObject LangKoBtn;
    public GameObject LangFrBtn;

    /// <summary>
    /// Shows the display name of the language picked in setLanguage, and is written only there.
    /// </summary>
    public Text currLangTxt;

    /// <summary>
    /// Starts hidden and opens only through ShowControlSelect. The two switch buttons start from
    /// the saved GameData values.
    /// </summary>
    private void Awake()
    {
        Hide();
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowControlSelect, OnShowControl);
        UGUIEventListener.Get(LeftBtn).onClick += OnChooseLeft;
        UGUIEventListener.Get(RightBtn).onClick += OnChooseRight;
        UGUIEventListener.Get(MidBtn).onClick += OnChooseMid;
        UGUIEventListener.Get(ConfirmBtn).onClick += OnConfirm;
        UGUIEventListener.Get(LangBtn).onClick += OnLangShow;
        UGUIEventListener.Get(LangEnBtn).onClick += OnLangEnSelect;
        UGUIEventListener.Get(LangJpBtn).onClick += OnLangJpSelect;
        UGUIEventListener.Get(LangZhtwBtn).onClick += OnLangZhtwSelect;
        UGUIEventListener.Get(LangPtBtn).onClick += OnLangPtSelect;
        UGUIEventListener.Get(LangDeBtn).onClick += OnLangDeSelect;
        UGUIEventListener.Get(LangSvBtn).onClick += OnLangSvSelect;
        UGUIEventListener.Get(LangRuBtn).onClick += OnLangRuSelect;
        UGUIEventListener.Get(LangKoBtn).onClick += OnLangKoSelect;
        UGUIEventListener.Get(LangFrBtn).onClick += OnLangFrSelect;

        // Init gets the saved switch value plus the open and close callbacks, so each button
        // starts in its stored state and the handlers below keep GameData in step.
        BGMSetBtn.Init(GameData.BgmSwitch, OnBGMOpen, OnBGMClose);
        SoundEffectBtn.Init(GameData.SoundEffectSwitch, OnSoundEffectOpen, OnSoundEffectClose);
    }

    void OnLangFrSelect(GameObject go)
    {
        setLanguage("fr");
    }

    void OnLangJpSelect(GameObject go)
    {
        setLanguage("jp");
    }

    void OnLangKoSelect(GameObject go)
    {
        setLanguage("ko");
    }

    void OnLangRuSelect(GameObject go)
    {
        setLanguage("ru");
    }

    void OnLangSvSelect(GameObject go)
    {
        setLanguage("sv");
    }

    void OnLangDeSelect(GameObject go)
    {
        setLanguage("de");
    }

    void OnLangPtSelect(GameObject go)
    {
        setLanguage("pt");
    }

    void OnLangZhtwSelect(GameObject go)
    {
        setLanguage("zh_tw");
    }

    void OnLangZhSelect(GameObject go)
    {
        setLanguage("zh");
    }

    void OnLangEnSelect(GameObject go)
    {
        setLanguage("en");
    }

    void OnLangShow(GameObject go)
    {
        LangSelectPanel.SetActive(true);
    }

    /// <summary>
    /// Stores the code in GameData.CurrentLang, then looks it up in Lang.langShowName, so every
    /// code passed here needs an entry there. The picker panel that OnLangShow opens is closed
    /// again after any choice.
    /// </summary>
    void setLanguage(string lang)
    {
        GameData.CurrentLang = lang;
        currLangTxt.text = Lang.langShowName[lang];
        LangSelectPanel.SetActive(false);
    }

    /// <summary>
    /// The sound and music handlers mirror each other: each flips its two indicator objects and
    /// writes the matching GameData switch, which OnConfirm later saves.
    /// </summary>
    void OnSoundEffectClose(GameObject obj)
    {
        SoundCloseObj.SetActive(true);
        SoundOpenObj.SetActive(false);
        GameData.SoundEffectSwitch = false;
    }

    void OnSoundEffectOpen(GameObject obj)
    {
        SoundCloseObj.SetActive(false);
        SoundOpenObj.SetActive(true);
        GameData.SoundEffectSwitch = true;
    }

    void OnBGMClose(GameObject obj)
    {
        BGMOpenObj.SetActive(false);
        BGMCloseObj.SetActive(true);
        GameData.BgmSwitch = false;
    }

    void OnBGMOpen(GameObject obj)
    {
        BGMOpenObj.SetActive(true);
        BGMCloseObj.SetActive(false);
        GameData.BgmSwitch = true;
    }


    /// <summary>
    /// Saves everything changed on this screen in one call, then hides and queues ShowMainMenu to
    /// go back.
    /// </summary>
    void OnConfirm(GameObject go)
    {
        GameData.Save();
        Hide();
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);
    }

    /// <summary>
    /// Each layout handler sets a Commons constant and redraws at once, so the highlight follows
    /// the click.
    /// </summary>
    void OnChooseMid(GameObject go)
    {
        GameData.ControlType = Commons.ControlTypeMid;
        UpdateDisplay();
    }

    void OnChooseRight(GameObject go)
    {
        GameData.ControlType = Commons.ControlTypeRight;
        UpdateDisplay();
    }

    void OnChooseLeft(GameObject go)
    {
        GameData.ControlType = Commons.ControlTypeLeft;
        UpdateDisplay();
    }

    /// <summary>
    /// Redraws before Show so the highlight reflects the stored ControlType when the menu appears.
    /// </summary>
    void OnShowControl(IEventData obj)
    {
        UpdateDisplay();
        Show();
    }

    /// <summary>
    /// The current layout gets its marker enabled and its image at alpha 1, while the other two get
    /// markers off and alpha 0.5. A ControlType that matches none of the three cases leaves the
    /// display as it was.
    /// </summary>
    void UpdateDisplay()
    {
        switch (GameData.ControlType)
        {
            case Commons.ControlTypeMid:
                LeftSelected.enabled = false;
                RightSelected.enabled = false;
                MidSelected.enabled = true;
                Left.color = new Color(1, 1, 1, 0.5f);
                Right.color = new Color(1, 1, 1, 0.5f);
                Mid.color = new Color(1, 1, 1, 1);
                break;
            case Commons.ControlTypeLeft:
                LeftSelected.enabled = true;
                RightSelected.enabled = false;
                MidSelected.enabled = false;
                Left.color = new Color(1, 1, 1, 1);
                Right.color = new Color(1, 1, 1, 0.5f);
                Mid.color = new Color(1, 1, 1, 0.5f);
                break;
            case Commons.ControlTypeRight:
                LeftSelected.enabled = false;
                RightSelected.enabled = true;
                MidSelected.enabled = false;
                Left.color = new Color(1, 1, 1, 0.5f);
                Right.color = new Color(1, 1, 1, 1);
                Mid.color = new Color(1, 1, 1, 0.5f);
                break;
        }
    }
}
