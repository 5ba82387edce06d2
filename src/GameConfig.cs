/*
 * Holds the game's fixed numbers, ad and store identifiers, product and skin prices, BuffRelation
 * rules per buff pair, achievement tiers and analytics strings as members of one static class.
 * Const values are inlined at each place they are used, while the tables are static fields built
 * once when the type initializes. AllAchievementConfigMap flattens the score, kill, skin and coin
 * tiers into one map keyed by AchievementId, building it on its first read and caching it. The
 * collection tables are public, non-readonly static fields, so a change made by any caller is seen
 * by every later reader.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Fixed tuning values and lookup tables.
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// The three control ids are 0, 3 and 4, so they do not form a contiguous range and cannot
    /// serve as indexes into a three-element array.
    /// </summary>
    public const int SwipeControl = 0;
    public const int JoyStickLeftControl = 3;
    public const int JoyStickRightControl = 4;

    public const int ScoreCoinParam = 5;
    public const int LimitTimeGameCoinAdd = 2;
    public const int KillCoinParam = 25;
    /// <summary>
    /// Inside the AchievementConfig object initializers below, RewardCoin = 50 and the like assign
    /// the AchievementConfig member, because initializer names bind to the created type's members,
    /// so this constant of 100 is not involved there.
    /// </summary>
    public const int RewardCoin = 100;

    /// <summary>
    /// ItemGameTime of 180 is exactly six of these 30 intervals, and ItemRefreshCnt equals
    /// ItemSpawnPointNum at 3.
    /// </summary>
    public const int ItemRefreshInterval = 30;
    public const int ItemRefreshCnt = 3;
    public const int ItemSpawnPointNum = 3;

    /// <summary>
    /// Facebook, AdMob and Vungle identifiers. Like every const here, each value is copied into
    /// calling assemblies when they compile, so changing one means rebuilding those callers as
    /// well.
    /// </summary>
    public const string FacebookNativePid = "YOUR_FACEBOOK_NATIVE_PLACEMENT_ID";
    public const string MainFacebookNativePId = "YOUR_FACEBOOK_MAIN_NATIVE_PLACEMENT_ID";

    public const string ResultFacebookInterAdId = "YOUR_FACEBOOK_INTERSTITIAL_PLACEMENT_ID";

    public const string FacebookRewardVideoAdId = "YOUR_FACEBOOK_REWARD_VIDEO_PLACEMENT_ID";
    public const string AdmobInterPid = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    public const string AdmobRewardPid = "YOUR_ADMOB_REWARD_UNIT_ID";
    public const string AdmobNativePid = "YOUR_ADMOB_NATIVE_UNIT_ID";

    public const string VungleAndroidAppId = "YOUR_VUNGLE_APP_ID";
    public const string VunglePlacementID = "YOUR_VUNGLE_REWARD_PLACEMENT_ID";

    public const string VungleInterstitialAdId = "YOUR_VUNGLE_INTERSTITIAL_PLACEMENT_ID";

    /// <summary>
    /// itemSpawn is the only tag value with an uppercase letter, and C# string equality is
    /// case-sensitive.
    /// </summary>
    public const string WallTag = "wall";
    public const string MagnetTag = "magnet";
    public const string SlowDownTag = "slowdown";

    public const string ItemSpawnTag = "itemSpawn";

    public const int TopZ = -3;

    public const int UserPlayerId = 1;

    /// <summary>
    /// A value of 5.4 against 4.8 puts the player 0.6 above the robot, a 12.5 percent edge, and
    /// ItemMagnetSpeed of 20 is about 3.7 times the player's starting value.
    /// </summary>
    public const float PlayerInitSpeed = 5.4f;
    public const float RobotInitSpeed = 4.8f;
    public const float ItemMagnetSpeed = 20;

    /// <summary>
    /// LimitTimeGameTime is 60 larger than ItemGameTime, a ratio of 4 to 3.
    /// </summary>
    public const int LimitTimeGameTime = 240;
    public const int ItemGameTime = 180;

    public const int AutoRespawnTime = 5;
    /// <summary>
    /// ShowRankCnt is 30 and RankCount is 200, so the shown count is 15 percent of the ranked
    /// count.
    /// </summary>
    public const int RankCount = 200;
    public const int ShowRankCnt = 30;

    /// <summary>
    /// Item levels run from 1 to 10.
    /// </summary>
    public const int ItemInitLv = 1;
    /// <summary>
    /// ItemMaxLv minus ItemInitLv gives 9 steps from the first level to the last.
    /// </summary>
    public const int ItemMaxLv = 10;

    /// <summary>
    /// RewardAdCoin and RewardAdDouble are distinct int codes, 1 and 2. Nothing here ties them to
    /// an enum, so callers compare against these constants.
    /// </summary>
    public const int RewardAdCoin = 1;
    public const int RewardAdDouble = 2;

    public const string RemoteConfigUrl = "http://config.example/api.php/index/config/appid/46";

    public const string LocalNativeAdUrl = "https://play.google.com/store/apps/details?id=com.example.lineio&referrer=utm_source%3DLandSnakeNative";

    public const string RatingUrl = "https://play.google.com/store/apps/details?id=io.landsnake&referrer=utm_source%3DRating";

    public const string GooglePayLicenceKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    /// <summary>
    /// Unity's Rect takes x, y, width and height, so this area starts at x 0 and y 64 and spans 800
    /// by 322, reaching x 800 and y 386. It is a static, non-readonly struct field, so it can be
    /// reassigned as a whole.
    /// </summary>
    public static Rect GoogleNativeAdSize = new Rect(0, 64, 800, 322);

    /// <summary>
    /// Six products with ids 1001 to 1006 and prices rising from $0.99 to $8.99. The third argument
    /// rises with them from 2000 to 22000, and only 1006 passes true as the last argument. The list
    /// is public and mutable, so entries added or removed are seen by every reader.
    /// </summary>
    public static List<ProductData> GoogleStoreProducts = new List<ProductData>()
    {
        new ProductData("1001", "$0.99", 2000, "Gold1", false),
        new ProductData("1002", "$1.99", 4200, "Gold2", false),
        new ProductData("1003", "$2.99", 7000, "Gold2", false),
        new ProductData("1004", "$3.99", 9500, "Gold3", false),
        new ProductData("1005", "$4.99", 12000, "Gold4", false),
        new ProductData("1006", "$8.99", 22000, "Gold5", true),
    };

    /// <summary>
    /// Kept apart from GoogleStoreProducts, with id 2001 and 0 as the third argument, so iterating
    /// that list never reaches it.
    /// </summary>
    public static ProductData NoAdProductData = new ProductData("2001", "$1.99", 0, "test", false);

    /// <summary>
    /// Skin id to price. Ids 4 to 14 cost 3000 and ids 15 to 34 cost 5000. Ids outside 4 to 34 have
    /// no entry, so the indexer throws KeyNotFoundException for them.
    /// </summary>
    public static Dictionary<int, int> SkinCostMap = new Dictionary<int, int>()
    {
        {4, 3000},
        {5, 3000},
        {6, 3000},
        {7, 3000},
        {8, 3000},
        {9, 3000},
        {10, 3000},
        {11, 3000},
        {12, 3000},
        {13, 3000},
        {14, 3000},
        {15, 5000},
        {16, 5000},
        {17, 5000},
        {18, 5000},
        {19, 5000},
        {20, 5000},
        {21, 5000},
        {22, 5000},
        {23, 5000},
        {24, 5000},
        {25, 5000},
        {26, 5000},
        {27, 5000},
        {28, 5000},
        {29, 5000},
        {30, 5000},
        {31, 5000},
        {32, 5000},
        {33, 5000},
        {34, 5000},
    };

    /// <summary>
    /// Two-level lookup of a BuffRelation by an ordered pair of BuffTypes. Only Shield, Small,
    /// SpeedChange, HeadBigger and Unbeatable have outer entries, each with exactly one inner entry. Any other
    /// pair is absent and the indexer throws for it. Shield then Magnet exists, but Magnet then
    /// Shield does not.
    /// </summary>
    public static Dictionary<BuffType, Dictionary<BuffType, BuffRelation>> BuffRelationMap = new Dictionary<BuffType, Dictionary<BuffType, BuffRelation>>()
    {
        {
            BuffType.Shield,
            new Dictionary<BuffType, BuffRelation>()
            {
                { BuffType.Magnet, BuffRelation.Replace }
            }
        },
        {
            BuffType.Small,
            new Dictionary<BuffType, BuffRelation>()
            {
                { BuffType.Boom, BuffRelation.None }
            }
        },
        {
            BuffType.SpeedChange,
            new Dictionary<BuffType, BuffRelation>()
            {
                { BuffType.SpeedChange, BuffRelation.Replace }
            }
        },
        {
            BuffType.HeadBigger,
            new Dictionary<BuffType, BuffRelation>()
            {
                 { BuffType.HeadBigger, BuffRelation.Replace }
             }
        },
        {
            BuffType.Unbeatable,
            new Dictionary<BuffType, BuffRelation>()
            {
                { BuffType.Unbeatable, BuffRelation.Replace }
             }
        },
    };

    /// <summary>
    /// Score tiers per mode, with Require ascending in each list. Infinite and LimitTime share the
    /// same tiers: 5 gives 50, 10 gives 60, 20 gives 70, 30 gives 80, 40 gives 90, 50 gives 100
    /// and 60 gives 120. Only the AchievementIds differ.
    /// </summary>
    public static Dictionary<GameType, List<AchievementConfig>> ScoreAchievementMap = new Dictionary<GameType, List<AchievementConfig>>()
    {
        {
            GameType.Infinite, new List<AchievementConfig>()
            {
                new AchievementConfig()
                {
                    // Because Require ascends, any value that meets one tier also meets every
                    // earlier one. For example, 25 meets 5, 10 and 20 but not 30, and those three
                    // tiers carry 50, 60 and 70 for 180 coins. All seven tiers together carry 570.
                    Require = 5 ,RewardCoin = 50, AchievementId ="CgkIgvX2npQTEAIQAQ"
                },
                new AchievementConfig()
                {
                    Require = 10 ,RewardCoin = 60, AchievementId ="CgkIgvX2npQTEAIQAg"
                },
                new AchievementConfig()
                {
                    Require = 20 ,RewardCoin = 70, AchievementId ="CgkIgvX2npQTEAIQAw"
                },
                new AchievementConfig()
                {
                    Require = 30 ,RewardCoin = 80, AchievementId ="CgkIgvX2npQTEAIQBA"
                },
                new AchievementConfig()
                {
                    Require = 40 ,RewardCoin = 90, AchievementId ="CgkIgvX2npQTEAIQBQ"
                },
                new AchievementConfig()
                {
                    Require = 50 ,RewardCoin = 100, AchievementId ="CgkIgvX2npQTEAIQBg"
                },
                new AchievementConfig()
                {
                    Require = 60 ,RewardCoin = 120, AchievementId ="CgkIgvX2npQTEAIQBw"
                },
            }
        },
        {
            GameType.LimitTime, new List<AchievementConfig>()
            {
                new AchievementConfig()
                {
                    // Same Require and RewardCoin pairs as Infinite but with its own ids, so each
                    // mode's tier becomes a separate entry when AllAchievementConfigMap is built.
                    Require = 5 ,RewardCoin = 50, AchievementId ="CgkIgvX2npQTEAIQCA"
                },
                new AchievementConfig()
                {
                    Require = 10 ,RewardCoin = 60, AchievementId ="CgkIgvX2npQTEAIQCQ"
                },
                new AchievementConfig()
                {
                    Require = 20 ,RewardCoin = 70, AchievementId ="CgkIgvX2npQTEAIQCg"
                },
                new AchievementConfig()
                {
                    Require = 30 ,RewardCoin = 80, AchievementId ="CgkIgvX2npQTEAIQCw"
                },
                new AchievementConfig()
                {
                    Require = 40 ,RewardCoin = 90, AchievementId ="CgkIgvX2npQTEAIQDA"
                },
                new AchievementConfig()
                {
                    Require = 50 ,RewardCoin = 100, AchievementId ="CgkIgvX2npQTEAIQDQ"
                },
                new AchievementConfig()
                {
                    Require = 60 ,RewardCoin = 120, AchievementId ="CgkIgvX2npQTEAIQDg"
                },
            }
        },
        {
            GameType.Item, new List<AchievementConfig>()
            {
                new AchievementConfig()
                {
                    // Item mode has no 5 tier. Its list starts at 10.
                    Require = 10 ,RewardCoin = 60, AchievementId ="CgkIgvX2npQTEAIQEA"
                },
                new AchievementConfig()
                {
                    Require = 20 ,RewardCoin = 70, AchievementId ="CgkIgvX2npQTEAIQEQ"
                },
                new AchievementConfig()
                {
                    Require = 30 ,RewardCoin = 80, AchievementId ="CgkIgvX2npQTEAIQEg"
                },
                new AchievementConfig()
                {
                    Require = 40 ,RewardCoin = 90, AchievementId ="CgkIgvX2npQTEAIQEw"
                },
                new AchievementConfig()
                {
                    Require = 50 ,RewardCoin = 100, AchievementId ="CgkIgvX2npQTEAIQFA"
                },
                new AchievementConfig()
                {
                    Require = 60 ,RewardCoin = 120, AchievementId ="CgkIgvX2npQTEAIQFQ"
                },
            }
        },
    };

    /// <summary>
    /// Kill tiers, identical for all three modes except the ids: 5 gives 30, 10 gives 50, 15 gives
    /// 80, 20 gives 120, 30 gives 150 and 50 gives 200.
    /// </summary>
    public static Dictionary<GameType, List<AchievementConfig>> TotalKillAchievementMap = new Dictionary<GameType, List<AchievementConfig>>()
    {
        {
            GameType.Infinite, new List<AchievementConfig>()
            {
                new AchievementConfig()
                {
                    // Kill Require steps are 5, 5, 5, 10 and 20, so the gaps widen toward the top.
                    // The six rewards sum to 630, and the sum is the same in each mode.
                    Require = 5 ,RewardCoin = 30, AchievementId ="CgkIgvX2npQTEAIQHA"
                },
                new AchievementConfig()
                {
                    Require = 10 ,RewardCoin = 50, AchievementId ="CgkIgvX2npQTEAIQHQ"
                },
                new AchievementConfig()
                {
                    Require = 15 ,RewardCoin = 80, AchievementId ="CgkIgvX2npQTEAIQHg"
                },
                new AchievementConfig()
                {
                    Require = 20 ,RewardCoin = 120, AchievementId ="CgkIgvX2npQTEAIQHw"
                },
                new AchievementConfig()
                {
                    Require = 30 ,RewardCoin = 150, AchievementId ="CgkIgvX2npQTEAIQIA"
                },
                new AchievementConfig()
                {
                    Require = 50 ,RewardCoin = 200, AchievementId ="CgkIgvX2npQTEAIQIQ"
                },
            }
        },
        {
            GameType.LimitTime, new List<AchievementConfig>()
            {
                new AchievementConfig()
                {
                    // These LimitTime kill ids differ from the Infinite kill ids and from every
                    // score id, so none of them is skipped when the lists are merged.
                    Require = 5 ,RewardCoin = 30, AchievementId ="CgkIgvX2npQTEAIQFg"
                },
                new AchievementConfig()
                {
                    Require = 10 ,RewardCoin = 50, AchievementId ="CgkIgvX2npQTEAIQFw"
                },
                new AchievementConfig()
                {
                    Require = 15 ,RewardCoin = 80, AchievementId ="CgkIgvX2npQTEAIQGA"
                },
                new AchievementConfig()
                {
                    Require = 20 ,RewardCoin = 120, AchievementId ="CgkIgvX2npQTEAIQGQ"
                },
                new AchievementConfig()
                {
                    Require = 30 ,RewardCoin = 150, AchievementId ="CgkIgvX2npQTEAIQGg"
                },
                new AchievementConfig()
                {
                    Require = 50 ,RewardCoin = 200, AchievementId ="CgkIgvX2npQTEAIQGw"
                },
            }
        },
        {
            GameType.Item, new List<AchievementConfig>()
            {
                new AchievementConfig()
                {
                    // Unlike Item mode's score list, which starts at 10, its kill list starts at 5
                    // like the other modes.
                    Require = 5 ,RewardCoin = 30, AchievementId ="CgkIgvX2npQTEAIQKA"
                },
                new AchievementConfig()
                {
                    Require = 10 ,RewardCoin = 50, AchievementId ="CgkIgvX2npQTEAIQKQ"
                },
                new AchievementConfig()
                {
                    Require = 15 ,RewardCoin = 80, AchievementId ="CgkIgvX2npQTEAIQKg"
                },
                new AchievementConfig()
                {
                    Require = 20 ,RewardCoin = 120, AchievementId ="CgkIgvX2npQTEAIQKw"
                },
                new AchievementConfig()
                {
                    Require = 30 ,RewardCoin = 150, AchievementId ="CgkIgvX2npQTEAIQLA"
                },
                new AchievementConfig()
                {
                    Require = 50 ,RewardCoin = 200, AchievementId ="CgkIgvX2npQTEAIQLQ"
                },
            }
        },
    };

    /// <summary>
    /// Coin tiers require 50, 100, 200, 300, 400 and 500, and reward 10, 30, 50, 100, 200 and 300.
    /// </summary>
    public static List<AchievementConfig> CoinAchievementList = new List<AchievementConfig>()
    {
        new AchievementConfig()
        {
            // The coin tiers form a flat list that is not keyed by GameType. Reward as a share of
            // Require grows from 10 of 50, or 20 percent, to 300 of 500, or 60 percent, and all
            // six tiers pay 690.
            Require = 50 ,RewardCoin = 10, AchievementId ="CgkIgvX2npQTEAIQIg"
        },
        new AchievementConfig()
        {
            Require = 100 ,RewardCoin = 30, AchievementId ="CgkIgvX2npQTEAIQIw"
        },
        new AchievementConfig()
        {
            Require = 200 ,RewardCoin = 50, AchievementId ="CgkIgvX2npQTEAIQJA"
        },
        new AchievementConfig()
        {
            Require = 300 ,RewardCoin = 100, AchievementId ="CgkIgvX2npQTEAIQJQ"
        },
        new AchievementConfig()
        {
            Require = 400 ,RewardCoin = 200, AchievementId ="CgkIgvX2npQTEAIQJg"
        },
        new AchievementConfig()
        {
            Require = 500 ,RewardCoin = 300, AchievementId ="CgkIgvX2npQTEAIQJw"
        },
    };

    /// <summary>
    /// Skin tiers: 3 gives 50, 5 gives 80, 8 gives 150, and 10 gives 200.
    /// </summary>
    public static List<AchievementConfig> SkinAchievementList = new List<AchievementConfig>()
    {
        new AchievementConfig()
        {
            // The four skin tiers pay 480 in total. SkinCostMap prices 31 ids, 4 through 34, well
            // above the top Require of 10.
            Require = 3 ,RewardCoin = 50, AchievementId ="CgkIgvX2npQTEAIQLg"
        },
        new AchievementConfig()
        {
            Require = 5 ,RewardCoin = 80, AchievementId ="CgkIgvX2npQTEAIQLw"
        },
        new AchievementConfig()
        {
            Require = 8 ,RewardCoin = 150, AchievementId ="CgkIgvX2npQTEAIQMA"
        },
        new AchievementConfig()
        {
            Require = 10 ,RewardCoin = 200, AchievementId ="CgkIgvX2npQTEAIQMQ"
        },
    };

    /// <summary>
    /// One leaderboard id per GameType. These ids appear in no achievement list, so
    /// AllAchievementConfigMap never holds them, and the indexer throws KeyNotFoundException for a
    /// GameType with no entry.
    /// </summary>
    public static Dictionary<GameType, string> LeaderBoardIdMap = new Dictionary<GameType, string>()
    {
        {GameType.Infinite, "CgkIgvX2npQTEAIQMg"},
        {GameType.Item, "CgkIgvX2npQTEAIQMw"},
        {GameType.LimitTime, "CgkIgvX2npQTEAIQNA"}
    };

    /// <summary>
    /// Null until the first read of AllAchievementConfigMap, and after that it holds the merged
    /// map.
    /// </summary>
    private static Dictionary<string, AchievementConfig> _AllAchievementConfigMap;
    /// <summary>
    /// Every achievement config keyed by AchievementId, built from the four tables on the first
    /// get. Entries added to or removed from those lists afterwards do not reach the cached map.
    /// </summary>
    public static Dictionary<string, AchievementConfig> AllAchievementConfigMap
    {
        get
        {
            // The null test means only the first get runs the merging loops, and every later get
            // skips straight to the return.
            if (_AllAchievementConfigMap == null)
            {
                _AllAchievementConfigMap = new Dictionary<string, AchievementConfig>();
                // Score tiers go in first, then kill, skin and coin, so on a repeated id the score
                // entry is the one kept.
                foreach (var pair in ScoreAchievementMap)
                {
                    var list = pair.Value;
                    foreach (var config in list)
                    {
                        // The guard keeps the first config seen for an id, where Dictionary.Add
                        // alone would throw ArgumentException on a repeat. The current tables hold
                        // 20 score, 18 kill, 4 skin and 6 coin tiers, all with distinct ids, so
                        // the map ends with 48 entries.
                        if (!_AllAchievementConfigMap.ContainsKey(config.AchievementId))
                        {
                            _AllAchievementConfigMap.Add(config.AchievementId, config);
                        }
                    }
                }
                foreach (var pair in TotalKillAchievementMap)
                {
                    var list = pair.Value;
                    foreach (var config in list)
                    {
                        if (!_AllAchievementConfigMap.ContainsKey(config.AchievementId))
                        {
                            _AllAchievementConfigMap.Add(config.AchievementId, config);
                        }
                    }
                }
                foreach (var config in SkinAchievementList)
                {
                    if (!_AllAchievementConfigMap.ContainsKey(config.AchievementId))
                    {
                        _AllAchievementConfigMap.Add(config.AchievementId, config);
                    }
                }
                foreach (var config in CoinAchievementList)
                {
                    if (!_AllAchievementConfigMap.ContainsKey(config.AchievementId))
                    {
                        _AllAchievementConfigMap.Add(config.AchievementId, config);
                    }
                }
            }
            // Returns the same cached instance on every call, so a caller that adds or removes
            // entries changes it for every later caller.
            return _AllAchievementConfigMap;
        }
    }
    #region FirebaseAnalyze

    /// <summary>
    /// Each string here equals the part of its constant's name after the underscore, for example
    /// AnalyzeAction_ClickStore holds ClickStore, so keep the two matching when adding one.
    /// </summary>
    public const string AnalyzeCategory_HomeScreen = "HomeScreen";
    public const string AnalyzeCategory_StoreScreen = "StoreScreen";
    public const string AnalyzeCategory_RankingScreen = "RankingScreen";
    public const string AnalyzeCategory_GameModeScreen = "GameModeScreen";

    /// <summary>
    /// Nineteen action strings, and every one of them starts with Click.
    /// </summary>
    public const string AnalyzeAction_ClickStore = "ClickStore";
    public const string AnalyzeAction_ClickRewardAd = "ClickRewardAd";
    public const string AnalyzeAction_ClickRanking = "ClickRanking";
    public const string AnalyzeAction_ClickSetting = "ClickSetting";
    public const string AnalyzeAction_ClickAchievement = "ClickAchievement";
    public const string AnalyzeAction_ClickPersonal = "ClickPersonal";
    public const string AnalyzeAction_ClickChangeTrail = "ClickChangeTrail";
    public const string AnalyzeAction_ClickEndlessMode = "ClickEndlessMode";
    public const string AnalyzeAction_ClickItemMode = "ClickItemMode";
    public const string AnalyzeAction_ClickLimitTimeMode = "ClickLimitTimeMode";
    public const string AnalyzeAction_ClickBuySkin = "ClickBuySkin";
    public const string AnalyzeAction_ClickBuyGold = "ClickBuyGold";
    public const string AnalyzeAction_ClickItemRetry = "ClickItemRetry";
    public const string AnalyzeAction_ClickItemExit = "ClickItemExit";
    public const string AnalyzeAction_ClickLimitTimeExit = "ClickLimitTimeExit";
    public const string AnalyzeAction_ClickLimitTimeRetry = "ClickLimitTimeRetry";
    public const string AnalyzeAction_ClickLimitTimeRanking = "ClickLimitTimeRanking";
    public const string AnalyzeAction_ClickItemRanking = "ClickItemRanking";
    public const string AnalyzeAction_ClickEndlessRanking = "ClickEndlessRanking";

    /// <summary>
    /// The two label strings are BuySkinId and BuyGoldId.
    /// </summary>
    public const string AnalyzeLable_BuySkinId = "BuySkinId";
    public const string AnalyzeLable_BuyGoldId = "BuyGoldId";

    #endregion

    #region MyFriends

    /// <summary>
    /// Sole value in the MyFriends region. At 400 it is above the largest RewardCoin in any
    /// achievement tier here, which is 300.
    /// </summary>
    public const int InviteFriendsMaxReward = 400;

    #endregion
}
