/*
 * Localizes a fixed set of UI Text labels. On Start it subscribes to the ChangeLanguage event,
 * detects a language from the system setting when the Lang preference is missing or empty, and
 * then applies the current language once directly. Each apply reads GameData.CurrentLang and
 * copies the matching entries from the Lang tables into the labels. Later ChangeLanguage events
 * raised through the event manager refresh the same labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LangView:MonoBehaviour
{
    /// <summary>
    /// OnChangeLanguage writes every Text below without a null check, except the rating dialog
    /// pair, so each one must be assigned.
    /// </summary>
    public Text endlessMode;
    public Text timeMode;
    public Text propsMode;
    public Text settlingNow;
    public Text settlingNowLimit;
    public Text changeName;
    public Text exit;
    public Text retry;
    public Text props;
    public Text rankProps;
    public Text upgradeProps;
    public Text rankEndless;
    public Text rankTime;
    public Text leaderBoard;
    public Text ranking;
    public Text myRank;
    public Text skin;
    public Text gold;
    public Text use;
    public Text choose;
    public Text store;
    public Text achievement;
    public Text option;
    public Text soundOpenOn;
    public Text soundOpenOff;
    public Text soundCloseOn;
    public Text soundCloseOff;
    public Text bgmOpenOn;
    public Text bgmOpenOff;
    public Text bgmCloseOn;
    public Text bgmCloseOff;
    public Text joystickLeft;
    public Text joystickRight;
    public Text swipe;
    public Text howToPlay;
    public Text growYourTerritory;
    public Text touchAnOpponentTailToKillHim;
    public Text next;
    public Text challengeFriendsTitle;
    public Text challengeFriends;
    public Text challenge;
    public Text bestscoreChallenge;
    public Text bestScore;
    public Text doYouLikeUsDialog;
    public Text pleaseRate5StarsDialog;
    public Text currentLang;
    public Text restart;
    
    // Start is called before the first frame update
    void Start()
    {
        // Registered before the first apply. OnChangeLanguage ignores its argument, so
        // event-driven and direct calls behave the same.
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ChangeLanguage, OnChangeLanguage);
        
        // GetString returns the empty default when the key is missing, so both an unset value and
        // a stored empty value trigger system-language detection; the method's return value is
        // discarded.
        if (PlayerPrefs.GetString("Lang", string.Empty) == string.Empty)
        {
            CheckAndSetUserLanguage();
        }
        
        // Passing null is fine because the handler never reads its event data; this paints the
        // labels with whatever CurrentLang now holds.
        OnChangeLanguage(null);
    }

    /// <summary>
    /// Maps Application.systemLanguage to a short code, which becomes the key into the Lang tables,
    /// and stores it in GameData.CurrentLang. It always returns true. Languages without a case,
    /// such as Unknown, fall to the default of en.
    /// </summary>
    static bool CheckAndSetUserLanguage()
    {
        string lang = "en";
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans:
                lang = "af";
                break;
            case SystemLanguage.Arabic:
                lang = "ar";
                break;
            case SystemLanguage.Basque:
                lang = "eu";
                break;
            case SystemLanguage.Belarusian:
                lang = "be";
                break;
            case SystemLanguage.Bulgarian:
                lang = "bg";
                break;
            case SystemLanguage.Catalan:
                lang = "ca";
                break;
            case SystemLanguage.Chinese:
                lang = "zh";
                break;
            case SystemLanguage.Czech:
                lang = "cs";
                break;
            case SystemLanguage.Danish:
                lang = "da";
                break;
            case SystemLanguage.Dutch:
                lang = "nl";
                break;
            case SystemLanguage.English:
                lang = "en";
                break;
            case SystemLanguage.Estonian:
                lang = "et";
                break;
            case SystemLanguage.Faroese:
                lang = "fo";
                break;
            case SystemLanguage.Finnish:
                lang = "fu";
                break;
            case SystemLanguage.French:
                lang = "fr";
                break;
            case SystemLanguage.German:
                lang = "de";
                break;
            case SystemLanguage.Greek:
                lang = "el";
                break;
            case SystemLanguage.Hebrew:
                lang = "he";
                break;
            case SystemLanguage.Hungarian:
                lang = "hu";
                break;
            case SystemLanguage.Icelandic:
                lang = "is";
                break;
            case SystemLanguage.Indonesian:
                lang = "id";
                break;
            case SystemLanguage.Italian:
                lang = "it";
                break;
            case SystemLanguage.Japanese:
                lang = "jp";
                break;
            case SystemLanguage.Korean:
                lang = "ko";
                break;
            case SystemLanguage.Latvian:
                lang = "lv";
                break;
            case SystemLanguage.Lithuanian:
                lang = "lt";
                break;
            case SystemLanguage.Norwegian:
                lang = "nn";
                break;
            case SystemLanguage.Polish:
                lang = "pl";
                break;
            case SystemLanguage.Portuguese:
                lang = "pt";
                break;
            case SystemLanguage.Romanian:
                lang = "ro";
                break;
            case SystemLanguage.Russian:
                lang = "ru";
                break;
            case SystemLanguage.SerboCroatian:
                lang = "sr";
                break;
            case SystemLanguage.Slovak:
                lang = "sk";
                break;
            case SystemLanguage.Slovenian:
                lang = "sl";
                break;
            case SystemLanguage.Spanish:
                lang = "es";
                break;
            case SystemLanguage.Swedish:
                lang = "sv";
                break;
            case SystemLanguage.Thai:
                lang = "th";
                break;
            case SystemLanguage.Turkish:
                lang = "tr";
                break;
            case SystemLanguage.Ukrainian:
                lang = "uk";
                break;
            case SystemLanguage.Vietnamese:
                lang = "vi";
                break;
            // Chinese and ChineseSimplified both map to zh, while ChineseTraditional gets its own
            // zh_tw code.
            case SystemLanguage.ChineseSimplified:
                lang = "zh";
                break;
            case SystemLanguage.ChineseTraditional:
                lang = "zh_tw";
                break;
            default:
                lang = "en";
                break;
        }

        // A code missing from GameData.AllowLang is replaced by en; for example, a Traditional
        // Chinese system yields zh_tw and becomes en if that code is not allowed.
        if (!GameData.AllowLang.Contains(lang))
        {
            lang = "en";
        }
		    
        GameData.CurrentLang = lang;
            
        return true;
    }
    
    /// <summary>
    /// Rewrites the labels from the Lang tables, each indexed by the same GameData.CurrentLang
    /// code; the handler's argument is unused.
    /// </summary>
    void OnChangeLanguage(IEventData obj)
    {
        var shortName = GameData.CurrentLang;
        
        endlessMode.text = Lang.endlessMode[shortName];
        timeMode.text = Lang.timeMode[shortName];
        propsMode.text = Lang.propsMode[shortName];
        settlingNow.text = Lang.settlingNow[shortName];
        settlingNowLimit.text = Lang.settlingNow[shortName];
        changeName.text = Lang.changeName[shortName];
        exit.text = Lang.exit[shortName];
        retry.text = Lang.retry[shortName];
        // The props entry fills three labels: the props button and its rank and upgrade
        // counterparts.
        props.text = Lang.props[shortName];
        rankProps.text = Lang.props[shortName];
        upgradeProps.text = Lang.props[shortName];
        rankTime.text = Lang.time[shortName];
        rankEndless.text = Lang.endless[shortName];
        // The leaderBoard entry serves both the leaderboard and ranking labels.
        leaderBoard.text = Lang.leaderBoard[shortName];
        ranking.text = Lang.leaderBoard[shortName];
        myRank.text = Lang.myRank[shortName];
        skin.text = Lang.skin[shortName];
        gold.text = Lang.gold[shortName];
        use.text = Lang.use[shortName];
        choose.text = Lang.choose[shortName];
        store.text = Lang.store[shortName];
        achievement.text = Lang.achievement[shortName];
        option.text = Lang.option[shortName];
        // Sound and music toggles share the generic on and off strings; each setting has an on and
        // an off label for both its open and closed state.
        soundOpenOn.text = Lang.on[shortName];
        soundOpenOff.text = Lang.off[shortName];
        soundCloseOn.text = Lang.on[shortName];
        soundCloseOff.text = Lang.off[shortName];
        bgmOpenOn.text = Lang.on[shortName];
        bgmOpenOff.text = Lang.off[shortName];
        bgmCloseOn.text = Lang.on[shortName];
        bgmCloseOff.text = Lang.off[shortName];
        joystickLeft.text = Lang.joystickLeft[shortName];
        joystickRight.text = Lang.joystickRight[shortName];
        swipe.text = Lang.swipe[shortName];
        howToPlay.text = Lang.howToPlay[shortName];
        growYourTerritory.text = Lang.growYourTerritory[shortName];
        touchAnOpponentTailToKillHim.text = Lang.touchAnOpponentTailToKillHim[shortName];
        next.text = Lang.next[shortName];
        // The challenge-friends title and body carry the same text, as do the two best-score
        // labels.
        challengeFriendsTitle.text = Lang.challengeFriends[shortName]; 
        challengeFriends.text = Lang.challengeFriends[shortName]; 
        challenge.text = Lang.challenge[shortName]; 
        bestscoreChallenge.text = Lang.bestScore[shortName];
        bestScore.text = Lang.bestScore[shortName];
        // Only doYouLikeUsDialog is checked, yet the check also gates pleaseRate5StarsDialog. Once
        // that Text component has been destroyed, both dialog lines are left as they are while the
        // remaining labels still update.
        if (!doYouLikeUsDialog.IsDestroyed())
        {
            doYouLikeUsDialog.text = Lang.doYouLikeUs[shortName];
            pleaseRate5StarsDialog.text = Lang.pleaseRate5Stars[shortName];
        }
        // Shows the current language's display name from langShowName.
        currentLang.text = Lang.langShowName[shortName];
        restart.text = Lang.restart[shortName];
    }
}
