/*
 * Keeps player settings, records and flags in Unity PlayerPrefs behind static properties, where
 * each getter reads a fixed key and returns a default when that key is absent. Many setters first
 * compare against the getter's current value and write only on change. Setters for coins, name,
 * skin, scores, kills, win coins, audio switches, ads and language also notify listeners through
 * AppMgr.Instance.EventMgr, passing the new value and often the previous one. Item upgrade levels
 * and achievement rewards are stored as JSON strings and cached in static fields after the first
 * read. Writes reach PlayerPrefs at once, and Save forces them onto disk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Static holder with no instance state: apart from the two cached records and AllowLang, every
/// value lives in PlayerPrefs and is read again on each access.
/// </summary>
public static class GameData
{
    const int DefaultControlType = 0;
    const int DefaultFaceId = 0;

    /// <summary>
    /// Booleans are stored as the ints 1 and 0 because PlayerPrefs only has int, float and string
    /// setters. The getters treat any stored int other than TrueValue as false.
    /// </summary>
    const int TrueValue = 1;
    const int FalseValue = 0;

    /// <summary>
    /// These cache the parsed JSON records after first access, so later reads return the same
    /// object without parsing PlayerPrefs again.
    /// </summary>
    static ItemUpgradeData _curData;
    static AchievementRewardData _curRewardData;

    /// <summary>
    /// Stores whatever int it is given, with no range check. Until the first write, the getter
    /// returns GameConfig.JoyStickLeftControl.
    /// </summary>
    public static int ControlType
    {
        set
        {
            PlayerPrefs.SetInt("ControlType", value);            
        }
        get
        {
            if(PlayerPrefs.HasKey("ControlType"))
            {
                return PlayerPrefs.GetInt("ControlType");
            }
            else
            {
                return GameConfig.JoyStickLeftControl;
            }
        }
    }

    public static int LocalPlayerAvatorId
    {
        set
        {
            // The comparison goes through the getter, so on a fresh install, setting DefaultFaceId
            // (0) counts as no change and writes nothing.
            if (LocalPlayerAvatorId != value)
            {
                PlayerPrefs.SetInt("LocalPlayerAvatorId", value);
                // ChooseSkinChange is queued only once a non-empty Version has been stored. Before
                // that, the id is saved without any event.
                if (Version != string.Empty)
                {
                    AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ChooseSkinChange);
                }

            }
        }
        get
        {
            if (PlayerPrefs.HasKey("LocalPlayerAvatorId"))
            {
                return PlayerPrefs.GetInt("LocalPlayerAvatorId");
            }
            else
            {
                return DefaultFaceId;
            }
        }
    }

    /// <summary>
    /// Defaults to 1 when unset, while the trail colour id below defaults to 0.
    /// </summary>
    public static int LocalPlayerAvatorColorId
    {
        set
        {
            PlayerPrefs.SetInt("LocalPlayerAvatorColorId", value);
        }
        get
        {
            if (PlayerPrefs.HasKey("LocalPlayerAvatorColorId"))
            {
                return PlayerPrefs.GetInt("LocalPlayerAvatorColorId");
            }
            else
            {
                return 1;
            }
        }
    }


    public static int LocalPlayerTrailColorId
    {
        set
        {
            PlayerPrefs.SetInt("LocalPlayerTrailColorId", value);
        }
        get
        {
            if (PlayerPrefs.HasKey("LocalPlayerTrailColorId"))
            {
                return PlayerPrefs.GetInt("LocalPlayerTrailColorId");
            }
            else
            {
                return 0;
            }
        }
    }


    public static int GamePlayed
    {
        set
        {
            PlayerPrefs.SetInt("GamePlayed", value);
        }
        get
        {
            if(PlayerPrefs.HasKey("GamePlayed"))
            {
                return PlayerPrefs.GetInt("GamePlayed");
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Reads and writes the key NoAd, which is separate from the NoAds key used by NoAds further
    /// down. Changing one never changes the other.
    /// </summary>
    public static int NoAdObsolute
    {
        set
        {
            PlayerPrefs.SetInt("NoAd", value);
        }
        get
        {
            if(PlayerPrefs.HasKey("NoAd"))
            {
                return PlayerPrefs.GetInt("NoAd");
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Written as given with no comparison. The same holds for BestKills, unlike the best-score
    /// properties below, which accept only higher values.
    /// </summary>
    public static int LastKills
    {
        set
        {
            PlayerPrefs.SetInt("LastKills", value);
        }
        get
        {
            if(PlayerPrefs.HasKey("LastKills"))
            {
                return PlayerPrefs.GetInt("LastKills");
            }
            else
            {
                return 0;
            }
        }
    }

    public static int BestKills
    {
        set
        {
            PlayerPrefs.SetInt("BestKills", value);
        }
        get
        {
            if(PlayerPrefs.HasKey("BestKills"))
            {
                return PlayerPrefs.GetInt("BestKills");
            }
            else
            {
                return 0;
            }
        }
    }

    public static string LocalPlayerName
    {
        set
        {
            // The comparison reads the getter, so setting "LandSnake" on a fresh install stores
            // nothing and queues no PlayerNameChange.
            if (value != LocalPlayerName)
            {
                PlayerPrefs.SetString("LocalPlayerName", value);
                AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<string>(EventEnums.PlayerNameChange, value));
            }
        }
        get
        {
            
            if (PlayerPrefs.HasKey("LocalPlayerName"))
            {
                return PlayerPrefs.GetString("LocalPlayerName");
            }
            else
            {
                return "LandSnake";
            }
        }
    }

    /// <summary>
    /// The flag is encoded by whether the key exists, not by its stored value.
    /// </summary>
    public static bool FirstGame
    {
        set
        {

            // Setting true deletes the key so the getter reports true again. Setting false writes
            // 0, and the getter then reports false whatever number is stored.
            if(value == true)
            {
                PlayerPrefs.DeleteKey("FirstGame");
            }
            else
            {
                PlayerPrefs.SetInt("FirstGame", 0);
            }
            
        }
        get
        {

            
            if(PlayerPrefs.HasKey("FirstGame"))
            {
                return false;
            }
            else
            {
                return true;
            }
            
            
        }
    }

    /// <summary>
    /// Stored and returned as an opaque string with no parsing, and empty when never set.
    /// UnlockedAvatorsString below works the same way, with its format left to callers.
    /// </summary>
    public static string LastTimePlayed
    {
        set
        {
            PlayerPrefs.SetString("LastTimePlayed", value);
        }
        get
        {

            if(PlayerPrefs.HasKey("LastTimePlayed"))
            {
                return PlayerPrefs.GetString("LastTimePlayed");
            }
            else
            {
                return string.Empty;
            }
        }
    }

    public static string UnlockedAvatorsString
    {
        set
        {
            PlayerPrefs.SetString("UnlockedAvatorsString", value);
        }
        get
        {
            if(PlayerPrefs.HasKey("UnlockedAvatorsString"))
            {
                return PlayerPrefs.GetString("UnlockedAvatorsString");
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Plain float store with no comparison or event. BestScoreClassic, LastScoreClassic and
    /// BestScoreExtreme follow the same pattern, so a lower value overwrites a higher one.
    /// </summary>
    public static float ActivelySumTime
    {
        set
        {
            PlayerPrefs.SetFloat("ActivelySumTime", value);
        }
        get
        {
            if(PlayerPrefs.HasKey("ActivelySumTime"))
            {
                return PlayerPrefs.GetFloat("ActivelySumTime");
            }
            else
            {
                return 0f;
            }
        }
    }

    public static float BestScoreClassic
    {
        set
        {
            PlayerPrefs.SetFloat("BestScoreClassic", value);
        }
        get
        {
            if(PlayerPrefs.HasKey("BestScoreClassic"))
            {
                return PlayerPrefs.GetFloat("BestScoreClassic");
            }
            else
            {
                return 0f;
            }
        }
    }

    public static float LastScoreClassic
    {
        set
        {
            PlayerPrefs.SetFloat("LastScoreClassic", value);
            
        }
        get
        {
            if(PlayerPrefs.HasKey("LastScoreClassic"))
            {
                return PlayerPrefs.GetFloat("LastScoreClassic");
            }
            else
            {
                return 0f;
            }
        }
    }

    public static float BestScoreExtreme
    {
        set
        {
            PlayerPrefs.SetFloat("BestScoreExtreme", value);
        }
        get
        {
            if(PlayerPrefs.HasKey("BestScoreExtreme"))
            {
                return PlayerPrefs.GetFloat("BestScoreExtreme");
            }
            else
            {
                return 0f;
            }
        }
    }

    public static int Coins
    {
        set
        {
            // Only a real change is stored, and it raises CoinNumChange with the new total.
            int originCoins = Coins;
            if(originCoins != value)
            {
                PlayerPrefs.SetInt("Coins", value);
                AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<int>(EventEnums.CoinNumChange, value));
            }
            
        }
        get
        {
            if(PlayerPrefs.HasKey("Coins"))
            {
                return PlayerPrefs.GetInt("Coins");
            }
            else
            {
                // Settings.InitialCoins is returned while no key exists. A setter call with that
                // same amount counts as no change, so the key stays unwritten and CoinNumChange is
                // not queued.
                return Settings.InitialCoins;
            }
        }
    }

    //music switch value
    public static bool BgmSwitch
    {
        set
        {
            // BGMSwitch is raised on every write, even when the value is unchanged.
            PlayerPrefs.SetInt("BgmSwitch", value == true ? TrueValue : FalseValue);
            AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<bool>(EventEnums.BGMSwitch, value));
        }
        get
        {
            if(PlayerPrefs.HasKey("BgmSwitch"))
            {
                return PlayerPrefs.GetInt("BgmSwitch") == TrueValue ? true : false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Same pattern as BgmSwitch: each write stores 1 or 0 and queues EffectSoundSwitch with the
    /// new value, whether or not it changed.
    /// </summary>
    public static bool SoundEffectSwitch
    {
        set
        {
            PlayerPrefs.SetInt("SoundEffectSwitch", value == true ? TrueValue : FalseValue);
            AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<bool>(EventEnums.EffectSoundSwitch, value));
        }
        get
        {
            if(PlayerPrefs.HasKey("SoundEffectSwitch"))
            {
                return PlayerPrefs.GetInt("SoundEffectSwitch") == TrueValue ? true : false;
            }
            else
            {
                return true;
            }
        }
    }

    public static float InfiniteBestScore
    {
        set
        {
            // The comparison is a strict less-than against the getter, which returns 0 when unset.
            // On a fresh install any positive score is stored, while 0 or a negative score is not.
            float originValue = InfiniteBestScore;
            // The best score only ever rises, and equal or lower values are ignored. Example: with
            // 120 stored, setting 150 stores it and raises UserBestScore with {Infinite, 150,
            // 120}. Setting 100 afterwards does nothing.
            if(originValue < value)
            {
                PlayerPrefs.SetFloat("InfiniteBestScore", value);
                AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.UserBestScore, new object[] { GameType.Infinite, value, originValue }));
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("InfiniteBestScore"))
            {
                return PlayerPrefs.GetFloat("InfiniteBestScore");
            }
            else
            {
                return 0f;
            }
        }
    }

    public static float LimitTimeBestScore
    {
        set
        {
            // Same rule as InfiniteBestScore, but tagged GameType.LimitTime in the UserBestScore
            // payload.
            float originValue = LimitTimeBestScore;
            if(originValue < value)
            {
                PlayerPrefs.SetFloat("LimitTimeBestScore", value);
                AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.UserBestScore, new object[] { GameType.LimitTime, value, originValue }));
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("LimitTimeBestScore"))
            {
                return PlayerPrefs.GetFloat("LimitTimeBestScore");
            }
            else
            {
                return 0f;
            }
        }
    }

    public static float ItemGameBestScore
    {
        set
        {
            // Same rule again, tagged GameType.Item.
            float originValue = ItemGameBestScore;
            if(originValue < value)
            {
                PlayerPrefs.SetFloat("ItemGameBestScore", value);
                AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.UserBestScore, new object[] { GameType.Item, value, originValue }));
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("ItemGameBestScore"))
            {
                return PlayerPrefs.GetFloat("ItemGameBestScore");
            }
            else
            {
                return 0f;
            }
        }
    }

    public static int InfiniteTotalKill
    {
        set
        {
            int originValue = InfiniteTotalKill;
            // Unlike the best scores, any change is stored, including a decrease. UserTotalKill
            // carries {mode, new total, previous total}.
            if(originValue != value)
            {
                PlayerPrefs.SetInt("InfiniteTotalKill", value);

                AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.UserTotalKill, new object[] { GameType.Infinite, value, originValue }));
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("InfiniteTotalKill"))
            {
                return PlayerPrefs.GetInt("InfiniteTotalKill");
            }
            else
            {
                return 0;
            }
        }
    }


    public static int LimitTimeTotalKill
    {
        set
        {
            // Same rules as InfiniteTotalKill: any change is stored and reported, tagged
            // GameType.LimitTime.
            int originValue = LimitTimeTotalKill;
            if(originValue != value)
            {
                PlayerPrefs.SetInt("LimitTimeTotalKill", value);

                AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.UserTotalKill, new object[] { GameType.LimitTime, value, originValue }));
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("LimitTimeTotalKill"))
            {
                return PlayerPrefs.GetInt("LimitTimeTotalKill");
            }
            else
            {
                return 0;
            }
        }
    }


    public static int ItemGameTotalKill
    {
        set
        {
            // Same rules, tagged GameType.Item.
            int originValue = ItemGameTotalKill;
            if(originValue != value)
            {
                PlayerPrefs.SetInt("ItemGameTotalKill", value);
                AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.UserTotalKill, new object[] { GameType.Item, value, originValue }));
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("ItemGameTotalKill"))
            {
                return PlayerPrefs.GetInt("ItemGameTotalKill");
            }
            else
            {
                return 0;
            }
        }
    }

    public static int GameWinTotalCoin
    {
        set
        {
            // The GameWinTotalCoin payload is {new total, previous total}, with no game mode.
            // Setting the stored value again raises nothing.
            int originValue = GameWinTotalCoin;
            if(originValue != value)
            {
                PlayerPrefs.SetInt("GameWinTotalCoin", value);
                AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.GameWinTotalCoin, new object[] { value, originValue }));
            }
           
        }
        get
        {
            if(PlayerPrefs.HasKey("GameWinTotalCoin"))
            {
                return PlayerPrefs.GetInt("GameWinTotalCoin");
            }
            else
            {
                return 0;
            }
        }
    }

    public static int SkinNum
    {
        set
        {
            // GetSkinNum carries {new count, previous count}.
            int originValue = SkinNum;
            if(originValue != value)
            {
                PlayerPrefs.SetInt("SkinNum", value);
                AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.GetSkinNum, new object[]
                {
                    value,
                    originValue,
                }));
            }
        }
        get
        {
            if (PlayerPrefs.HasKey("SkinNum"))
            {
                return PlayerPrefs.GetInt("SkinNum");
            }
            return 0;
        }
    }

    /// <summary>
    /// Item upgrade levels are saved as JSON under UserItemUpgradeData and cached in _curData.
    /// </summary>
    public static ItemUpgradeData UserItemUpgradeData
    {
        set
        {
            // The cache is replaced before serializing, so the next read returns this same object
            // rather than a reparsed copy.
            _curData = value;
            string json = _curData.Serialize();
            PlayerPrefs.SetString("UserItemUpgradeData", json);
        }
        get
        {
            // This is a lazy load on first read. The getter parses the saved JSON if present, or
            // otherwise builds a new record from ItemConfig.AllConfigs. That new record is not
            // written to PlayerPrefs until the setter runs.
            if (_curData == null)
            {
                if (PlayerPrefs.HasKey("UserItemUpgradeData"))
                {
                    string json = PlayerPrefs.GetString("UserItemUpgradeData");
                    _curData = ItemUpgradeData.CreateFromJson(json);
                }
                else
                {
                    _curData = new ItemUpgradeData(ItemConfig.AllConfigs);
                }
            }

            // The returned object is shared by all callers. Edits made to it reach PlayerPrefs
            // only when it is assigned back through the setter.
            return _curData;
        }
    }

    //用户成就领奖记录
    public static AchievementRewardData UserAcRewardData
    {
        // Works like UserItemUpgradeData: the setter caches and writes JSON, and the getter loads
        // lazily into _curRewardData.
        set
        {
            _curRewardData = value;
            string json = _curRewardData.Serialize();
            PlayerPrefs.SetString("UserAcRewardData", json);
        }
        get
        {
            if (_curRewardData == null)
            {
                if (PlayerPrefs.HasKey("UserAcRewardData"))
                {
                    string json = PlayerPrefs.GetString("UserAcRewardData");
                    _curRewardData = AchievementRewardData.CreateFromJson(json);
                }
                else
                {
                    // When nothing is saved, an empty record is created and kept in memory only
                    // until it is assigned through the setter.
                    _curRewardData = new AchievementRewardData();
                }
            }
            return _curRewardData;
        }
    }

    public static bool IsRated
    {
        set
        {
            // Written on every call with no comparison and no event. The default is false.
            PlayerPrefs.SetInt("IsRated", value == true ? TrueValue : FalseValue);
        }
        get
        {
            if(PlayerPrefs.HasKey("IsRated"))
            {
                return PlayerPrefs.GetInt("IsRated") == TrueValue ? true :  false;
            }
            else
            {
                return false;
            }
        }
    }

    public static int GamePlayedSincedLastRatingShow
    {
        set
        {
            // The write happens only on change, and no event is raised. NextTimeShowRating and the
            // two rating-guide day properties follow the same pattern.
            int originValue = GamePlayedSincedLastRatingShow;
            if(originValue != value)
            {
                PlayerPrefs.SetInt("GamePlayedSincedLastRatingShow", value);
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("GamePlayedSincedLastRatingShow"))
            {
                return PlayerPrefs.GetInt("GamePlayedSincedLastRatingShow");
            }
            else
            {
                return 0;
            }
        }
    }

    public static int NextTimeShowRating
    {
        set
        {
            int originalVal = NextTimeShowRating;
            if (originalVal != value)
            {
                PlayerPrefs.SetInt("NextTimeShowRating", value);
            }
        }
        get
        {
            if (PlayerPrefs.HasKey("NextTimeShowRating"))
            {
                return PlayerPrefs.GetInt("NextTimeShowRating");
            }
            return 0;
        }
    }

    public static int LastShowMainRatingGuideDay
    {
        set
        {
            int originalVal = LastShowMainRatingGuideDay;
            if(originalVal != value)
            {
                PlayerPrefs.SetInt("LastShowMainRatingGuideDay", value);
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("LastShowMainRatingGuideDay"))
            {
                return PlayerPrefs.GetInt("LastShowMainRatingGuideDay");
            }
            else
            {
                return 0;
            }
        }
    }

    public static int LastShowResultRatingGuideDay
    {
        set
        {
            int originalVal = LastShowResultRatingGuideDay;
            if(originalVal != value)
            {
                PlayerPrefs.SetInt("LastShowResultRatingGuideDay", value);
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("LastShowResultRatingGuideDay"))
            {
                return PlayerPrefs.GetInt("LastShowResultRatingGuideDay");
            }
            else
            {
                // With no key stored, this returns today's day of the month (1 to 31) from
                // DateTime.Today, so the default shifts daily. Setting today's day on a fresh
                // install counts as no change and writes nothing.
                return DateTime.Today.Day;
            }
        }
    }

    public static int TodayResultRatingGuideCount
    {
        set
        {
            int originalVal = TodayResultRatingGuideCount;
            if(originalVal != value)
            {
                PlayerPrefs.SetInt("TodayResultRatingGuideCount", value);
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("TodayResultRatingGuideCount"))
            {
                return PlayerPrefs.GetInt("TodayResultRatingGuideCount");
            }
            else
            {
                // Returns 2 until a value is written. Because the setter compares first, setting 2
                // on a fresh install stores nothing.
                return 2;
            }
        }

    }

    public static bool NoAds
    {
        set
        {
            // The old value is read before the write below, so RemoveAds is queued only on a
            // false-to-true change. Setting false, or setting true again, queues nothing.
            if(!NoAds && value)
            {
                AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.RemoveAds);
            }

            PlayerPrefs.SetInt("NoAds", value == true ? TrueValue : FalseValue);
        }
        get
        {
            if(PlayerPrefs.HasKey("NoAds"))
            {
                return PlayerPrefs.GetInt("NoAds") == TrueValue ? true : false;
            }
            else
            {
                return false;
            }
        }
    }

    public static long InstallTime
    {
        set
        {
            long original = InstallTime;
            // A long is kept as a decimal string because PlayerPrefs has no long setter. Unchanged
            // and negative values are ignored. Example: 42 is stored as "42" and read back as 42
            // by Convert.ToInt64.
            if(original != value && value >= 0)
            {
                PlayerPrefs.SetString("InstallTime", value + string.Empty);
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("InstallTime"))
            {
                string original = PlayerPrefs.GetString("InstallTime");
                // Convert.ToInt64 throws FormatException if the stored text is not a whole number.
                // The same applies to AppWallDayFirstRewardTime.
                return Convert.ToInt64(original);
            }
            else
            {
                return 0;
            }
        }
    }

    public static int AppWallTodayRewardCount
    {
        set
        {
            int original = AppWallTodayRewardCount;
            // Negative values are ignored, so the count can be reset to 0 but never stored below
            // it.
            if(original != value && value >= 0)
            {
                PlayerPrefs.SetInt("AppWallTodayRewardCount", value);
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("AppWallTodayRewardCount"))
            {
                return PlayerPrefs.GetInt("AppWallTodayRewardCount");
            }
            else
            {
                return 0;
            }
        }
    }

    public static long AppWallDayFirstRewardTime
    {
        set
        {
            long original = AppWallDayFirstRewardTime;
            // Stored as a decimal string like InstallTime, with the same rule ignoring unchanged
            // and negative values.
            if(original != value && value >= 0)
            {
                PlayerPrefs.SetString("AppWallDayFirstRewardTime", value + string.Empty);
            }
        }
        get
        {
            if(PlayerPrefs.HasKey("AppWallDayFirstRewardTime"))
            {
                string original = PlayerPrefs.GetString("AppWallDayFirstRewardTime");
                return Convert.ToInt64(original);
            }
            else
            {
                return 0;
            }
        }
    }

    public static bool IsFBLogin
    {
        get
        {
            // Reads the LocalPlayerUrl key that MyFBImage writes, so any non-empty string stored
            // there counts as logged in.
            return PlayerPrefs.GetString("LocalPlayerUrl", string.Empty) != string.Empty;
        }
    }

    /// <summary>
    /// Defaults to an empty string. While it stays empty, the LocalPlayerAvatorId setter saves
    /// without queueing ChooseSkinChange.
    /// </summary>
    public static string Version
    {
        set
        {
            string originalVal = Version;
            if(originalVal != value)
            {
                PlayerPrefs.SetString("Version", value);
            }
        }
        get
        {
            return PlayerPrefs.GetString("Version", string.Empty);
        }
    }

    public static string MyFBImage
    {
        set
        {
            string originalVal = MyFBImage;
            if(originalVal != value)
            {
                // Stored under LocalPlayerUrl, not under a key of its own name, so writing here
                // also changes IsFBLogin.
                PlayerPrefs.SetString("LocalPlayerUrl", value);
            }
        }
        get
        {
            return PlayerPrefs.GetString("LocalPlayerUrl", string.Empty);
        }
    }

    /// <summary>
    /// A fixed 30 that is not stored in PlayerPrefs.
    /// </summary>
    public static int FBLoginRewardValue
    {
        get
        {
            return 30;
        }
    }

    //如果设置的语言不是定义的范围的话，默认返回en
    public static List<string> AllowLang = new List<string>()
    {
        "en",
        "jp",
        "zh_tw",
        "pt",
        "de",
        "sv",
        "ru",
        "ko",
        "fr",
    };
    public static string CurrentLang
    {
        set
        {
            string originalVal = CurrentLang;
            // Only codes listed in AllowLang are stored, and unknown codes are ignored without an
            // event. ChangeLanguage goes through TriggerEvent, not the QueueEvent path the other
            // setters use.
            if(originalVal != value && value.Length >= 0 && AllowLang.Contains(value))
            {
                PlayerPrefs.SetString("Lang", value);
                AppMgr.Instance.EventMgr.TriggerEvent(new SimpleEventData(EventEnums.ChangeLanguage, 0f));
            }
        }
        get
        {
            // The stored code is checked against AllowLang again on every read, so a value written
            // under "Lang" by other code still yields "en".
            string result = PlayerPrefs.GetString("Lang", "en");
            if(AllowLang.Contains(result))
            {
                return result;
            }
            return "en";
        }
    }

    /// <summary>
    /// Each Lang property below reads CurrentLang, and so PlayerPrefs, on every call and indexes
    /// the matching Lang table with it. Text therefore follows the language stored at the moment of
    /// the call.
    /// </summary>
    public static string LangEnlarger
    {
        get
        {
            return Lang.enlarger[CurrentLang];
        }
    }
    public static string LangGetTwiceLargerInSize
    {
        get
        {
            return Lang.getTwiceLargerInSize[CurrentLang];
        }
    }
    public static string LangSpeeder
    {
        get
        {
            return Lang.speeder[CurrentLang];
        }
    }
    public static string LangSpeedUpTheMovement
    {
        get
        {
            return Lang.speedUpTheMovement[CurrentLang];
        }
    }
    public static string LangIce
    {
        get
        {
            return Lang.ice[CurrentLang];
        }
    }
    public static string LangFreezeSlowDownYourOpponents
    {
        get
        {
            return Lang.freezeSlowDownYourOpponents[CurrentLang];
        }
    }
    public static string LangShield
    {
        get
        {
            return Lang.shield[CurrentLang];
        }
    }
    public static string LangProtectYouFromAttackForAWhile
    {
        get
        {
            return Lang.protectYouFromAttackForAWhile[CurrentLang];
        }
    }
    public static string LangMagnet
    {
        get
        {
            return Lang.magnet[CurrentLang];
        }
    }
    public static string LangAttractPropsAround
    {
        get
        {
            return Lang.attractPropsAround[CurrentLang];
        }
    }
    public static string LangBomb
    {
        get
        {
            return Lang.bomb[CurrentLang];
        }
    }
    public static string LangExplodeIn5Seconds
    {
        get
        {
            return Lang.explodeIn5Seconds[CurrentLang];
        }
    }

    public static string LangNotEnoughGold
    {
        get
        {
            return Lang.notEnoughGold[CurrentLang];
        }
    }

    public static string FBID
    {
        set
        {
            // Defaults to an empty string. The value is written only when it differs from the
            // stored one, and no event is raised.
            if(value != FBID)
            {
                PlayerPrefs.SetString("FBID", value);
            }
        }
        get
        {
            return PlayerPrefs.GetString("FBID", string.Empty);
        }
    }

    /// <summary>
    /// Held in memory only and never written to PlayerPrefs. It is null until something assigns it.
    /// </summary>
    public static Dictionary<string, AchievementData> NetAcDataMap { set; get; }

    public static void Save()
    {
        // Forces PlayerPrefs to write every pending change to disk now.
        PlayerPrefs.Save();
    }


    public static long GetFriendInviteTime(string id)
    {
        // The friend id itself is used as the PlayerPrefs key, so it shares one namespace with the
        // fixed keys in this class. An empty id returns 0 without a lookup, and id must not be
        // null because Length is read.
        if (id.Length > 0 && PlayerPrefs.HasKey(id))
        {
            string inviteTime = PlayerPrefs.GetString(id, "0");
            return Convert.ToInt64(inviteTime);
        }
        return 0;
    }

    public static void SetFriendInviteTime(string id)
    {
        if (id.Length > 0)
        {
            // Stores DateUtils.GetSecondsByCurrentTime as decimal text, which GetFriendInviteTime
            // parses back with Convert.ToInt64. An empty id stores nothing.
            PlayerPrefs.SetString(id, DateUtils.GetSecondsByCurrentTime() + string.Empty);
        }
    }

    public static bool Invite
    {
        set
        {
            // Written only on change, with no event. The default is false, and RestartMC below
            // works the same way.
            bool originValue = Invite;
            if (originValue != value)
            {
                PlayerPrefs.SetInt("Invite", value == true ? TrueValue : FalseValue);
            }
        }
        get
        {
            if (PlayerPrefs.HasKey("Invite"))
            {
                return PlayerPrefs.GetInt("Invite") == TrueValue ? true : false;
            }
            else
            {
                return false;
            }
        }
    }

    public static bool RestartMC
    {
        set
        {
            bool origin = RestartMC;
            if (origin != value)
            {
                PlayerPrefs.SetInt("RestartMC", value == true ? TrueValue : FalseValue);
            }
        }
        get
        {
            if (PlayerPrefs.HasKey("RestartMC"))
            {
                return PlayerPrefs.GetInt("RestartMC") == TrueValue ? true : false;
            }
            else
            {
                return false;
            }
        }
    }
}
