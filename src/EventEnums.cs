/// <summary>
/// Defines the uint event type ids used across the event system: IEventMgr keys AddListener,
/// RemoveListener and AbortEvent on such a uint, QueueSimpleEvent takes one directly, and
/// IEventData.GetEventType returns one. The constants are grouped by feature, but the numbers
/// follow no order or pattern. Events are matched by exact value, so a new id must differ from
/// every other id in this class, or listeners of both events would receive each. Because these are
/// const values, the compiler copies them into each caller, so changing one needs its callers
/// recompiled.
/// </summary>
public static class EventEnums
{
    /// <summary>
    /// These are the first ids in the class, but their position implies nothing, since the values
    /// are not sequential.
    /// </summary>
    public const uint ChangeControlType = 3143229614u;
    public const uint ChangeLocalName = 3457672668u;

    /// <summary>
    /// Showing and hiding use separate ids, so a listener registered on one does not receive the
    /// other.
    /// </summary>
    public const uint ShowMainMenu = 242748187u;
    public const uint HideMainMenu = 1253497043u;

    public const uint ShowAcheivement = 1844634203u;
    public const uint ShowRankView = 47065707u;
    public const uint ShowHelpMenu = 3403020306u;
    public const uint ShowShopMenu = 845635376u;
    public const uint ShowSkinMenu = 3438263444u;
    public const uint HideSkinMenu = 1294711330u;
    public const uint ShowGemShop = 2212724302u;
    public const uint HideGemShop = 1881699579u;
    public const uint ShowItemShop = 816356682u;
    public const uint HideItemShop = 1173244794u;
    public const uint ShowControlSelect = 3831885431u;
    public const uint ShowUserDetail = 3054653912u;
    public const uint ShowChangeName = 721895980u;
    public const uint ShowRewardAd = 4045258304u;
    public const uint ShowInterstitialAd = 91357621u;
    public const uint CloseInterstitialAd = 300929443u;
    public const uint ShowQuitGame = 3625962777u;

    public const uint ShowItemUpgrade = 3450501453u;

    public const uint NoRating = 1574187523u;
    public const uint ShowResultRating = 4231935322u;
    public const uint NoResultRating = 1842020404u;

    public const uint RemoveAds = 3863419055u;
    public const uint PayRemoveAdsSuccess = 789379223u;

    /// <summary>
    /// FBLoginSuccess, ChangeLanguage and PayRemoveAdsSuccess hold nearby values, yet events are
    /// routed only by exact equality, so the closeness means nothing.
    /// </summary>
    public const uint FBLoginSuccess = 789379193u;

    public const uint ChangeLanguage = 789379200u;

    public const uint StartGame = 1714127999u;
    public const uint GameOver = 4129466268u;

    public const uint CoinNumChange = 196009118u;

    public const uint GameWinTotalCoin = 840155919u;
    public const uint GetSkinNum = 1438621111u;
    /// <summary>
    /// The three reward-ad ids are distinct, so a handler that needs the showed, loaded and closed
    /// moments must register for each one.
    /// </summary>
    public const uint RewardAdShowed = 2022964592u;
    public const uint RewardAdLoaded = 1781891300u;
    public const uint RewardAdClosed = 1391541846u;

    public const uint ChooseSkinChange = 223166451u;
    public const uint ShowTip = 1496742978u;
    public const uint DestroyItem = 3964919575u;

    public const uint ItemGameStart = 151863040u;
    public const uint ItemGameStop = 3615879191u;

    public const uint PlayerNameChange = 1954156914u;

    public const uint ClickChangeTrail = 2900928998u;
    public const uint BuySkinSuccess = 3557795872u;

    public const uint GetAcReward = 2022237475u;

    public const uint GetAcRewardSuccess = 2662806064u;
    public const uint LoadAcData = 1111987173u;
    public const uint AcDataLoaded = 3507981642u;
    public const uint UnlockAcSuccess = 3787664065u;

    public const uint PlayerGetItem = 1928665197u;
    public const uint PlayerUseItem = 1777992725u;
    public const uint PlayerLoseItem = 561445528u;
    public const uint UserClickUseItem = 1927021919u;

    public const uint BoomInArea = 3203168353u;

    /// <summary>
    /// Begin, end and time change for the timed game are three separate ids, so a listener that
    /// follows the whole timed game registers for all three.
    /// </summary>
    public const uint LimitTimeGameBegin = 1959078853u;
    public const uint LimitTimeGameEnd = 2407133200u;
    public const uint LimitTimeGameTimeChange = 3960424580u;

    public const uint UnlockAcheivement = 305547441u;
    public const uint IncreamentAcheivement = 1478453247u;

    public const uint UpdateLeaderboardScore = 1515571284u;

    public const uint SdkSighIn = 551640103u;

    public const uint ShareGame = 4289763031u;

    public const uint RequestAcheivementData = 1148551000u;
    public const uint GetAcheivementData = 1472272283u;


    public const uint LocalPlayerDead = 3258980439u;
    public const uint LocalPlayerAutoSpawnTime = 1795166912u;

    public const uint PlayerForceExitLimitTimeGame = 3853389274u;
    public const uint PlayerImmediateSpawn = 1031331491u;

    public const uint PlayBGM = 2860588777u;
    public const uint BGMSwitch = 4007859433u;

    public const uint PlayEffectSound = 1150781062u;
    public const uint EffectSoundSwitch = 904973993u;

    public const uint UserBestScore = 2224250353u;
    public const uint UserTotalKill = 3047969850u;

    public const uint LoadLeaderboardData = 1070408306u;
    public const uint ClickLeaderboard = 3429694744u;

    public const uint LeaderboardDataLoded = 906816909u;

    public const uint NetLoading = 2943563012u;

    /// <summary>
    /// BuyProduct, PaySuccess and PayFail are independent ids, so code waiting on a purchase result
    /// must listen to both outcome ids.
    /// </summary>
    public const uint BuyProduct = 2725272032u;
    public const uint PaySuccess = 3034849212u;
    public const uint PayFail = 1870480130u;

    public const uint ItemOccured = 1139505335u;
    public const uint ItemOccurTimeLeft = 2479449656u;

    public const uint ResultViewClosed = 3438673059u;
    //游戏结算界面点关闭，常用于游戏重要节点后弹出一个插屏或者评分界面
    public const uint LimitGameResultViewClosed = 660754082u;

    public const uint ClickFacebookNativeAd = 3680002788u;
    public const uint ShowFacebookNativeAd = 70723740u;

    public const uint ShowChallengeFriends = 171797205u;
    /// <summary>
    /// FBLogin and ChallengeFriends differ by one, and FBLogin's value is unrelated to
    /// FBLoginSuccess above; ids are compared as whole values, never by range.
    /// </summary>
    public const uint FBLogin = 2748752853u;
    public const uint ChallengeFriends = 2748752854u;
}
