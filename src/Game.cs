/*
 * Runs a territory-capture match on a square grid of Place cells, which Update drives each frame
 * through Move, Render and UpdateScoreSmooth. Move advances every player and lays tail cells
 * through CheckTailAdd; when a player enters a new cell, ChangePlace resolves collisions, closes
 * loops back into the base with FillBase and ClearTail, and steers bots along their waypoints.
 * Ownership lives in Map, while each Player keeps its own Tail grid and bounding box, which ReFill
 * and Rebounds rebuild after other players or blasts cut into it; UpdateScore then re-sorts
 * SortedPlayers and the leaderboard bars. Events from AppMgr's EventMgr start rounds, switch timed
 * and item modes and trigger area blasts, and GameData keeps coins, skins and best results between
 * sessions. Start sets up the materials, meshes and scene lookups that Init, Render and every
 * later round rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using Facebook.Unity;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

/// <summary>
/// 运行游戏，处理UI画面的开关
/// </summary>
public class Game : MonoBehaviour
{
    #region Inspector Variables

    public GameObject GameUI;
    public GameObject JoystickUI;
    public GameObject TitleUI;
    public ParticleSystem DieEffect;
    public GameObject HelpScreen;
    public GameObject ControlSelectionScreen;
    public GameObject SwipeSelectedShow;
    public GameObject LeftJoystick2SelectedShow;
    public GameObject RightJoystick2SelectedShow;
    public GameObject[] Hexes;
    public GameObject[] Plashes;
    public GameObject BG;
    public GameObject TrailLine;
    public GameObject SmallOrigamisParent;
    public GameObject StoreImagesParent;
    public GameObject SmallOrigamisShadowsParent;
    public Text KillsText;
    public Text LastKillsText;
    public Text BestKillsText;
    public RectTransform GameOverFrame;
    public GameObject HexGray;
    public GameObject Border1;
    public GameObject SquarePrefab;
    public GameObject Demo1;
    public GameObject Demo2;
    public GameObject SkinsUI;
    public GameObject StoreUI;
    public RectTransform SingleBuyGlow;
    public GameObject AvatorScrollParent;
    public GameObject AvatorScrollImagePrefab;
    public GameObject AvatorScrollView;
    public GameObject AvatorColorScrollParent;
    public GameObject AvatorColorScrollImagePrefab;
    public GameObject AvatorColorScrollView;
    public GameObject TrailColorScrollParent;
    public GameObject TrailColorScrollImagePrefab;
    public GameObject TrailColorScrollView;
    public GameObject ColorsParent;
    public GameObject RemoveAdsButton;
    public GameObject Coins2XButton;
    public Text CoinsText;
    public Text CoinsTextShad;
    public Text CoinsTextAvatar;
    public Text CoinsTextAvatarShad;
    public Text CoinsTextStore;
    public Text CoinsTextStoreShad;
    public GameObject X2ImgGameOver;
    public Text CoinsForPercentText;
    public Text CoinsForKillsText;
    public Text CoinsForPercentTotalText;
    public Text CoinsForKillsTotalText;
    public Text CoinsTotalText;
    public Text CoinsJustEarnedFlyingText;
    public GameObject AchievementsScore;
    public GameObject GameWonPanel;
    public GameObject CoinsEarnedPanel;
    public GameObject FlyingCoins;
    public GameObject RatePopup;
    public Text ScoreValueLocalText;
    public Text BestScoreValueLocalText;
    public GameObject CrownObject;
    public Text LocalNameObject;
    public Text GameOverMessage;
    public GameObject CrownImg;
    public GameObject ControlSettingsHeader1;
    public GameObject ControlSettingsHeader2;
    public GameObject ControlSettingsOKBtn;
    public GameObject BoomPrefab;
    public Text CostItemRemoveAds;
    public Text TodaysBestText;
    public Text LastKilledByText;
    public Text KilledByMessage;
    public GameObject LastKilledByLabel;
    public GameObject NamePrefab;
    public Text RemoveAdsCost;
    public Text RemoveAdsShadCost;
    public GameObject SingleItemBuy;
    public GameObject SingleItemBuyOrigami;
    public Text SingleItemBuyCost;
    public Text SingleItemBuyCostShad;
    public GameObject RestorePurchasesBtn;
    public GameObject AvatarPurchasedAnim;
    public GameObject QuitPopup;
    public GameObject NoCoinsPopup;
    #endregion

    /// <summary>
    /// 抽象单例，直接可以调用单例类中的变量和方法
    /// </summary>
    public static Game Instance;

    public Text[] CostItems = new Text[4];

    #region Properties

    /// <summary>
    /// Ownership grid indexed [x, y], with one Place per cell. CreateMap replaces every Place at
    /// the start of each round, so a Place reference kept across RestartOneRound points at a cell
    /// that is no longer drawn or used.
    /// </summary>
    private Place[,] Map = new Place[Settings.WorldSize, Settings.WorldSize];
    
    private GameObject QuadPrefab;
    private GameObject Quad2Prefab;
    private GameObject DebugLine;
    private GameObject VideoAdsButton;
    
    /// <summary>
    /// Per-colour materials filled by LoadMaterials, one slot per colour index from 0 to
    /// MaterialsCount - 1. Render picks among them with a player's TrailColorId or a cell's
    /// ZombieSkinId, so those ids must stay inside that range.
    /// </summary>
    private Material[] BlockMaterials = new Material[Settings.MaterialsCount];
    private Material[] AppearMaterials = new Material[Settings.MaterialsCount];
    private Material[] TailMaterialsV = new Material[Settings.MaterialsCount];
    private Material[] TailMaterialsH = new Material[Settings.MaterialsCount];
    private Material[] ShadowMaterials = new Material[Settings.MaterialsCount];
    private Material[] LightMaterials = new Material[Settings.MaterialsCount];
 
    /// <summary>
    /// Shared material of SquarePrefab, set in Start. LoadMaterials and CreatePlayers clone it for
    /// every runtime material, so it has to be assigned before either of them runs.
    /// </summary>
    private Material SpriteMaterialTemplate;

    /// <summary>
    /// Leaderboard bar sprites, one per colour index, taken from the Plashes objects;
    /// UpdateLeaderboard picks one by each player's TrailColorId.
    /// </summary>
    private Sprite[] PlashesSprites = new Sprite[Settings.MaterialsCount];

    private Mesh QuadMesh;
    private Mesh Quad2Mesh;
    private Mesh BoomMesh;
    private Texture2D SquareTexture;
    private Texture2D Border1Texture;
    private Texture2D BoomTexture;

    private Material LocalPlayerMaterial;
    private Material BackgroundTileMaterial;
    private Material CrownMaterial;
    private Material BGMaterial;
    private Material HexMaterial;
    private Material MapMaterial;

    /// <summary>
    /// Avatar sprites indexed by FaceId, read in child order from SmallOrigamisParent; StartPlayer
    /// uses their textures for each head.
    /// </summary>
    private Sprite[] SmallOrigamis = new Sprite[Settings.AvatorsCount];
    private Texture[] SmallOrigamisShadows = new Texture[Settings.AvatorsCount];

    /// <summary>
    /// Leaderboard bar transforms found by the names ScoreValue1 and up in Start; UpdateScoreSmooth
    /// slides their x toward the targets stored in _newSizes.
    /// </summary>
    private RectTransform[] ScoreValues = new RectTransform[Settings.ScorePanelsCount];
    private RectTransform ScorePencilLocal;
    private Image ScorePencilLocalImage;
    private Image[] ScoreValuesImages = new Image[Settings.ScorePanelsCount];
    private Image ScoreValuesImage;
    private Image ScoreValuesShadowsImage;
    private Text[] ScoreValuesText = new Text[Settings.ScorePanelsCount];
    private Text[] ScorePctText = new Text[Settings.ScorePanelsCount];

    private Material BorderMaterial1;
    private Material BorderMaterialBL;
    private Material BorderMaterialTL;
    private Material BorderMaterialBR;
    private Material BorderMaterialTR;

    private Material BreakMaterial;

    /// <summary>
    /// Local player's current share of the grid in percent, rounded to one decimal by UpdateScore.
    /// It falls when cells are lost, while MaxLevelScore keeps the round's peak.
    /// </summary>
    private float CurrentScore;
    private float MaxLevelScore; //Max score over all the levels
    private float BestScoreClassic;
    private float BestScoreExtreme;
    private int BestKills;
    private int Coins;
    private float BeatScoreForCoins;
    private string BeatNameForCoins;
    private string UnlockedAvatorsString;

    /// <summary>
    /// Total number of grid cells, which UpdateScore divides captured blocks by. With a 100 by 100
    /// grid this is 10000, so 250 captured cells give a score of 2.5.
    /// </summary>
    private int BlocksTarget = Settings.WorldSize * Settings.WorldSize;

    /// <summary>
    /// Players ordered for the leaderboard: UpdateRanks inserts a player before the first entry
    /// with a lower score, and LoseRank moves a dead player to the end.
    /// </summary>
    private Player[] SortedPlayers = new Player[Settings.MaxPlayers];
    /// <summary>
    /// Index 0 holds the local player and indexes 1 to PlayersCount - 1 hold bots, as CreatePlayers
    /// builds them. Loops that start at 1, such as CreateBots, rely on that layout.
    /// </summary>
    private Player[] Players = new Player[Settings.MaxPlayers];

    /// <summary>
    /// One entry per avatar: 1 means unlocked and 0 means locked. LoadPreferences recreates the
    /// array as all zeros, and UIDoUnlockAvator sets entries to 1.
    /// </summary>
    public int[] UnlockedAvators;
    private GameObject JoystickArrow;
    private GameObject JoystickAnalog;
    private RectTransform JoystickAnalogTransform;
    private bool NoAds;
    private bool Coins2X;
    private Text LastScoreText;
    private Text BestScoreText;

    string LocalName = string.Empty;
    private GameObject DieAnimation;
    /// <summary>
    /// Selected input scheme: -1 while none is chosen, 1 and 2 for the arrow joystick on the left
    /// or right, GameConfig constants for swipe and the analog joysticks, and _TapControl for tap
    /// turning. SetControls and OnPointerMoved branch on it.
    /// </summary>
    private int ControlType;
    private const int _TapControl = 5;
    private RectTransform JoystickHandlerTransform;
    private GameObject JoystickHandler;

    private InputField LocalNameText;

    /// <summary>
    /// One-shot request for a larger spawn: BuildBase gives the local player a 9 by 9 base instead
    /// of 3 by 3 and then clears the flag.
    /// </summary>
    private bool StartingBigger = false;
    private string DeviceId;
    private int GamesPlayed;
    private float ActivelySumTime;
    private string LastTimePlayed = string.Empty;
    private int RateHidden;
    /// <summary>
    /// 0 selects classic and any other value selects extreme, which makes BestScore return
    /// BestScoreExtreme and leaderboard() return leaderboard1.
    /// </summary>
    private int GameMode;
    private GameObject ClassicSwitch;
    private GameObject ExtremeSwitch;
    private GameObject LockSwitch;
    private GameObject LockedHint;
    private GameObject ExtremeText;
    private int DirChanged;

    private bool _dialogQuitVisible = false;
    private float lastOpenedTime;
    private MobileNativeDialog _dialogQuit = null;
    /// <summary>
    /// Game overs since the last interstitial; AdsOnGameOver shows one when this count reaches a
    /// multiple of nextInterval and then resets it to 0.
    /// </summary>
    private int restartsSinceLastShow = 0;
    private int interstitialShownCount;

    string InterstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    string VideoId = "YOUR_REWARDED_AD_UNIT_ID";

    /// <summary>
    /// Interstitial spacing: a positive fixed value wins, and otherwise AdsOnGameOver draws
    /// nextInterval from the min and max values.
    /// </summary>
    int showInterstitialsEveryFixed = 1;
    int showInterstitialsEveryMin = 1;
    int showInterstitialsEveryMax = 1;
    int nextInterval = 1;
    private float LastTimeShown = 0;
    private float rewardStartTime;
    private float adStartTime;
    private const string StringEmpty = "";
    private GameObject[] avatorCanvas;
    private int SelectedAvatorId;
    private int CurrentTrailColorId;
    private int CurrentAvatorColorId;
    private List<string> Names;
    private List<string> BadWords;
    private int frameCounter = 0;
    /// <summary>
    /// Set together by DieLocalIn; while dieSoon is true, Die skips the particle burst.
    /// </summary>
    private float timeBeforeDie = -1;
    private bool dieSoon = false;
    /// <summary>
    /// Same object as Players[0]. CreatePlayers replaces it each round, so any copy held elsewhere
    /// goes stale after a rebuild.
    /// </summary>
    private Player LocalPlayer;
    private int visSizeH = 6; //visible size horizontal
    private int visSizeV = 8; //visible size vertical
    private const float scaleInc = 1.0f; //block scale = 1 + delta * scaleInc

    /// <summary>
    /// Visible window in grid cells, inclusive, computed by RecalcVisibleBounds: the local player's
    /// cell plus visSizeH or visSizeV and two more cells each way, clamped to the grid. Render
    /// draws only cells inside it, and Die, ReFill and FillArea start fade or appear animations
    /// only there.
    /// </summary>
    private int _x1;
    private int _x2;
    private int _y1;
    private int _y2;
    /// <summary>
    /// Scratch grid for ReFill and RefillArea: 0 means drop, 1 means a candidate to keep, and 2
    /// means the cell was reached from the seed and is kept.
    /// </summary>
    private int[,] KeepMap = new int[Settings.WorldSize, Settings.WorldSize];
    private Dictionary<Events, string> EventsText = new Dictionary<Events, string>();
    private string urlHandler = "http://notused.php";
    private float LevelStartTime;
    private int KilledCount;
    /// <summary>
    /// 1 when the local player's last death was its own doing, such as leaving the grid or its own
    /// blast, which changes the death message. RestartGame and RespwanLocalPlayer set it back to 0.
    /// </summary>
    private int KilledHimself = 0;
    private static bool LoggedIn;
    private static bool AttempedToLoginToday;
    private const string leaderboard0 = "YOUR_LEADERBOARD_ID";
    private const string leaderboard1 = "xxx";
    private float avatorItemWidth = 439.0f;
    /// <summary>
    /// Limits for the avatar list's scroll x: leftAv is the largest allowed value and rightAv the
    /// smallest. Both the initial placement and UIAvatorChanged use them.
    /// </summary>
    private int leftAv = 5555;
    private int rightAv = -2555;

    private string[] achievements =
    {
        "YOUR_ACHIEVEMENT_ID_1",
        "YOUR_ACHIEVEMENT_ID_2",
        "YOUR_ACHIEVEMENT_ID_3",
        "YOUR_ACHIEVEMENT_ID_4",
        "YOUR_ACHIEVEMENT_ID_5"
    };

    /// <summary>
    /// Screen point a swipe is measured from: first the gesture's start, then each point at which a
    /// new direction was accepted.
    /// </summary>
    private Vector2 startPos;
    private bool isDown;
    /// <summary>
    /// Direction produced by OnPointerMoved. Zero means the pointer gave no new direction, and
    /// EasyTouchOnOnSwipe then leaves the heading alone.
    /// </summary>
    private Vector2 plannedDirection = Vector2.zero;
    /// <summary>
    /// Only x is read: it is the largest distance, in joystick-local units, that the analog handle
    /// may move from its centre.
    /// </summary>
    private Vector3 rotVector = new Vector2(92, 0);

    /// <summary>
    /// Mode flags: _inLimitTimeGame turns a local death into a respawn countdown instead of a game
    /// over, and _inItemGame makes OnItemGameStop queue ItemGameStop only once.
    /// </summary>
    private bool _inLimitTimeGame;
    private bool _inItemGame;
    public GameType _curGameType;

    /// <summary>
    /// Avatar awaiting confirmation in the buy dialog, or -1 when there is none; UIUnlockAvator
    /// sets it and UIDoUnlockAvator consumes it.
    /// </summary>
    private int lastUnlockingAvatorId = -1;

    /// <summary>
    /// Scratch grid for FillBase: true for cells the player owns and for cells TestArea has already
    /// visited, so each empty region is tested only once.
    /// </summary>
    private bool[,] TestMap = new bool[Settings.WorldSize, Settings.WorldSize];
    private FastStack points = new FastStack(); //points for finding path & refilling base
    private int[,] PathMap = new int[Settings.WorldSize, Settings.WorldSize]; //map for path finding
    private Point[,] Visited = new Point[Settings.WorldSize, Settings.WorldSize]; //visited points for path finding
    private FastStack pointsStack = new FastStack();
    private int groupCounter = 1;

    /// <summary>
    /// Horizontal squeeze per grid column: an item in column i is drawn i * deltaX units left of
    /// its grid x. With 0.125, column 8 is drawn one unit left, so each column effectively takes
    /// 0.875 units.
    /// </summary>
    [HideInInspector]
    private float deltaX = 0.125f;
    /// <summary>
    /// Target orthographic size; Render eases Camera.main toward it each frame.
    /// </summary>
    private float nextSize = Settings.IdleZoom;
    private StringBuilder strBuilder = new StringBuilder();
    
    #endregion

    #region Constructors

    /// <summary>
    /// 游戏入口函数
    /// </summary>
    private void Awake()
    {
        Instance = this;
        // Move, the fades and the camera easing scale by Time.deltaTime, but UpdateScoreSmooth
        // moves bars a fixed tenth per frame, so the frame rate changes only the bar animation
        // speed.
        Application.targetFrameRate = 60;
        // Bot names load here because Start runs after Awake, and Init, called from Start, spawns
        // bots whose StartPlayer reads Names through GetBotName.
        LoadBotNames();

        // Event wiring: StartGame begins a round, BoomInArea clears a blast area, the
        // LimitTimeGame pair switches timed mode on and off, ItemGameStart marks an item round,
        // and the force-exit event abandons a timed round.
        AppMgr.Instance.EventMgr.AddListener(EventEnums.StartGame, OnGameStart);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.BoomInArea, OnBoomInArea);

        AppMgr.Instance.EventMgr.AddListener(EventEnums.LimitTimeGameBegin, OnLimitGameBegin);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LimitTimeGameEnd, OnLimitGameEnd);

        AppMgr.Instance.EventMgr.AddListener(EventEnums.ItemGameStart, OnItemGameStart);

        AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayerForceExitLimitTimeGame, OnForceQuitLimitGame);
        // Update queues ShowQuitGame when Escape is pressed; the popup's buttons then call
        // UIHandleQuitNo or UIHandleQuitYes.
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowQuitGame, obj => QuitPopup.SetActive(true));
    }

    /// <summary>
    /// Abandons a timed round. It cancels any pending respawn countdown, ends an item round if one
    /// is running, stops listening for immediate respawns, hides the in-game UI, requests the main
    /// menu and rebuilds the world. Unlike OnLimitGameEnd it skips FromGameToTitleUI, so the
    /// round's kills and score are not saved and no GameOver event is queued.
    /// </summary>
    private void OnForceQuitLimitGame(IEventData obj)
    {
        if (!_inLimitTimeGame)
        {
            return;
        }
        // 取消倒计时协程
        if (_respawnCoroutine != null)
        {
            // The countdown is stopped first so RestartLocalProcess cannot respawn the player into
            // the rebuilt world a second later.
            StopCoroutine(_respawnCoroutine);
            _respawnCoroutine = null;
        }
        OnItemGameStop();
        _inLimitTimeGame = false;
        AppMgr.Instance.EventMgr.RemoveListener(EventEnums.PlayerImmediateSpawn, OnImmediateSpawn);
        
        this.JoystickUI.SetActive(false);
        GameUI.SetActive(false);
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);
        RestartOneRound();
    }

    /// <summary>
    /// Normal end of a timed round. The teardown matches a forced exit, but FromGameToTitleUI saves
    /// kills and best score and queues GameOver before RestartOneRound rebuilds the world.
    /// </summary>
    private void OnLimitGameEnd(IEventData obj)
    {
        if (_respawnCoroutine != null)
        {
            StopCoroutine(_respawnCoroutine);
            _respawnCoroutine = null;
        }
        OnItemGameStop();
        _inLimitTimeGame = false;
        AppMgr.Instance.EventMgr.RemoveListener(EventEnums.PlayerImmediateSpawn, OnImmediateSpawn);
        FromGameToTitleUI(true);
        RestartOneRound();
    }

    private void OnLimitGameBegin(IEventData obj)
    {
        // In the timed mode a local death triggers an immediate respawn through
        // PlayerImmediateSpawn. The listener is removed when the mode ends or is abandoned.
        _inLimitTimeGame = true;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayerImmediateSpawn, OnImmediateSpawn);
        // The world is rebuilt so the timed round starts with fresh bots on an empty map.
        RestartOneRound();
    }

    /// <summary>
    /// Respawns only while a local player exists and is dead; an extra event while it is alive
    /// changes nothing.
    /// </summary>
    private void OnImmediateSpawn(IEventData obj)
    {
        if (LocalPlayer != null && !LocalPlayer.IsAlive)
        {
            RespwanLocalPlayer();
        }
    }

    // A blast that kills the local player names its killer: itself for its own bomb, else the bomber.
    private void NameBombKiller(Player victim, Player bomber)
    {
        if (!victim.IsLocal || bomber == null) return;
        // KilledHimself makes Die clear LastKilledByText and show the self-kill message instead of
        // naming a killer. Die reads both values, so this has to run before Die.
        if (bomber == victim) KilledHimself = 1;
        else LastKilledByText.text = bomber.Name;
    }

    /// <summary>
    /// Handles a blast. The event carries, in order, a Point centre, a float radius and the bombing
    /// Player, which may be null. Every cell of the blast square loses its owner, and unprotected
    /// live players whose tail or head lies in it die. The local player earns a kill for each other
    /// player it blew up, and every player whose territory was cut is rebuilt and rescored.
    /// </summary>
    private void OnBoomInArea(IEventData obj)
    {
        var evt = obj as ParamListEvent;
        // 获得爆炸点和爆炸物
        Point pos = evt.GetParam<Point>(0);
        // 连续包炸半径
        int radius = (int)evt.GetParam<float>(1);
        var bomber = evt.GetParam<Player>(2);

        if (radius <= 0)
        {
            return;
        }
        
        List<Point> bombedPos = new List<Point>();
        // 在半径内遍历爆炸
        for (int deltaX = -radius; deltaX < radius; deltaX++)
        {
            for (int deltaY = -radius; deltaY < radius; deltaY++)
            {
                int x = pos.X + deltaX;
                int y = pos.Y + deltaY;
                // 安全检查
                if (0 <= x && x < Settings.WorldSize && 0 <= y && y < Settings.WorldSize)
                {
                    bombedPos.Add(new Point(x, y));
                }
            }
        }
        
        for (int i = 0, length = bombedPos.Count; i < length; i++)
        {
            int targetX = bombedPos[i].X;
            int targetY = bombedPos[i].Y;

            //将目标点消失
            Place target = Map[targetX, targetY];

            // Cells are collected first and changed afterwards. Each blasted cell loses its owner
            // and edge flags.
            target.IsBottom = false;
            target.IsTop = false;
            // A previously owned cell gets a type 1 fade at full size in its old owner's trail
            // colour, and the owner is flagged for the rebuild loop below. An empty cell gets zero
            // amounts, so Render draws nothing for it.
            if (target.Owner != null)
            {
                // The current square has been occupied
                target.RenderedAmount = 1.0f;
                target.ZombieRenderedAmount = 1.0f;
                target.ZombieType = 1;
                target.ZombieSkinId = target.Owner.TrailColorId;
                target.Owner.InvalidateBounds();
            }
            else
            {
                target.RenderedAmount = 0.0f;
                target.ZombieRenderedAmount = 0.0f;
            }

            target.Owner = null;
            //检测该点是否有尾迹
            for (int j = 0; j < Settings.PlayersCount; j++)
            {
                // Invulnerable and dead players are skipped. Die clears IsAlive, so a player
                // caught by several blasted cells dies and is counted only once.
                Player player = Players[j];

                if (player.Unbeatable || !player.IsAlive)
                {
                    continue;
                }

                if (player.Tail[targetX, targetY] > 0)
                {
                    // Any tail cell in the blast kills its owner. NameBombKiller runs before Die
                    // because Die reads the killer text and the self-kill flag.
                    NameBombKiller(player, bomber);
                    Die(player);
                    // The local player earns a kill for each other player it blows up, but never
                    // for itself.
                    if (bomber != null && bomber.IsLocal && bomber.PlayerId != player.PlayerId)
                    {
                        IncKills();
                    }
                }
                else if (player.MapPosition.X == targetX && player.MapPosition.Y == targetY)
                {
                    // A player whose head stands in the blast dies even with no tail there.
                    NameBombKiller(player, bomber);
                    Die(player);
                    if (bomber != null && bomber.IsLocal && bomber.PlayerId != player.PlayerId)
                    {
                        IncKills();
                    }
                }
            }
        }

        // 重新计算失效边界的角色
        for (int i = 0; i < Settings.PlayersCount; i++)
        {
            // Players flagged by InvalidateBounds above and still alive get their territory
            // rebuilt. Passing true when the local player set off the blast credits it with the
            // kill if the rebuild leaves that player with no cells.
            Player player = Players[i];
            if (!player.BoundsValid && player.IsAlive)
            {
                if (bomber != null && bomber.IsLocal && bomber.PlayerId != player.PlayerId)
                {
                    Rebounds(player, true);
                }
                else
                {
                    Rebounds(player, false);
                }
                UpdateScore(player);
            }
        }
    }

    /// <summary>
    /// Grants the larger-base spawn, since BuildBase reads StartingBigger for the next local spawn.
    /// </summary>
    private void OnRewardAdShowed(IEventData obj)
    {
        StartingBigger = true;
    }

    /// <summary>
    /// Reads the GameType carried by the event, shows the in-game UI and spawns the local player on
    /// the current map.
    /// </summary>
    private void OnGameStart(IEventData obj)
    {
        _curGameType = (obj as ParamEvent<GameType>).GetParam();
        FromTitleToGameUI();
        ExtStartGame();
    }

    // 清除对局
    private void RestartOneRound()
    {
        // Listeners hear ItemGameStop before the players are destroyed. Players, map and bots
        // are then rebuilt in that order, since bots need both the player array and fresh Place
        // objects to build their bases.
        AppMgr.Instance.EventMgr.TriggerEvent(new SimpleEventData(EventEnums.ItemGameStop));
        // 清除玩家
        for (int i = 0; i < Settings.PlayersCount; i++)
        {
            if (this.Players[i] != null)
            {
                this.Players[i].OnDestroy();
            }
        }
        // 清除地图
        CreatePlayers();
        CreateMap();
        // 清除机器人
        CreateBots();
    }

    /// <summary>
    /// Marks an item round so that a later stop queues ItemGameStop exactly once.
    /// </summary>
    private void OnItemGameStart(IEventData obj)
    {
        _inItemGame = true;
    }

    /// <summary>
    /// Ends an item round. Because of the flag check, only the first of repeated calls queues
    /// ItemGameStop.
    /// </summary>
    private void OnItemGameStop()
    {
        if (!_inItemGame)
        {
            return;
        }
        _inItemGame = false;
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ItemGameStop);
    }
    /// <summary>
    /// Builds the per-colour materials by cloning SpriteMaterialTemplate. Slot i - 1 takes its
    /// texture from Hexes[i - 1] and its colours from the Colors sets, so Hexes, Plashes and those
    /// sets need at least MaterialsCount entries, and Colors.Init must have run first.
    /// </summary>
    private void LoadMaterials()
    {
        //Loading colors materials
        for (int i = 1; i <= Settings.MaterialsCount; i++)
        {
            BlockMaterials[i - 1] = new Material(SpriteMaterialTemplate);
            // A white tint leaves the sprite texture's own colours; DrawBlock later replaces only
            // the alpha.
            BlockMaterials[i - 1].SetColor("_Color", Color.white);
            BlockMaterials[i - 1].mainTexture = Hexes[i - 1].GetComponent<SpriteRenderer>().sprite.texture;

            HexMaterial = new Material(HexGray.GetComponent<SpriteRenderer>().sharedMaterial);
            HexMaterial.SetColor("_Color", Color.red);
            HexMaterial.mainTexture = HexGray.GetComponent<SpriteRenderer>().sprite.texture;

            //========================================
            AppearMaterials[i - 1] = new Material(SpriteMaterialTemplate);
            AppearMaterials[i - 1].SetColor("_Color", Color.white);
            AppearMaterials[i - 1].mainTexture = Hexes[i - 1].GetComponent<SpriteRenderer>().sprite.texture;
            //========================================
            TailMaterialsV[i - 1] = new Material(SpriteMaterialTemplate);
            TailMaterialsV[i - 1].mainTexture = Hexes[i - 1].GetComponent<SpriteRenderer>().sprite.texture;
            //========================================
            LightMaterials[i - 1] = new Material(SpriteMaterialTemplate);
            LightMaterials[i - 1].SetColor("_Color", Colors.ColorSetLight[i - 1]);
            LightMaterials[i - 1].mainTexture = SquareTexture;
            //========================================
            TailMaterialsH[i - 1] = new Material(SpriteMaterialTemplate);
            TailMaterialsH[i - 1].mainTexture = Hexes[i - 1].GetComponent<SpriteRenderer>().sprite.texture;
            //========================================
            ShadowMaterials[i - 1] = new Material(SpriteMaterialTemplate);
            ShadowMaterials[i - 1].SetColor("_Color", Colors.ShadowSet[i - 1]);

            //========================================

            BGMaterial = new Material(SpriteMaterialTemplate);
            BGMaterial.mainTexture = BG.GetComponent<SpriteRenderer>().sprite.texture;

            //========================================
            PlashesSprites[i - 1] = Plashes[i - 1].GetComponent<SpriteRenderer>().sprite;
        }
        // Child i of SmallOrigamisParent becomes avatar i, so the parent needs AvatorsCount
        // children in avatar order.
        for (int i = 0; i < Settings.AvatorsCount; i++)
        {
            SmallOrigamis[i] = SmallOrigamisParent.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite;
        }

        // Material for the decorative strips that Render draws along the grid edges.
        BorderMaterial1 = new Material(SpriteMaterialTemplate);
        BorderMaterial1.mainTexture = Border1Texture;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Finds scene objects by name, so the scene must contain Quad, Border1, PlayerDestroy,
    /// JoystickArrow, JoystickAnalog, JoystickHandler, and ScoreValue, ScoreValueText and ScorePct
    /// objects numbered from 1 to ScorePanelsCount. Order matters: Colors.Init and
    /// SpriteMaterialTemplate come before LoadMaterials, LoadMaterials comes before Init because
    /// StartPlayer reads SmallOrigamis, and Init comes before InitInput because the input handlers
    /// use LocalPlayer.
    /// </summary>
    private void Start()
    {
        Colors.Init();

        QuadPrefab = GameObject.Find("Quad");
        QuadMesh = QuadPrefab.GetComponent<MeshFilter>().sharedMesh;
        // The scene quad is hidden and only its mesh is kept, for immediate drawing through
        // DrawBlock.
        QuadPrefab.SetActive(false);

        SquareTexture = SquarePrefab.GetComponent<SpriteRenderer>().sprite.texture;

        SpriteMaterialTemplate = SquarePrefab.GetComponent<SpriteRenderer>().sharedMaterial;

        // The Inspector reference is replaced by the scene object named Border1, whose texture
        // feeds BorderMaterial1 in LoadMaterials.
        Border1 = GameObject.Find("Border1");
        Border1Texture = Border1.GetComponent<SpriteRenderer>().sprite.texture;
        Border1.SetActive(false);

        for (int i = 1; i <= Settings.ScorePanelsCount; i++)
        {
            ScoreValues[i - 1] = GameObject.Find("ScoreValue" + i).GetComponent<RectTransform>();
            ScoreValuesText[i - 1] = GameObject.Find("ScoreValueText" + i).GetComponent<Text>();
            ScoreValuesImages[i - 1] = GameObject.Find("ScoreValue" + i).GetComponent<Image>();
            ScorePctText[i - 1] = GameObject.Find("ScorePct" + i).GetComponent<Text>();
        }

        DieAnimation = GameObject.Find("PlayerDestroy");
        DieAnimation.SetActive(false);

        JoystickArrow = GameObject.Find("JoystickArrow");
        JoystickAnalog = GameObject.Find("JoystickAnalog");
        JoystickAnalogTransform = JoystickAnalog.GetComponent<RectTransform>();

        JoystickHandler = GameObject.Find("JoystickHandler");
        JoystickHandlerTransform = JoystickHandler.GetComponent<RectTransform>();
        // The analog handle starts centred; EasyTouchOnOnSwipeEnd puts it back here after each
        // drag.
        JoystickHandlerTransform.anchoredPosition = Vector2.zero;

        LoadMaterials();

        // The debug line is created only when DebugRender is set, and RenderBox needs it.
        if (Settings.DebugRender)
        {
            InitLine();
        }

        Init();
        InitInput();
        JoystickUI.SetActive(false);
        GameUI.SetActive(false);
        // The game starts on the title screen with both in-game canvases hidden.
        ShowTitleUI();
    }

    private void Update()
    {
        // Move runs before Render, so each frame draws positions, tails and ownership already
        // updated for that frame; UpdateScoreSmooth then animates the leaderboard bars.
        Move();
        Render();
        UpdateScoreSmooth();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowQuitGame);
        }
    }

    public void UIHandleQuitNo()
    {
        QuitPopup.SetActive(false);
    }

    /// <summary>
    /// During a match, confirming the quit popup kills the local player, which runs the usual death
    /// flow: saving stats, then the respawn countdown or the title screen. On the title screen it
    /// closes the application.
    /// </summary>
    public void UIHandleQuitYes()
    {
        QuitPopup.SetActive(false);
        if (this.GameUI.activeSelf)
        {
            Die(this.LocalPlayer);
        }
        else if (this.TitleUI.activeSelf)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Preferences are reloaded before spawning so the name, skin and control choices made in the
    /// menus apply to this round.
    /// </summary>
    public void ExtStartGame()
    {
        LoadPreferences();
        RestartGame();
    }

    public void InitAds()
    {
        LoadInterstitial();
        LoadVideo();
    }

    public void LoadVideo()
    {
    }

    /// <summary>
    /// Counts game overs and shows an interstitial each time the count reaches nextInterval; with a
    /// fixed interval of 3, the third, sixth and ninth game overs qualify. Without a fixed
    /// interval, the next one comes from Unity's integer Random.Range. That call excludes the
    /// maximum, or returns the minimum when both bounds are equal.
    /// </summary>
    public void AdsOnGameOver()
    {
        if (NoAds) return;

        restartsSinceLastShow += 1;

        if ((restartsSinceLastShow % nextInterval) == 0)
        {
            ShowInterstitial();
            restartsSinceLastShow = 0;
            if (showInterstitialsEveryFixed > 0)
            {
                nextInterval = showInterstitialsEveryFixed;
            }
            else
            {
                nextInterval = UnityEngine.Random.Range(showInterstitialsEveryMin, showInterstitialsEveryMax);
            }
        }
    }

    private void LoadBanner()
    {         
    }

    private void LoadInterstitial()
    {
        if (NoAds) return;
    }

    public void ShowInterstitial()
    {
        LoadInterstitial();
    }

    public int CountOfInterstitialShown()
    {
        return interstitialShownCount;
    }

    public void RemoveBanner()
    {
    }

    public void ShowRewardBasedVideo()
    {
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Remembers when the rewarded video started, so OnRewardedClosed can report the watch time in
    /// rounded seconds.
    /// </summary>
    public void OnRewardedStarted(object sender, EventArgs args)
    {
        rewardStartTime = Time.time;
        PostIndicator(Events.RewardShown, StringEmpty, StringEmpty, StringEmpty, StringEmpty, StringEmpty);
    }

    public void OnRewardedClosed(object sender, EventArgs args)
    {
        PostIndicator(Events.RewardClosed, Mathf.Round(Time.time - rewardStartTime).ToString(), StringEmpty, StringEmpty, StringEmpty, StringEmpty);
    }

    /// <summary>
    /// Same timing pattern for interstitials: the open time is kept here and the rounded duration
    /// is reported on close.
    /// </summary>
    public void OnAdOpening(object sender, EventArgs args)
    {
        adStartTime = Time.time;
        PostIndicator(Events.InterstitialShown, StringEmpty, StringEmpty, StringEmpty, StringEmpty, StringEmpty);
        Analytics.CustomEvent("adshown");
    }

    public void OnAdClosed(object sender, EventArgs args)
    {
        PostIndicator(Events.InterstitialClosed, Mathf.Round(Time.time - adStartTime).ToString(), StringEmpty, StringEmpty, StringEmpty, StringEmpty);
    }

    public bool IsRewardedVideoLoaded()
    {
        return false
        ;
    }

    /// <summary>
    /// Flood fill over KeepMap for ReFill. Starting at the given cell it follows 4-neighbours,
    /// turning each 1 into 2 and spreading only from such cells. Cells outside the grid or the
    /// player's bounding box are ignored, so only kept cells connected to the seed end up as 2.
    /// </summary>
    public void RefillArea(Player player, int initialX, int initialY)
    {
        int ownerCells = 0;


        points.Clear();

        points.Push(new Point(initialX, initialY));
        //Refill all the area
        while (points.Size() > 0)
        {
            Point point = points.Pop();
            int i = point.X;
            int j = point.Y;

            // The grid and box checks come before any KeepMap read, so neighbours pushed past the
            // edge are popped and ignored without indexing the arrays.
            if (i >= 0 && j >= 0 && i < Settings.WorldSize && j < Settings.WorldSize &&
                i >= player.BottomLeftEdge.X && j >= player.BottomLeftEdge.Y
                && i <= player.TopRightEdge.X && j <= player.TopRightEdge.Y)
            {
                int keepStatus = KeepMap[i, j];
                // Only candidates spread: a cell already at 2, or at 0, stops the fill, and that
                // is what keeps the loop finite.
                if (keepStatus == 1)
                {
                    //Mark as opened
                    ownerCells++;
                    KeepMap[i, j] = 2;
                    //Try to open neighbours cells
                    points.Push(new Point(i, j + 1));
                    points.Push(new Point(i, j - 1));
                    points.Push(new Point(i + 1, j));
                    points.Push(new Point(i - 1, j));
                }
            }
        }
    }

    /// <summary>
    /// Refill the area
    /// </summary>
    public void ReFill(Player player)
    {
        // The current cell is added to the bounding box first, so the scans below and RefillArea
        // can reach it even when the player stands outside its old box.
        player.UpdateEdges(player.MapPosition.X, player.MapPosition.Y);

        // With no tail, the current cell is forced back into ownership so the flood fill has a
        // seed even if that cell was just taken away.
        if (player.Steps == 0)
        {
            Map[player.MapPosition.X, player.MapPosition.Y].Owner = player;
            KeepMap[player.MapPosition.X, player.MapPosition.Y] = 1;
        }

        for (int i = player.BottomLeftEdge.X; i <= player.TopRightEdge.X; i++)
        {
            for (int j = player.BottomLeftEdge.Y; j <= player.TopRightEdge.Y; j++)
            {
                // Every cell in the box is reset to 0 first, so marks from earlier calls do not
                // leak into this one.
                KeepMap[i, j] = 0;
                if (player.Steps > 0)
                {
                    // Tail cells are kept as links for the flood fill, so a path through the tail
                    // can join base pieces, but the final loop does not hand them back as owned
                    // ground.
                    if (player.Tail[i, j] > 0)
                    {
                        KeepMap[i, j] = 1;
                    }
                }

                if (Map[i, j].Owner == player)
                {
                    //Mark current territory as 'to keep'
                    KeepMap[i, j] = 1;
                    Place place = Map[i, j];
                    place.ZombieRenderedAmount = 0;
                    place.ZombieType = 0;
                    // Released cells show a type 1 fade only when the local player is alive and
                    // the cell is inside the visible window; elsewhere the fade amount stays 0.
                    if (LocalPlayer.IsAlive && i >= _x1 && i <= _x2 && j >= _y1 && j <= _y2)
                    { 
                        place.ZombieRenderedAmount = 1.0f;
                        place.ZombieType = 1;
                        place.ZombieSkinId = player.TrailColorId;
                    }
                    // Ownership is dropped here and restored below for cells reached from the
                    // seed, whose fade is then reset so they do not flicker.
                    place.Owner = null;
                    place.IsBottom = false;
                    place.IsTop = false;
                    place.IsLeft = false;
                    place.IsRight = false;
                    place.RenderedAmount = 1.0f;
                }
            }
        }


        //Go around current tail + start position and refill the area
        if (player.Steps == 0)
        {
            // The seed is the current cell when there is no tail. Otherwise it is TailEntrance,
            // the base cell where the current tail began, which CheckTailAdd sets.
            RefillArea(player, player.MapPosition.X, player.MapPosition.Y);
        }
        else
        {
            RefillArea(player, player.TailEntrance.X, player.TailEntrance.Y);
        }


        //Check if there is some area unoccupied
        for (int i = player.BottomLeftEdge.X; i <= player.TopRightEdge.X; i++)
        {
            for (int j = player.BottomLeftEdge.Y; j <= player.TopRightEdge.Y; j++)
            {
                //Occupy the area
                if (KeepMap[i, j] == 2)
                {
                    // Only cells reached from the seed and not in the tail become owned again. For
                    // example, a base split into two pieces by a blast keeps only the piece
                    // touching the seed; the other piece stays unowned and fades.
                    if (player.Tail[i, j] == 0)
                    {
                        Map[i, j].Owner = player;
                        Map[i, j].ZombieRenderedAmount = 0;
                        Map[i, j].ZombieType = 0;
                    }
                }
            }
        }

        //Mark lowest & highest points
        MarkLowestAndHighest(player);
    }

    /// <summary>
    /// Recalculate the blocks owned by the player
    /// </summary>
    public void Rebounds(Player player, bool byLocal)
    {
        // ReFill runs first to drop cells cut off from the player's seed. LoseBounds is then
        // called before the full-grid scan, in which every owned or tail cell goes through
        // UpdateEdges and each owned cell adds one to BlocksCaptured.
        ReFill(player);
        player.LoseBounds();

        for (int i = 0; i < Settings.WorldSize; i++)
        {
            for (int j = 0; j < Settings.WorldSize; j++)
            {
                Place place = Map[i, j];
                if (place.Owner == player)
                {
                    player.UpdateEdges(i, j);
                    player.BlocksCaptured++;
                }
                if (player.Tail[i, j] > 0)
                {
                    player.UpdateEdges(i, j);
                }
            }
        }

        // BoundsValid is set before the death check, so callers looping over players will not
        // rebuild this one again in the same pass.
        player.BoundsValid = true;

        // A player left with no cells dies, and byLocal credits that kill to the local player.
        // UpdateScore runs in both cases so the leaderboard reflects the new count.
        if (player.BlocksCaptured == 0)
        {
            if (byLocal)
            {
                IncKills();
            }
            Die(player);
        }
        UpdateScore(player);
    }

    /// <summary>
    /// Adds one kill to the lifetime total for the current game type in GameData and to this
    /// round's count. It raises BestKills when the round's count reaches it and updates the kill
    /// label.
    /// </summary>
    private void IncKills()
    {
        switch (_curGameType)
        {
            case GameType.Infinite:
                GameData.InfiniteTotalKill += 1;
                break;
            case GameType.LimitTime:
                GameData.LimitTimeTotalKill += 1;
                break;
            case GameType.Item:
                GameData.ItemGameTotalKill += 1;
                break;
        }
        
        KilledCount++;

        if (KilledCount >= BestKills)
        {
            BestKills = KilledCount;
        }

        KillsText.text = KilledCount.ToString();
    }

    /// <summary>
    /// Erases the tail once it has become base. Only the bounding box is scanned, which relies on
    /// every tail cell lying inside it, since CheckTailAdd passes each new tail cell to
    /// UpdateEdges.
    /// </summary>
    public void ClearTail(Player player)
    {
        for (int i = player.BottomLeftEdge.X; i <= player.TopRightEdge.X; i++)
        {
            for (int j = player.BottomLeftEdge.Y; j <= player.TopRightEdge.Y; j++)
            {
                if (player.Tail[i, j] > 0)
                {
                    player.Tail[i, j] = 0;
                }
            }
        }
        // Steps is the tail length, and 0 marks the player as inside its base; CheckTailAdd,
        // ChangePlace and the bot checks all read it.
        player.Steps = 0;

        //Recalc other players bounds
        for (int i = 0; i < Settings.PlayersCount; i++)
        {
            Player anotherPlayer = Players[i];

            // TailToMap or FillArea flagged the players whose cells this capture took, and each is
            // rebuilt now. If one is left with no cells, the kill goes to this player when it is
            // the local one.
            if (anotherPlayer != player && !anotherPlayer.BoundsValid && anotherPlayer.IsAlive)
            {
                Rebounds(anotherPlayer, player.IsLocal);
            }
        }

        UpdateScore(player);
    }

    private void MarkLowestAndHighest(Player player)
    {
    }

    /// <summary>
    /// Maps each analytics event to its label and prepares the device id: an empty id becomes "0",
    /// commas become dots and anything past 255 characters is cut. It can run only once per
    /// instance, since Dictionary.Add throws on a key already present.
    /// </summary>
    private void InitAnalitycs()
    {
        EventsText.Add(Events.Launched, "launched");
        EventsText.Add(Events.Died, "died");
        EventsText.Add(Events.StartLevel, "start-level");
        EventsText.Add(Events.ExitLevel, "exit-level");
        EventsText.Add(Events.Nickname, "nickname");
        EventsText.Add(Events.Purchased, "purchased");
        EventsText.Add(Events.RewardShown, "reward-shown");
        EventsText.Add(Events.RewardClosed, "reward-closed");
        EventsText.Add(Events.Rewarded, "rewarded");
        EventsText.Add(Events.InterstitialShown, "ad-shown");
        EventsText.Add(Events.InterstitialClosed, "ad-closed");
        EventsText.Add(Events.RateYes, "rate-yes");
        EventsText.Add(Events.RateNever, "rate-never");
        EventsText.Add(Events.RateLater, "rate-later");
        EventsText.Add(Events.ChangeControl, "control");
        EventsText.Add(Events.Feedback, "feedback");

        try
        {
            DeviceId = SystemInfo.deviceUniqueIdentifier;
            if (String.IsNullOrEmpty(DeviceId)) DeviceId = "0";
            if (DeviceId.Contains(","))
            {
                DeviceId = DeviceId.Replace(',', '.');
            }
            if (DeviceId.Length > 255)
            {
                DeviceId = DeviceId.Substring(0, 255);
            }
        }
        catch (Exception e)
        {
            Debug.Log("oops12");
        }
        PostIndicator(Events.Launched, StringEmpty, StringEmpty, StringEmpty, StringEmpty, StringEmpty);
    }

    IEnumerator WaitForRequest(WWW www)
    {
        yield return www;
    }

    private void PostIndicator(Events keyEnum, string val1 = "", string val2 = "", string val3 = "", string val4 = "", string val5 = "")
    {
    }

    /// <summary>
    /// Builds the avatar scroll list once. Avatars fall into groups of three: the first of each
    /// group gets a column of its own at y 0, the second starts a new column at y 195, and the
    /// third shares that column at y -195. The list is then scrolled so the selected avatar's
    /// column is in view.
    /// </summary>
    public void CreateAvatarImages()
    {
        int len = 0;
        for (int i = 0; i < Settings.AvatorsCount; i++)
        {
            if (i % 3 != 2)
            {
                len += 1;
            }
        }
        // Columns overlap by 101 units, so each takes 439 - 101 = 338, and allWidth is the total
        // used to centre the row. For 30 avatars there are 20 columns and allWidth is 6760.
        float allWidth = len * avatorItemWidth - len * 101;

        avatorCanvas = new GameObject[Settings.AvatorsCount];

        int maxPage = -1;
        float item = 0;
        int selectedPage = 0;

        for (int i = 0; i < Settings.AvatorsCount; i++)
        {
            GameObject skinUI = Instantiate(AvatorScrollImagePrefab);

            if (i % 3 == 0)
            {
                maxPage += 1;
                item = 0;
            }
            if (i % 3 == 1)
            {
                item = 195;
                maxPage += 1;
            } else if (i % 3 == 2)
            {
                item = -195;
            }

            if (i == SelectedAvatorId)
            {
                selectedPage = maxPage;
            }

            // Column x is page * 338 - allWidth / 2 + 219.5 - 53. With allWidth 6760, column 0
            // sits at -3213.5 and column 1 at -2875.5.
            Vector2 pos = new Vector2(maxPage * avatorItemWidth - allWidth / 2 + avatorItemWidth / 2-maxPage*101-53, item);
            RectTransform rt = skinUI.GetComponent<RectTransform>();
            rt.anchoredPosition = pos;

            skinUI.transform.Find("SkinObject").gameObject.GetComponent<Image>().sprite = SmallOrigamisParent.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite;
            // The last avatar's image is drawn wider and taller and lifted 30 units;
            // UIUnlockAvator scales its buy preview the same way.
            if (i == Settings.AvatorsCount - 1)
            {
                skinUI.transform.Find("SkinObject").localScale = new Vector2(1.666f, 1.4f);
                RectTransform rtF = skinUI.transform.Find("SkinObject").GetComponent<RectTransform>();
                rtF.anchoredPosition = new Vector2(rtF.anchoredPosition.x, rtF.anchoredPosition.y+30);
            }

            skinUI.transform.Find("Lock").Find("CostShad").gameObject.GetComponent<Text>().text = Settings.AvatorCost[i].ToString();
            skinUI.transform.Find("Lock").Find("CostShad").Find("Cost").gameObject.GetComponent<Text>().text = Settings.AvatorCost[i].ToString();

            // The Lock overlay, which shows the price, is visible only on locked avatars.
            if (UnlockedAvators[i] == 0)
            {
                skinUI.transform.Find("Lock").gameObject.SetActive(true);
            }
            else
            {
                skinUI.transform.Find("Lock").gameObject.SetActive(false);
            }

            // The avatar index is stored in a text child, and UIUnlockAvator parses it back when
            // the cell is tapped.
            skinUI.transform.Find("AvatorId").GetComponent<Text>().text = i.ToString();
            skinUI.transform.SetParent(AvatorScrollParent.transform, false);

            avatorCanvas[i] = skinUI;
        }
        // The template is hidden after the clones are made, so only the clones show.
        AvatorScrollImagePrefab.SetActive(false);

        if (UnlockedAvators[SelectedAvatorId] == 0)
        {
            avatorCanvas[SelectedAvatorId].transform.Find("Lock").gameObject.SetActive(true);
        }
        UpdateAvatorItems();
        
        // Maps the selected column to a scroll x: per is 1 at column 2 and 0 at column maxPage -
        // 2, and x runs from rightAv (-2555) at per 0 to leftAv (5555) at per 1. With maxPage 19
        // and the avatar in column 10, per is 1 - 8/15 ≈ 0.467 and x ≈ 1230. Avatar 24 uses a
        // fixed x instead, and the result is clamped to the two limits.
        float per = 1 - (selectedPage - 2)*1.0f / (maxPage - 4);
        float len2 = leftAv - rightAv;
        float x = rightAv + per * len2;
        if (SelectedAvatorId == 24)
        {
            x = 827f;
        }
        if (x > leftAv)
        {
            x = leftAv;
        }
        if (x < rightAv)
        {
            x = rightAv;
        }
        AvatorScrollParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, AvatorScrollParent.GetComponent<RectTransform>().anchoredPosition.y);
    }

    /// <summary>
    /// Scroll callback: pulls the list back inside rightAv to leftAv whenever dragging takes it
    /// past either limit.
    /// </summary>
    public void UIAvatorChanged()
    {
        if (AvatorScrollParent.GetComponent<RectTransform>().anchoredPosition.x > leftAv)
        {
            AvatorScrollParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(leftAv, AvatorScrollParent.GetComponent<RectTransform>().anchoredPosition.y);
        }
        if (AvatorScrollParent.GetComponent<RectTransform>().anchoredPosition.x < rightAv)
        {
            AvatorScrollParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(rightAv, AvatorScrollParent.GetComponent<RectTransform>().anchoredPosition.y);
        }
    }

    /// <summary>
    /// Shows the selection frame only on the selected avatar, tinted with the current trail colour;
    /// avatars 24, 25, 26 and 29 also tint their image. It needs avatorCanvas, so
    /// CreateAvatarImages must have run.
    /// </summary>
    private void UpdateAvatorItems()
    {
        for (int i = 0; i < Settings.AvatorsCount; i++)
        {
            avatorCanvas[i].transform.Find("SelectedBg").gameObject.SetActive(SelectedAvatorId == i);
            avatorCanvas[i].transform.Find("SelectedBg").GetComponent<Image>().color = Color.white;
            avatorCanvas[i].transform.Find("SkinObject").GetComponent<Image>().color = Color.white;
        }
        avatorCanvas[SelectedAvatorId].transform.Find("SelectedBg").GetComponent<Image>().color = Colors.ColorSetBase[CurrentTrailColorId];
        if (SelectedAvatorId == 24 || SelectedAvatorId == 25 || SelectedAvatorId == 26 || SelectedAvatorId == 29)
        {
            avatorCanvas[SelectedAvatorId].transform.Find("SkinObject").GetComponent<Image>().color = Colors.ColorSetBase[CurrentTrailColorId];
        }
    }

    /// <summary>
    /// Steps the trail colour through Colors.BaseSet, wrapping to 0 after the last one, and the
    /// avatar colour follows it. Nothing is saved until UISkinSelected.
    /// </summary>
    public void UIChangeColorId()
    {
        CurrentTrailColorId += 1;
        if (CurrentTrailColorId >= Colors.BaseSet.Length)
        {
            CurrentTrailColorId = 0;
        }
        CurrentAvatorColorId = CurrentTrailColorId;

        UpdateAvatorItems();
    }

    /// <summary>
    /// Loads the bot name list and the word list from the Resources text assets names and bad.
    /// Carriage returns are removed, the text is split on line feeds, and empty lines and repeats
    /// are dropped.
    /// </summary>
    public void LoadBotNames()
    {
        TextAsset bindData = (TextAsset)Resources.Load("names", typeof(TextAsset));
        string data = bindData.text;

        data = data.Replace("\r", string.Empty);
        // The text is turned into bytes with Encoding.Default, and those bytes are decoded as
        // UTF-8.
        data = Encoding.UTF8.GetString(Encoding.Default.GetBytes(data));
        Names = data.Split(new string[1] { "\n" }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();


        TextAsset bindBad = (TextAsset)Resources.Load("bad", typeof(TextAsset));
        string bad = bindBad.text;

        bad = bad.Replace("\r", string.Empty);
        bad = Encoding.UTF8.GetString(Encoding.Default.GetBytes(bad));
        BadWords = bad.Split(new string[1] { "\n" }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
    }

    /// <summary>
    /// Cleans a name for display: quotes and commas are removed and a few domain-style suffixes are
    /// cut. For the check, a key is built in lower case without spaces or dots, with some digits
    /// and $ swapped for look-alike letters. If either pattern set matches anywhere in the key, the
    /// name is rejected with an empty string; otherwise the cleaned name, not the key, is returned,
    /// so Ann, Lee.com becomes Ann Lee.
    /// </summary>
    private string GetGoodName(string name)
    {
        string GoodName = name.Replace("\"", string.Empty).Replace(",", string.Empty);

        GoodName = GoodName.Replace(".io", string.Empty);
        GoodName = GoodName.Replace(".com", string.Empty);
        GoodName = GoodName.Replace(".org", string.Empty);
        GoodName = GoodName.Replace(".net", string.Empty);
        GoodName = GoodName.Replace(".info", string.Empty);
        GoodName = GoodName.Replace(".ua", string.Empty);
        GoodName = GoodName.Replace(".ru", string.Empty);

        string TestName = GoodName.ToLower().Replace(" ", string.Empty)
            .Replace('0', 'O')
            .Replace('1', 'I')
            .Replace('3', 'З')
            .Replace(".", string.Empty)
            .Replace('5', 'S')
            .Replace('$', 'S');

        Regex rg = new Regex("fuck|sperm|hui|cock|dick|niger|nigger|pidar|pidor|blya|voodoo|cunt|cum|bitch|rapist|paper.io|paperio|vagina|rape|suka|penis|prostitute|pussy|masturba|hitler|nazi|minet|vagin|butt.hole|p0huj|pohuj|p0hui|pizda|sex");
        Regex rgRus = new Regex("хуй|бля|пизд|иба|еба|ёба|сука|суки|суку|ебу|охуе|вафл|пидор|пидар|гандон|блять|мудак|шалава|писька|жоп|фак|соси|соска|писос|член|пенис|проститу|сосет|сосёт|пися|мастурб|конч|дроч|гитлер|нацис|нациз|траха|трахн|минет|влагал|вагин|раком|хуесос|секс");
        GroupCollection groupsEng = rg.Match(TestName).Groups;
        GroupCollection groupsRus = rgRus.Match(TestName).Groups;
        // Groups[0] is the whole match, so its Success tells whether any pattern occurred.
        if ((groupsEng.Count > 0 && groupsEng[0].Success) || (groupsRus.Count > 0 && groupsRus[0].Success))
        {
            return string.Empty;
        }

        return GoodName;
    }

    /// <summary>
    /// Draws a random name and retries once if it is rejected. After two rejections it makes up
    /// "six io " followed by a number from 10000 to 99998. Names needs at least one entry, or the
    /// indexing fails.
    /// </summary>
    public string GetBotName()
    {
        string res = Names[UnityEngine.Random.Range(0, Names.Count)];
        string GoodName = GetGoodName(res);

        if (string.IsNullOrEmpty(GoodName))
        {
            res = Names[UnityEngine.Random.Range(0, Names.Count)];
            GoodName = GetGoodName(res);
            if (string.IsNullOrEmpty(GoodName))
            {
                GoodName = "six io " + UnityEngine.Random.Range(10000, 99999);
            }
        }

        return GoodName;
    }

    /// <summary>
    /// Spawns every dead bot at index 1 and up. Move also calls this about every 121 frames, which
    /// is how bots come back after dying; a bot that finds no room stays dead until a later call.
    /// </summary>
    private void CreateBots()
    {
        for (int i = 1; i < Settings.PlayersCount; i++)
        {
            Player player = Players[i];
            if (!player.IsAlive)
            {
                StartPlayer(player);
            }
        }
    }

    /// <summary>
    /// Plans a bot's next loop outside its base. The bot first heads to the nearest corner of its
    /// bounding box, then out through three middle points beyond that corner, then back to a random
    /// owned cell. The plan replaces Bot.Waypoints from index 0, and ChangePlace steers to each
    /// waypoint in turn and calls this again when StepsUsed reaches StepsBuilt.
    /// </summary>
    private void BuildWaypoints(Player player)
    {
        /* Build random waypoints to the given destination*/
        player.Bot.StepsBuilt = 0;
        player.Bot.StepsUsed = 0;
        // Unity's integer Range excludes the maximum, so maxPos is 6 to 9 cells and minPos 4 to 7
        // cells.
        int maxPos = 5 + UnityEngine.Random.Range(1, 5);
        int minPos = 3 + UnityEngine.Random.Range(1, 5);

        // Near the grid edge both are cut to 1 and 2, and Range(1, 2) always gives 1, so loops
        // there are one cell deep. For example, at x 5 with maxPos 8, 5 - 8 is below 3, so the
        // small loop is used.
        if (player.MapPosition.X + maxPos >= Settings.WorldSize - 3 || player.MapPosition.X - maxPos < 3
            || player.MapPosition.Y + maxPos >= Settings.WorldSize - 3 || player.MapPosition.Y - maxPos < 3)
        {
            minPos = 1;
            maxPos = 2;
        }

        Point start = player.MapPosition;
        Point end = start;

        /*Trying to get direction*/
        int MinDelta = System.Int32.MaxValue;
        int corner = 0;

        // Picks the nearest box corner by Manhattan distance. corner records which one: 0
        // bottom-left, 1 top-left, 2 top-right, 3 bottom-right.
        int delta = Math.Abs(start.X - player.BottomLeftEdge.X) + Math.Abs(start.Y - player.BottomLeftEdge.Y);
        if (delta < MinDelta)
        {
            MinDelta = delta;
            end = player.BottomLeftEdge;
            corner = 0;
        }
        delta = Math.Abs(start.X - player.BottomLeftEdge.X) + Math.Abs(start.Y - player.TopRightEdge.Y);
        if (delta < MinDelta)
        {
            MinDelta = delta;
            end = new Point(player.BottomLeftEdge.X, player.TopRightEdge.Y);
            corner = 1;
        }
        delta = Math.Abs(start.X - player.TopRightEdge.X) + Math.Abs(start.Y - player.TopRightEdge.Y);
        if (delta < MinDelta)
        {
            MinDelta = delta;
            end = player.TopRightEdge;
            corner = 2;
        }
        delta = Math.Abs(start.X - player.TopRightEdge.X) + Math.Abs(start.Y - player.BottomLeftEdge.Y);
        if (delta < MinDelta)
        {
            end = new Point(player.TopRightEdge.X, player.BottomLeftEdge.Y);
            corner = 3;
        }

        // A corner lying in a grid corner, within 3 cells of both edges, is swapped for the box
        // corner on the other side in y, so the loop does not begin pinned into the corner of the
        // world.
        if (end.X > Settings.WorldSize - 3)
        {
            if (end.Y > Settings.WorldSize - 3)
            {
                end = new Point(player.TopRightEdge.X, player.BottomLeftEdge.Y);
                corner = 3;
            }
            else if (end.Y < 3)
            {
                end = player.TopRightEdge;
                corner = 2;
            }
        }
        else if (end.X < 3)
        {
            if (end.Y > Settings.WorldSize - 3)
            {
                end = player.BottomLeftEdge;
                corner = 0;
            }
            else if (end.Y < 3)
            {
                end = new Point(player.BottomLeftEdge.X, player.TopRightEdge.Y);
                corner = 1;
            }
        }

        Point middle1 = default(Point), middle2 = default(Point), middle3 = default(Point);


        // randomP is the final waypoint, back inside the base.
        Point randomP = RandomPointInBase(player);

        // When the corner lies straight behind the bot on its row or column, the target moves one
        // row or column down, so reaching it needs a turn rather than an exact reversal of the
        // heading. The > 0 checks keep the target on the grid.
        if (player.Direction == Vector2.right && start.Y == end.Y && end.X < start.X && start.Y > 0)
        {
            end.Y--;
        }
        if (player.Direction == Vector2.left && start.Y == end.Y && end.X > start.X && start.Y > 0)
        {
            end.Y--;
        }

        if (player.Direction == Vector2.up && start.X == end.X && end.Y < start.Y && start.X > 0)
        {
            end.X--;
        }
        if (player.Direction == Vector2.down && start.X == end.X && end.Y > start.Y && start.X > 0)
        {
            end.X--;
        }
        
        // Each branch sends the loop away from the chosen corner, with jitter from Range(-2, 2),
        // which is -2 to 1. middle3's X is then capped at randomP.X (for corner 0 and 1) or floored
        // at it (for corner 2 and 3), so the last leg heads back towards the base.
        if (corner == 0)
        {
            middle1 = new Point(end.X - UnityEngine.Random.Range(minPos, maxPos),
                                end.Y + UnityEngine.Random.Range(-2, 2));

            middle2 = new Point(middle1.X + UnityEngine.Random.Range(-2, 2),
                                middle1.Y - UnityEngine.Random.Range(minPos, maxPos));

            middle3 = new Point(middle1.X + UnityEngine.Random.Range(minPos, maxPos),
                                middle2.Y + UnityEngine.Random.Range(-2, 2));
            
            if (middle3.X > randomP.X)
            {
                middle3.X = randomP.X;
            }
        }

        else if (corner == 1)
        {
            middle1 = new Point(end.X - UnityEngine.Random.Range(minPos, maxPos),
                                end.Y + UnityEngine.Random.Range(-2, 2));

            middle2 = new Point(middle1.X + UnityEngine.Random.Range(-2, 2),
                                middle1.Y + UnityEngine.Random.Range(minPos, maxPos));

            middle3 = new Point(middle1.X + UnityEngine.Random.Range(minPos, maxPos),
                                middle2.Y + UnityEngine.Random.Range(-2, 2));

            if (middle3.X > randomP.X)
            {
                middle3.X = randomP.X;
            }
        }

        else if (corner == 2)
        {
            middle1 = new Point(end.X + UnityEngine.Random.Range(minPos, maxPos),
                                end.Y + UnityEngine.Random.Range(-2, 2));

            middle2 = new Point(middle1.X + UnityEngine.Random.Range(-2, 2),
                                middle1.Y + UnityEngine.Random.Range(minPos, maxPos));

            middle3 = new Point(middle1.X - UnityEngine.Random.Range(minPos, maxPos),
                                middle2.Y + UnityEngine.Random.Range(-2, 2));

            if (middle3.X < randomP.X)
            {
                middle3.X = randomP.X;
            }

        }
        else if (corner == 3)
        {
            middle1 = new Point(end.X + UnityEngine.Random.Range(minPos, maxPos),
                                end.Y + UnityEngine.Random.Range(-2, 2));

            middle2 = new Point(middle1.X + UnityEngine.Random.Range(-2, 2),
                                middle1.Y - UnityEngine.Random.Range(minPos, maxPos));

            middle3 = new Point(middle1.X - UnityEngine.Random.Range(minPos, maxPos),
                                middle2.Y + UnityEngine.Random.Range(-2, 2));

            if (middle3.X < randomP.X)
            {
                middle3.X = randomP.X;
            }
        }

        // Middle points can fall off the grid and are clamped back onto it.
        middle1 = TrimStop(middle1);
        middle2 = TrimStop(middle2);
        middle3 = TrimStop(middle3);

        // Counts how many of the five planned points lie on the outermost row or column. If more
        // than one does, the loop is dropped and the bot heads straight to randomP.
        int badMaxWaypoints = 0;
        if (end.X == 0 || end.Y == 0 || end.X == Settings.WorldSize - 1 || end.Y == Settings.WorldSize - 1)
        {
            badMaxWaypoints++;
        }
        if (middle1.X == 0 || middle1.Y == 0 || middle1.X == Settings.WorldSize - 1 || middle1.Y == Settings.WorldSize - 1)
        {
            badMaxWaypoints++;
        }
        if (middle2.X == 0 || middle2.Y == 0 || middle2.X == Settings.WorldSize - 1 || middle2.Y == Settings.WorldSize - 1)
        {
            badMaxWaypoints++;
        }
        if (middle3.X == 0 || middle3.Y == 0 || middle3.X == Settings.WorldSize - 1 || middle3.Y == Settings.WorldSize - 1)
        {
            badMaxWaypoints++;
        }
        if (randomP.X == 0 || randomP.Y == 0 || randomP.X == Settings.WorldSize - 1 || randomP.Y == Settings.WorldSize - 1)
        {
            badMaxWaypoints++;
        }
        if (badMaxWaypoints > 1)
        {
            player.Bot.StepsBuilt = player.Bot.StepsUsed = 0;
            FindPath(player, player.MapPosition, randomP);
        }
        else
        {
            // Legs whose two ends are equal are skipped, so a plan holds at most five waypoints
            // and duplicates collapse.
            AddWaypointsFromPointToPoint(player, start, end);
            AddWaypointsFromPointToPoint(player, end, middle1);
            AddWaypointsFromPointToPoint(player, middle1, middle2);
            AddWaypointsFromPointToPoint(player, middle2, middle3);
            AddWaypointsFromPointToPoint(player, middle3, randomP);
        }
    }

    /// <summary>
    /// Clamps each coordinate into 0 to WorldSize - 1; on a 100-cell grid, (-3, 120) becomes (0,
    /// 99).
    /// </summary>
    public static Point TrimStop(Point p)
    {
        if (p.X < 0) p.X = 0;
        if (p.Y < 0) p.Y = 0;
        if (p.X >= Settings.WorldSize) p.X = Settings.WorldSize - 1;
        if (p.Y >= Settings.WorldSize) p.Y = Settings.WorldSize - 1;
        
        return p;
    }

    /// <summary>
    /// Appends only the leg's end as the next waypoint; start serves only to skip zero-length legs.
    /// The bot steers straight toward each waypoint.
    /// </summary>
    public static void AddWaypointsFromPointToPoint(Player player, Point start, Point end)
    {
        if (start.X == end.X && start.Y == end.Y)
        {
            return;
        }
        player.Bot.Waypoints[player.Bot.StepsBuilt++] = end;
    }

    /// <summary>
    /// A stealing bot with a tail heads for a random cell of its own base. With no tail the plan
    /// stays empty, and ChangePlace then drops the mode and builds a new loop.
    /// </summary>
    private void ReturnAfterStealing(Player player)
    {
        if (player.Steps == 0)
        {
            return;
        }
        Point target = RandomPointInBase(player);
        FindPath(player, player.MapPosition, target);
    }

    /// <summary>
    /// Picks a random cell of the local player's base. If that cell lies within StealRange on both
    /// axes, the bot's plan is replaced by that single target and the bot enters stealing mode.
    /// </summary>
    private void CheckStealFromLocal(Player player)
    {
        if (!LocalPlayer.IsAlive)
        {
            return;
        }

        Point target = RandomPointInBase(LocalPlayer);

        float deltaX = Math.Abs(player.MapPosition.X - target.X);
        float deltaY = Math.Abs(player.MapPosition.Y - target.Y);

        // The range test is per axis, so the reach is a square: with StealRange 7, a target 7
        // cells away in both x and y qualifies.
        if (deltaX <= player.Bot.StealRange && deltaY <= player.Bot.StealRange)
        {
            player.Bot.StepsBuilt = 0;
            player.Bot.StepsUsed = 0;
            Point start = player.MapPosition;
            // Same anti-reversal shift as in BuildWaypoints.
            if (player.Direction == Vector2.right && start.Y == target.Y && target.X < start.X && start.Y > 0)
            {
                target.Y--;
            }
            if (player.Direction == Vector2.left && start.Y == target.Y && target.X > start.X && start.Y > 0)
            {
                target.Y--;
            }

            if (player.Direction == Vector2.up && start.X == target.X && target.Y < start.Y && start.X > 0)
            {
                target.X--;
            }
            if (player.Direction == Vector2.down && start.X == target.X && target.Y > start.Y && start.X > 0)
            {
                target.X--;
            }

            AddWaypointsFromPointToPoint(player, start, target);
            player.Bot.IsStealing = true;
        }
    }

    /// <summary>
    /// Sends a bot home when another live player comes too close to its tail. Bots with fewer than
    /// two tail steps never run. The target is the nearest own cell, and toBase is the bot's offset
    /// from it.
    /// </summary>
    private void CheckRunAway(Player player)
    {
        if (player.Steps == 0)
        {
            return;
        }

        if (player.Steps == 1)
        {
            return;
        }

        Point target = ClosestPointInBase(player);

        Vector2 startPoint = new Vector2(player.MapPosition.X, player.MapPosition.Y);
        Vector2 toBase = startPoint - new Vector2(target.X, target.Y);

        //Check foreign tails
        for (int j = 0; j < Settings.PlayersCount; j++)
        {
            Player foreignPlayer = Players[j];
            if (player != foreignPlayer && foreignPlayer.IsAlive)
            {
                // Bots that are themselves running away are not treated as threats, but the local
                // player always is.
                if (foreignPlayer.IsLocal || !foreignPlayer.Bot.IsRunningAway)
                {
                    bool addWaypoints = false;
                    Vector2 end = new Vector2(foreignPlayer.MapPosition.X, foreignPlayer.MapPosition.Y);

                    for (int l = 0; l < player.Steps; l++)
                    {
                        int tail_X = player.TailX[l];
                        int tail_Y = player.TailY[l];

                        // Only the tail cells recorded in TailX and TailY are checked, and only
                        // while they are still set in Tail.
                        if (player.Tail[tail_X, tail_Y] > 0)
                        {
                            Vector2 tailPos = new Vector2(tail_X, tail_Y);
                            // Comparing squared distances against four times toBase squared means
                            // a threat within twice the distance to base. With home 3 cells away,
                            // any threat within 6 cells of a tail cell triggers the escape.
                            if ((end - tailPos).sqrMagnitude <= toBase.sqrMagnitude * 4)
                            {
                                addWaypoints = true;
                                break;
                            }
                        }
                    }
                    if (addWaypoints)
                    {
                        // The current plan is discarded and replaced by one waypoint at the
                        // nearest base cell.
                        player.Bot.StepsBuilt = player.Bot.StepsUsed = 0;
                        Point start = player.MapPosition;
                        FindPath(player, start, target);
                        player.Bot.IsRunningAway = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends an attacking bot after the local player's tail. Among the local player's tail cells
    /// within StealRange on both axes, it takes the one with the smallest x plus y distance and
    /// aims straight at it. It does nothing while the local player is dead or has no tail.
    /// </summary>
    private void CheckAttack(Player player)
    {
        if (LocalPlayer.Steps == 0)
        {
            return;
        }
        if (!LocalPlayer.IsAlive)
        {
            return;
        }
        // (0, 0) doubles as no target found, so a tail cell at cell (0, 0) is never chosen.
        Point placeToAttack = new Point(0, 0);
        float minDelta = int.MaxValue;

        for (int i = LocalPlayer.BottomLeftEdge.X; i <= LocalPlayer.TopRightEdge.X; i++)
        {
            for (int j = LocalPlayer.BottomLeftEdge.Y; j <= LocalPlayer.TopRightEdge.Y; j++)
            {
                if (LocalPlayer.Tail[i, j] > 0)
                {
                    float deltaX = Math.Abs(player.MapPosition.X - i);
                    float deltaY = Math.Abs(player.MapPosition.Y - j);

                    if (deltaX <= player.Bot.StealRange && deltaY <= player.Bot.StealRange && deltaX + deltaY < minDelta)
                    {
                        minDelta = deltaX + deltaY;
                        placeToAttack.X = i;
                        placeToAttack.Y = j;
                    }
                }
            }
        }

        if (placeToAttack.X != 0 || placeToAttack.Y != 0)
        {
            player.Bot.StepsBuilt = 0;
            player.Bot.StepsUsed = 0;
            Point start = player.MapPosition;
            if (player.Direction == Vector2.right && start.Y == placeToAttack.Y && placeToAttack.X < start.X && start.Y > 0)
            {
                placeToAttack.Y--;
            }
            if (player.Direction == Vector2.left && start.Y == placeToAttack.Y && placeToAttack.X > start.X && start.Y > 0)
            {
                placeToAttack.Y--;
            }

            if (player.Direction == Vector2.up && start.X == placeToAttack.X && placeToAttack.Y < start.Y && start.X > 0)
            {
                placeToAttack.X--;
            }
            if (player.Direction == Vector2.down && start.X == placeToAttack.X && placeToAttack.Y > start.Y && start.X > 0)
            {
                placeToAttack.X--;
            }

            AddWaypointsFromPointToPoint(player, start, placeToAttack);

            player.Bot.IsAttacking = true;
        }
    }

    /// <summary>
    /// After an attack, a bot with a tail heads for a random cell of its base; without a tail the
    /// plan stays empty and ChangePlace builds a new loop.
    /// </summary>
    private void ReturnAfterAttack(Player player)
    {
        if (player.Steps == 0)
        {
            return;
        }

        Point target = RandomPointInBase(player);

        FindPath(player, player.MapPosition, target);
    }

    /// <summary>
    /// Button input: a turn that exactly reverses the current heading is refused. The new heading
    /// goes to NextDirection, and Move turns toward it gradually.
    /// </summary>
    public void UIMoveUp()
    {
        if (LocalPlayer.Direction == Vector2.down)
        {
            return;
        }
        LocalPlayer.NextDirection = Vector2.up;
    }

    public void UIMoveDown()
    {
        if (LocalPlayer.Direction == Vector2.up)
        {
            return;
        }
        LocalPlayer.NextDirection = Vector2.down;
    }

    public void UIMoveLeft()
    {
        if (LocalPlayer.Direction == Vector2.right)
        {
            return;
        }
        LocalPlayer.NextDirection = Vector2.left;

    }

    public void UIMoveRight()
    {
        if (LocalPlayer.Direction == Vector2.left)
        {
            return;
        }
        LocalPlayer.NextDirection = Vector2.right;
    }

    public void UIStartTournament()
    {
        FromTitleToGameUI();
        StartTournament();
    }

    /// <summary>
    /// Opens the control picker. The OK button stays hidden until a scheme has been chosen
    /// (ControlType -1), and the current scheme is highlighted by calling its selector.
    /// </summary>
    public void UIShowControlSelection()
    {
        ControlSelectionScreen.SetActive(true);
        if (ControlType == -1)
        {
            ControlSettingsOKBtn.SetActive(false);
        }
        else
        {
            ControlSettingsOKBtn.SetActive(true);
        }

        SwipeSelectedShow.SetActive(false);
        LeftJoystick2SelectedShow.SetActive(false);
        RightJoystick2SelectedShow.SetActive(false);

        switch (ControlType)
        {
            case GameConfig.SwipeControl:
                UISwipeSelected();
                break;
            case (1):
                UILeftJoystickSelected();
                break;
            case (2):
                UIRightJoystickSelected();
                break;
            case GameConfig.JoyStickLeftControl:
                UILeftJoystick2Selected();
                break;
            case GameConfig.JoyStickRightControl:
                UIRightJoystick2Selected();
                break;
            case _TapControl:
                UIPointSelected();
                break;
        }
        TitleUI.SetActive(false);
    }

    /// <summary>
    /// Arrow joystick schemes 1 and 2 have no highlight marker of their own, so all three markers
    /// are hidden.
    /// </summary>
    public void UILeftJoystickSelected()
    {
        ControlType = 1;
        SwipeSelectedShow.SetActive(false);
        LeftJoystick2SelectedShow.SetActive(false);
        RightJoystick2SelectedShow.SetActive(false);
        ControlSettingsOKBtn.SetActive(true);
    }

    public void UIRightJoystickSelected()
    {
        ControlType = 2;
        SwipeSelectedShow.SetActive(false);
        LeftJoystick2SelectedShow.SetActive(false);
        RightJoystick2SelectedShow.SetActive(false);
        ControlSettingsOKBtn.SetActive(true);
    }

    public void UISwipeSelected()
    {
        ControlType = GameConfig.SwipeControl;
        SwipeSelectedShow.SetActive(true);
        LeftJoystick2SelectedShow.SetActive(false);
        RightJoystick2SelectedShow.SetActive(false);
        ControlSettingsOKBtn.SetActive(true);
    }

    public void UILeftJoystick2Selected()
    {
        ControlType = GameConfig.JoyStickLeftControl;

        SwipeSelectedShow.SetActive(false);
        LeftJoystick2SelectedShow.SetActive(true);
        RightJoystick2SelectedShow.SetActive(false);
        ControlSettingsOKBtn.SetActive(true);
    }

    public void UIRightJoystick2Selected()
    {
        ControlType = GameConfig.JoyStickRightControl;

        SwipeSelectedShow.SetActive(false);
        LeftJoystick2SelectedShow.SetActive(false);
        RightJoystick2SelectedShow.SetActive(true);
        ControlSettingsOKBtn.SetActive(true);
    }

    public void UIPointSelected()
    {
        ControlType = _TapControl;

        SwipeSelectedShow.SetActive(false);
        LeftJoystick2SelectedShow.SetActive(false);
        RightJoystick2SelectedShow.SetActive(false);
        ControlSettingsOKBtn.SetActive(true);
    }

    /// <summary>
    /// Closes the picker once a scheme is chosen. It logs control_init when opened during a match
    /// and control_change otherwise, saves the choice, then returns to the title or applies the
    /// joystick layout to the running match.
    /// </summary>
    public void UIHideControlSelection()
    {
        if (ControlType == -1)
        {
            return;
        }

        string s = "control_change";
        if (GameUI.activeSelf)
        {
            s = "control_init";
        }
        Analytics.CustomEvent(s, new Dictionary<string, object> { { "type", ControlType } });

        SaveUseJoystick(ControlType);

        ControlSelectionScreen.SetActive(false);
        if (!GameUI.activeSelf)
        {
            TitleUI.SetActive(true);
        }
        else
        {
            SetControls();
        }
    }

    public void UIStartBigger()
    {
        ShowRewardBasedVideo();
    }

    public void UIShowLeaderboard()
    {
        ShowLeaderboard();
    }

    /// <summary>
    /// Best score of the current mode.
    /// </summary>
    float BestScore()
    {
        if (GameMode == 0) return BestScoreClassic;
        return BestScoreExtreme;
    }

    /// <summary>
    /// Answering yes is stored the same way as never (RateHidden 2), so the prompt counts as
    /// answered; then the store page opens.
    /// </summary>
    public void UIRateButton()
    {
        SaveRateNever();
        PostIndicator(Events.RateYes, GamesPlayed.ToString(), ActivelySumTime.ToString(), CurrentScore.ToString(), BestScore().ToString(), StringEmpty);

        Analytics.CustomEvent("rate-yes", new Dictionary<string, object> {
            { "games", GamesPlayed }, { "time", ActivelySumTime }, { "score", CurrentScore }, { "bestscore", BestScore() } });

        RatePopup.SetActive(false);
        Application.OpenURL("market://details?id=YOUR_APP_ID");
    }

    public void UIRateLater()
    {
        SaveRateLater();
        PostIndicator(Events.RateLater, GamesPlayed.ToString(), ActivelySumTime.ToString(), CurrentScore.ToString(), BestScore().ToString(), StringEmpty);

        Analytics.CustomEvent("rate-later", new Dictionary<string, object> {
            { "games", GamesPlayed }, { "time", ActivelySumTime }, { "score", CurrentScore }, { "bestscore", BestScore() } });

        RatePopup.SetActive(false);
    }

    public void UIRateNever()
    {
        SaveRateNever();
        PostIndicator(Events.RateNever, GamesPlayed.ToString(), ActivelySumTime.ToString(), CurrentScore.ToString(), BestScore().ToString(), StringEmpty);

        Analytics.CustomEvent("rate-never", new Dictionary<string, object> {
            { "games", GamesPlayed }, { "time", ActivelySumTime }, { "score", CurrentScore }, { "bestscore", BestScore() } });

        RatePopup.SetActive(false);
    }

    /// <summary>
    /// Closing help during a match with no control scheme chosen yet opens the control picker.
    /// </summary>
    public void UICloseHelp()
    {
        HelpScreen.SetActive(false);
        if (!GameUI.activeSelf)
        {
            TitleUI.SetActive(true);
        }
        else
        {
            if (ControlType == -1)
            {
                UIShowControlSelection();
            }
        }
    }

    /// <summary>
    /// Re-applies the stored mode after LoadPreferences.
    /// </summary>
    public void SetMode()
    {
        if (GameMode == 0)
        {
            UISetClassicMode();
        }
        else
        {
            UISetExtremeMode();
        }
    }

    public void UISetClassicMode()
    {
        GameMode = 0;
    }

    public void UISetExtremeMode()
    {
    }

    /// <summary>
    /// The avatar list is built on first open and reused afterwards.
    /// </summary>
    public void UIOpenSkins()
    {
        if (avatorCanvas == null)
        {
            CreateAvatarImages();
        }
        UpdateAvatorItems();
        SkinsUI.SetActive(true);
    }

    public void UIOpenStore()
    {
        Analytics.CustomEvent("open_store_direct", new Dictionary<string, object> { { "coins", Coins } });
        StoreUI.SetActive(true);
    }

    /// <summary>
    /// Handles a tap on an avatar. An unlocked one is selected at once. A locked one opens the buy
    /// dialog with its image (scaled up for the last avatar, as in the list) and its price, and is
    /// remembered for UIDoUnlockAvator.
    /// </summary>
    public void UIUnlockAvator(Text avatorIdText)
    {
        int avatorId = int.Parse(avatorIdText.text);
        if (UnlockedAvators[avatorId] == 1)
        {
            SelectedAvatorId = avatorId;
            UpdateAvatorItems();
            return;
        }
        int cost = Settings.AvatorCost[avatorId];

        SingleItemBuy.SetActive(true);
        SingleItemBuyOrigami.GetComponent<Image>().sprite = avatorCanvas[avatorId].transform.Find("SkinObject").gameObject.GetComponent<UnityEngine.UI.Image>().sprite;
        if (avatorId == Settings.AvatorsCount - 1)
        {
            SingleItemBuyOrigami.transform.localScale = new Vector2(1.309f, 1.1f);
        }
        else
        {
            SingleItemBuyOrigami.transform.localScale = Vector2.one;
        }

        AvatarPurchasedAnim.SetActive(false);
        AvatarPurchasedAnim.GetComponent<Image>().sprite = avatorCanvas[avatorId].transform.Find("SkinObject").gameObject.GetComponent<UnityEngine.UI.Image>().sprite;
        if (avatorId == Settings.AvatorsCount - 1)
        {
            AvatarPurchasedAnim.transform.localScale = new Vector2(1.309f, 1.1f);
        }
        else
        {
            AvatarPurchasedAnim.transform.localScale = Vector2.one;
        }
        
        SingleItemBuyCost.text = cost.ToString();
        SingleItemBuyCostShad.text = cost.ToString();

        lastUnlockingAvatorId = avatorId;
    }

    /// <summary>
    /// Confirms the pending purchase. With enough coins it spends them, unlocks and selects the
    /// avatar and hides the cell's child at index 2; otherwise it shows the no-coins popup. Both
    /// paths clear the pending id and close the dialog, so a repeated tap does nothing.
    /// </summary>
    public void UIDoUnlockAvator()
    {
        if (lastUnlockingAvatorId == -1)
        {
            return;
        }
        int cost = Settings.AvatorCost[lastUnlockingAvatorId];
        if (Coins >= cost)
        {
            SpendCoins(cost);
            UnlockedAvators[lastUnlockingAvatorId] = 1;

            SelectedAvatorId = lastUnlockingAvatorId;
            avatorCanvas[lastUnlockingAvatorId].transform.GetChild(2).gameObject.SetActive(false);

            SaveAvatorsUnlocks();
            UpdateAvatorItems();
            AvatarPurchasedAnim.SetActive(true);
            Analytics.CustomEvent("skin_unlocked", new Dictionary<string, object> { { "skin", SelectedAvatorId } });
        }
        else
        {
            NoCoinsPopup.SetActive(true);
            Analytics.CustomEvent("no_coins_for_skin", new Dictionary<string, object> { { "skin", lastUnlockingAvatorId }, { "coins", Coins } });
        }
        lastUnlockingAvatorId = -1;
        SingleItemBuy.SetActive(false);
    }

    /// <summary>
    /// Flying coins play only when some coins were earned, that is, when the label is not "0". If
    /// the round also matched or beat the best score and the rate popup is not open, an ad check
    /// follows 0.45 seconds later. Invoke finds AdsOnBestScore by its name string.
    /// </summary>
    public void UICloseGameOverScreen()
    {
        CoinsEarnedPanel.SetActive(false);
        if (!CoinsJustEarnedFlyingText.text.Equals("0"))
        {
            FlyingCoins.SetActive(true);
            if (!RatePopup.activeSelf && MaxLevelScore >= BestScore())
            {
                Invoke("AdsOnBestScore", 0.45f);
            }
        }
    }

    public void UIShowDemo()
    {
        Demo1.SetActive(true);
        Demo2.SetActive(false);
        HelpScreen.SetActive(true);
    }

    /// <summary>
    /// Help has two pages: the first tap moves from Demo1 to Demo2, and the next one closes help.
    /// </summary>
    public void UIChangeDemo()
    {
        if (Demo1.activeSelf)
        {
            Demo1.SetActive(false);
            Demo2.SetActive(true);
        }
        else if (Demo2.activeSelf)
        {
            Demo2.SetActive(false);
            UICloseHelp();
        }
    }

    public void UIOpenStore2()
    {
        Analytics.CustomEvent("open_store_proposed", new Dictionary<string, object> { { "coins", Coins }, { "from", "skins" } });
        StoreUI.SetActive(true);
    }

    private void AdsOnBestScore()
    {
        AdsOnGameOver();
    }
    #endregion


    #region MapProcessing

    /// <summary>
    /// Debug outline of the local player's bounding box, drawn on the Overlay sorting layer.
    /// </summary>
    private void InitLine()
    {
        DebugLine = GameObject.Find("DebugLine");
        LineRenderer lr = DebugLine.AddComponent<LineRenderer>();
        lr.sortingLayerName = "Overlay";
        lr.SetVertexCount(5);
        lr.SetWidth(0.3f, 0.3f);
        lr.useWorldSpace = true;
        lr.material = HexMaterial;
    }

    private void RenderBox(Player player)
    {
        LineRenderer lr = DebugLine.GetComponent<LineRenderer>();

        // Five points trace the box corners and return to the first one, closing the outline.
        lr.SetPosition(0, ApplyOffset(player.BottomLeftEdge)); //Bottom left
        lr.SetPosition(1, ApplyOffset(player.BottomLeftEdge.X, player.TopRightEdge.Y));  //Top left
        lr.SetPosition(2, ApplyOffset(player.TopRightEdge));  //Top right
        lr.SetPosition(3, ApplyOffset(player.TopRightEdge.X, player.BottomLeftEdge.Y));  //Bottom right
        lr.SetPosition(4, ApplyOffset(player.BottomLeftEdge));  //Bottom left
    }

    private void DebugRender()
    {
        RenderBox(LocalPlayer);
    }

    /// <summary>
    /// Clears the whole tail grid, not just the bounding box, then lets Player.Reset clear the rest
    /// of the player's state.
    /// </summary>
    private void ResetPlayer(Player player)
    {
        //Clear tail
        for (int i = 0; i < Settings.WorldSize; i++)
        {
            for (int j = 0; j < Settings.WorldSize; j++)
            {
                if (player.Tail[i, j] > 0)
                {
                    player.Tail[i, j] = 0;
                }
            }
        }

        player.Reset();
    }

    private void RestoreTimeScale()
    {
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Kills a live player unless NoDie, or LocalNoDie for the local player, is set. Its cells are
    /// released with fades on screen, a short tail gets a staggered fade, its tail and state are
    /// cleared, and it drops to the end of the ranking. A local death also records statistics and
    /// then either starts the timed-mode respawn countdown or returns to the title. A second call
    /// for the same player returns at once.
    /// </summary>
    private void Die(Player player, bool skipDieAnimation = false)
    {
        if (!player.IsAlive)
        {
            return;
        }

        if (Settings.NoDie) return;
        if (player.IsLocal && Settings.LocalNoDie) return;

        //Clear base
        for (int i = 0; i < Settings.WorldSize; i++)
        {
            for (int j = 0; j < Settings.WorldSize; j++)
            {
                Place place = Map[i, j];
                if (place.Owner == player)
                {
                    // Fades for the released base are set only while the local player is alive and
                    // skipDieAnimation is false; GetPosition passes true when it clears room for a
                    // spawn.
                    if (LocalPlayer.IsAlive && !skipDieAnimation)
                    {
                        if (i >= _x1 && i <= _x2 && j >= _y1 && j <= _y2)
                        {
                            // The extra 0.1 to 0.9 on each fade size makes released cells
                            // disappear at different moments.
                            place.ZombieRenderedAmount = 1.0f + UnityEngine.Random.Range(0.1f, 0.9f);
                            place.ZombieType = 1;
                            place.ZombieSkinId = player.TrailColorId;
                        }
                        else
                        {
                            place.ZombieRenderedAmount = 0;
                        }
                    }
                    place.Owner = null;
                    place.IsBottom = false;
                    place.IsTop = false;
                    place.RenderedAmount = 1.0f;
                }
            }
        }


        // Only tails shorter than TailSizeMaxAnimated are animated, since TailX and TailY record
        // only that many steps.
        if (player.Steps < Settings.TailSizeMaxAnimated)
        {
            for (int i = 0; i < player.Steps; i++)
            {
                int tailX = player.TailX[i];
                int tailY = player.TailY[i];
                if (player.Tail[tailX, tailY] > 0)
                {
                    Place place = Map[tailX, tailY];

                    // Fade amounts grow along the tail: with 20 steps, cell 0 gets 0, cell 10 gets
                    // 5 and cell 19 gets 9.5. Render draws type 2 only while the amount is at
                    // least 1, so the oldest cells vanish first, and cells whose index is below
                    // Steps / 10 never show.
                    float prc = (float)i / player.Steps;

                    if (tailX >= _x1 && tailX <= _x2 && tailY >= _y1 && tailY <= _y2)
                    {
                        place.ZombieRenderedAmount = prc * 10;
                        place.ZombieType = 2;
                        place.ZombieSkinId = player.TrailColorId;
                    }
                    else
                    {
                        place.ZombieRenderedAmount = 0;
                    }
                }
                else
                {
                    Debug.Log("Oops!");
                }
            }
        }

        //Clear trail
        player.IsAlive = false;
        // IsAlive is already false at this point, which stops the guard at the top from running a
        // second time; ResetPlayer then clears the tail and the player's state.
        player.NameText.SetActive(false);
        ResetPlayer(player);

        LoseRank(player);

        // The particle burst is skipped while dieSoon is set. A burst still playing is cleared
        // before reuse, and a new one plays only when the dead player is within the visible half
        // sizes of the local player.
        if (!dieSoon)
        {
            ParticleSystem die = DieAnimation.GetComponent<ParticleSystem>();
            if (die != null && die.isPlaying)
            {
                die.SetParticles(null, 0);
                DieAnimation.SetActive(false);
            }

            if (die != null
                && (Mathf.Abs(player.WorldPosition.x - LocalPlayer.WorldPosition.x) <= visSizeH &&
                    Mathf.Abs(player.WorldPosition.y - LocalPlayer.WorldPosition.y) <= visSizeV))
            {
                // The burst position uses the same column squeeze as Render, with z -8 to sit in
                // front.
                Vector2 playerPos =
                    new Vector3(player.WorldPosition.x - deltaX * (player.WorldPosition.x + Settings.WorldSizeHalf),
                                player.WorldPosition.y, -8.0f);

                DieAnimation.transform.position = playerPos;
                DieAnimation.SetActive(true);
                die.startColor = Colors.PlayerSet[player.FaceColorId];
                die.Play();
            }
        }
        if (player.IsLocal)
        {
            // The death message names the killer that the collision code stored in
            // LastKilledByText, or reports a self kill.
            if (KilledHimself == 1)
            {
                LastKilledByText.text = string.Empty;
                KilledByMessage.text = "Killed himself!";
                LastKilledByLabel.SetActive(false);
            }
            else
            {
                KilledByMessage.text = "Killed By " + LastKilledByText.text + ". Destroy him and get 50 coins!";
            }
            // Round time in whole seconds since LevelStartTime is added to ActivelySumTime and
            // saved with the other stats.
            float elapsed = Mathf.Round(Time.time - LevelStartTime);
            ActivelySumTime += elapsed;
            PostIndicator(Events.Died, elapsed.ToString(), CurrentScore.ToString(), KilledCount.ToString(), KilledHimself.ToString(), ControlType.ToString());

            Analytics.CustomEvent("died", new Dictionary<string, object>
            {
                {"duration", elapsed }, { "score", CurrentScore }, {"bestscore",BestScore()}, { "killed", KilledCount }, { "killedhimself", KilledHimself }, {"controltype",ControlType}
            });

            SaveGameStat();

            LocalNameObject.gameObject.SetActive(false);

            if (_dialogQuitVisible)
            {
                _dialogQuitVisible = false;
            }

            // The camera zooms out to the idle size after a local death.
            ParkCamera();
            DieEffect.transform.position = player.EffectPos;
            DieEffect.Play(true);

            // In timed mode the respawn countdown starts; otherwise the title screen comes once
            // the death effect's duration has passed.
            if (_inLimitTimeGame)
            {
                _respawnCoroutine = StartCoroutine(RestartLocalProcess());
            }
            else
            {
                AppMgr.Instance.DelayAction(DieEffect.main.duration, () =>
                {
                    FromGameToTitleUI();
                });
            }
        }
    }

    // Coroutine for respawning local player
    Coroutine _respawnCoroutine = null;

    /// <summary>
    /// Respawn countdown for timed mode. It queues LocalPlayerDead with the score, kill count and
    /// game type, announces the seconds left once a second down to 0, then respawns. With
    /// AutoRespawnTime 3, the announced values are 3, 2, 1 and 0 over three seconds.
    /// </summary>
    IEnumerator RestartLocalProcess()
    {
        var leftTime = GameConfig.AutoRespawnTime;
        AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.LocalPlayerDead,
            CurrentScore, KilledCount, _curGameType));

        // Notify time starts
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<int>(EventEnums.LocalPlayerAutoSpawnTime, leftTime));
        while (leftTime > 0)
        {
            yield return new WaitForSeconds(1);
            leftTime -= 1;
            // Notify time changes
            AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<int>(EventEnums.LocalPlayerAutoSpawnTime, leftTime));
        }
        RespwanLocalPlayer();
    }

    /// <summary>
    /// Respawn local player
    /// </summary>
    void RespwanLocalPlayer()
    {
        // OnImmediateSpawn can also call this before the countdown ends, so a running countdown is
        // stopped to prevent a second respawn.
        if (_respawnCoroutine != null)
        {
            StopCoroutine(_respawnCoroutine);
            _respawnCoroutine = null;
        }
        
        // Round counters restart, but the map and bots stay as they are; StartPlayer places the
        // local player again.
        KilledCount = 0;
        KillsText.text = KilledCount.ToString();
        KilledHimself = 0;
        CurrentScore = 0;
        MaxLevelScore = 0;
        StartPlayer(LocalPlayer);
        StartCamera();
    }

    /// <summary>
    /// Copies ownership of the box into TestMap: true for the player's own cells, false for
    /// everything else in the box. Cells outside the box are not touched, because TestArea treats
    /// leaving the box as escaping.
    /// </summary>
    private void PrepareTestMap(Player player)
    {
        for (int i = player.BottomLeftEdge.X; i <= player.TopRightEdge.X; i++)
        {
            for (int j = player.BottomLeftEdge.Y; j <= player.TopRightEdge.Y; j++)
            {
                if (Map[i, j].Owner == player)
                {
                    TestMap[i, j] = true;
                }
                else
                {
                    TestMap[i, j] = false;
                }
            }
        }
    }

    /// <summary>
    /// Turns every tail cell in the box into owned ground, shown at full size at once. A cell taken
    /// from another player flags that player for a rebuild, unless that player's head stands on it.
    /// </summary>
    private void TailToMap(Player player)
    {
        for (int i = player.BottomLeftEdge.X; i <= player.TopRightEdge.X; i++)
        {
            for (int j = player.BottomLeftEdge.Y; j <= player.TopRightEdge.Y; j++)
            {
                if (player.Tail[i, j] > 0)
                {
                    Place place = Map[i, j];
                    if (place.Owner != null && place.Owner != player)
                    {
                        if (place.Owner.MapPosition.X != i || place.Owner.MapPosition.Y != j)
                        {
                            place.Owner.InvalidateBounds();
                        }
                    }
                    player.BlocksCaptured++;
                    place.Owner = player;
                    place.RenderedAmount = 1.0f;
                    place.RenderSpeed = 1.0f;
                }
            }
        }
    }

    /// <summary>
    /// Closes a loop: the tail becomes base, then every region of cells in the box that the player
    /// does not own is flood-tested. TestArea returns true when a region reaches the box or grid
    /// edge, and regions for which it returns false are enclosed and claimed by FillArea. For
    /// example, a ring of owned cells around one empty cell leaves that cell enclosed, so it is
    /// claimed.
    /// </summary>
    public void FillBase(Player player)
    {
        TailToMap(player);
        PrepareTestMap(player);
        for (int i = player.BottomLeftEdge.X; i <= player.TopRightEdge.X; i++)
        {
            for (int j = player.BottomLeftEdge.Y; j <= player.TopRightEdge.Y; j++)
            {
                int xmin, xmax, ymin, ymax;
                if (!TestMap[i, j] && !TestArea(player, i, j, out xmin, out xmax, out ymin, out ymax))
                {
                    FillArea(player, i, j, xmin, xmax, ymin, ymax);
                }
            }
        }
    }

    /// <summary>
    /// Depth-first flood over cells not yet set in TestMap, starting at the given cell and marking
    /// each cell visited. It returns true when the fill touches a cell outside the grid or outside
    /// the player's box, and reports the smallest and largest x and y it visited. The fill
    /// continues after touching an edge, so the whole region ends up marked.
    /// </summary>
    public bool TestArea(Player player, int initialX, int initialY, out int xmin, out int xmax, out int ymin, out int ymax)
    {
        points.Clear();
        points.Push(new Point(initialX, initialY));
        bool bounded = false;
        xmin = int.MaxValue;
        xmax = 0;
        ymin = int.MaxValue;
        ymax = 0;

        while (points.Size() > 0)
        {
            Point point = points.Pop();
            int i = point.X;
            int j = point.Y;
            if (i < 0 || j < 0 || i >= Settings.WorldSize || j >= Settings.WorldSize)
            {
                bounded = true;
            }
            else if (i < player.BottomLeftEdge.X || j < player.BottomLeftEdge.Y
                || i > player.TopRightEdge.X || j > player.TopRightEdge.Y)
            {
                bounded = true;
            }
            else if (!TestMap[i, j])
            {
                // Each new cell is marked and its four neighbours pushed, and the range of visited
                // cells grows to include it.
                TestMap[i, j] = true;
                points.Push(new Point(i + 1, j));
                points.Push(new Point(i - 1, j));
                points.Push(new Point(i, j + 1));
                points.Push(new Point(i, j - 1));

                if (i < xmin) xmin = i;
                if (i > xmax) xmax = i;

                if (j < ymin) ymin = j;
                if (j > ymax) ymax = j;
            }
        }
        return bounded;
    }

    /// <summary>
    /// Claims an enclosed region by flood fill from the start cell over every cell the player does
    /// not own; the player's own cells bound the fill. Another player's head found inside dies, and
    /// another player whose cells are taken is flagged for a rebuild. xmin to ymax come from
    /// TestArea and drive the appear animation.
    /// </summary>
    public void FillArea(Player player, int initialX, int initialY, int xmin, int xmax, int ymin, int ymax)
    {
        points.Clear();
        points.Push(new Point(initialX, initialY));
        int width = xmax - xmin + 1;
        int height = ymax - ymin + 1;
        while (points.Size() > 0)
        {
            Point point = points.Pop();
            int i = point.X;
            int j = point.Y;
            try
            {
                Place place = Map[i, j];
                if (place == null || place.Owner != player)
                {
                    if (place.Owner != null)
                    {
                        // A head inside the captured area dies, and counts as a kill when the
                        // local player closed the loop.
                        if (place.Owner.MapPosition.X == i && place.Owner.MapPosition.Y == j)
                        {
                            if (player.IsLocal)
                            {
                                IncKills();
                            }
                            Die(place.Owner);
                        }
                        else
                        {
                            place.Owner.InvalidateBounds();
                        }
                    }
                    player.BlocksCaptured++;
                    place.Owner = player;
                    place.RenderedAmount = 0.1f;
                    // For the local player, cells appear in a sweep along the heading. dist is the
                    // cell's position across the region measured along the heading, and speed runs
                    // from 3 at the trailing side to 1.5 at the leading side. Moving right through
                    // a region 10 wide, a cell at xmin + 5 has dist 0.5 and speed 2.25.
                    if (player.IsLocal)
                    {
                        float dist = 0.0f;
                        if (player.Direction == Vector2.left)
                        {
                            dist = (float)(xmax - i) / width;
                        }
                        else if (player.Direction == Vector2.right)
                        {
                            dist = (float)(i - xmin) / width;
                        }
                        else if (player.Direction == Vector2.up)
                        {
                            dist = (float)(j - ymin) / height;
                        }
                        else if (player.Direction == Vector2.down)
                        {
                            dist = (float)(ymax - j) / height;
                        }
                        place.RenderSpeed = (1.0f - dist * 0.5f) * 3;
                    }
                    else if (i >= _x1 && i <= _x2 && j >= _y1 && j <= _y2)
                    {
                        // A bot's captured cells inside the visible window appear at a randomised
                        // speed; off screen they appear fully at once.
                        place.RenderSpeed = Settings.VisibleFirst * (3 + UnityEngine.Random.Range(1.0f, 3.0f));
                    }
                    else
                    {
                        place.RenderedAmount = 1.0f;
                        place.RenderSpeed = 1.0f;
                    }

                    // Each claimed cell widens the player's box before its neighbours are pushed.
                    player.UpdateEdges(i, j);
                    points.Push(new Point(i + 1, j));
                    points.Push(new Point(i - 1, j));
                    points.Push(new Point(i, j + 1));
                    points.Push(new Point(i, j - 1));
                }
            }
            catch (Exception e)
            {
                // Any exception while filling is logged and ends the fill.
                Debug.Log("ooops3");
                break;
            }
        }
    }

    private void PreparePathMap(Player player)
    {
        //Create path map
        for (int i = player.BottomLeftEdge.X; i <= player.TopRightEdge.X; i++)
        {
            for (int j = player.BottomLeftEdge.Y; j <= player.TopRightEdge.Y; j++)
            {
                if (player.Tail[i, j] > 0)
                {
                    if (player.MapPosition.X != i || player.MapPosition.Y != j)
                    {
                        PathMap[i, j] = 1;
                    }
                    else
                    {
                        PathMap[i, j] = 0;
                    }
                }
                else
                {
                    PathMap[i, j] = 0;
                }
                Visited[i, j] = new Point(-1, -1);
            }
        }
        PathMap[player.PrevPosition.X, player.PrevPosition.Y] = 1;
    }

    /// <summary>
    /// Stores only the end point as the next waypoint, and the bot then steers straight toward it.
    /// </summary>
    public void FindPath(Player player, Point start, Point end)
    {
        player.Bot.Waypoints[player.Bot.StepsBuilt++] = end;
    }

    /// <summary>
    /// Creates a fresh Place for every cell, centred on the world origin by ApplyOffset and marked
    /// fully drawn, so nothing from an earlier round remains.
    /// </summary>
    private void CreateMap()
    {
        for (int i = 0; i < Settings.WorldSize; i++)
        {
            for (int j = 0; j < Settings.WorldSize; j++)
            {
                Place place = new Place();

                place.Position = ApplyOffset(i, j);
                place.RenderedAmount = 1.0f;

                Map[i, j] = place;
            }
        }
    }

    #endregion

    #region Initialisation

    /// <summary>
    /// Hides the purchase buttons for upgrades the player already owns.
    /// </summary>
    private void ActivatePurchasedButtons()
    {
        if (NoAds)
        {
            RemoveAdsButton.SetActive(false);
        }
        if (Coins2X)
        {
            Coins2XButton.SetActive(false);
        }
    }

    private void Init()
    {
        // Settings come first, then preferences, then players, map and bots, the same order
        // RestartOneRound uses.
        Settings.Init();

        LoadPreferences();

        CreatePlayers();
        CreateMap();
        CreateBots();
    }
    #endregion


    #region Gameplay


    /// <summary>
    /// Change the current position of the player
    /// </summary>
    private void ChangePlace(Player player)
    {
        // Handles a player entering a new cell. It updates position history, kills a player
        // leaving the grid, resolves head and tail collisions, closes a loop on reaching its own
        // base and, for bots, updates the plan and heading. CheckChangePlace calls it once per
        // whole-unit step.
        if (!player.IsAlive)
        {
            return;
        }

        // LastWorldPosition becomes the rounded position, so CheckChangePlace measures the next
        // step from this cell.
        player.WorldPositionRounded.x = Mathf.Round(player.WorldPosition.x);
        player.WorldPositionRounded.y = Mathf.Round(player.WorldPosition.y);

        player.LastWorldPosition = player.WorldPositionRounded;
        player.PrevPrevPosition = player.PrevPosition;
        player.PrevPosition = player.MapPosition;
        player.MapPosition = WorldToMap(player.WorldPositionRounded);

        int i = player.MapPosition.X;
        int j = player.MapPosition.Y;

        if (player.IsLocal)
        {
            RecalcVisibleBounds();
        }

        // Leaving the grid counts as the player's own doing; for the local player, KilledHimself
        // is set.
        if (i < 0 || j < 0 || i >= Settings.WorldSize || j >= Settings.WorldSize)
        {
            if (player.IsLocal) KilledHimself = 1;
            player.BreakPosition = player.WorldPosition;
            Die(player);
            return;
        }

        //Kill other players
        for (int k = 0; k < Settings.PlayersCount; k++)
        {
            Player anotherPlayer = Players[k];
            if (anotherPlayer != player && anotherPlayer.IsAlive)
            {
                //Collision
                if (player.MapPosition.X == anotherPlayer.MapPosition.X && player.MapPosition.Y == anotherPlayer.MapPosition.Y)
                {
                    // Two heads in one cell: for the local player the killer's name is recorded
                    // either way. Each side dies unless it stands on its own ground or is
                    // invulnerable, so on neutral ground both die, the other player first.
                    if (player.IsLocal)
                    {
                        LastKilledByText.text = anotherPlayer.Name;
                    }
                    else if (anotherPlayer.IsLocal)
                    {
                        LastKilledByText.text = player.Name;
                    }

                    if (Map[i, j].Owner != anotherPlayer && !anotherPlayer.Unbeatable)
                    {
                        anotherPlayer.BreakPosition = player.WorldPosition;
                        Die(anotherPlayer);
                        if (player.IsLocal)
                        {
                            IncKills();
                        }
                    }

                    if (Map[i, j].Owner != player && !player.Unbeatable)
                    {
                        player.BreakPosition = player.WorldPosition;
                        Die(player);
                        return;
                    }
                }
                //Collision 
                if (anotherPlayer.Steps > 0)
                {
                    // Tail hits that involve the local player use a 3 by 3 neighbourhood and world
                    // distances; hits between two bots use only an exact cell match.
                    if (player.IsLocal || anotherPlayer.IsLocal)
                    {
                        for (int m = -1; m <= 1; m++)
                        {
                            for (int n = -1; n <= 1; n++)
                            {
                                int tailX = i + m;
                                int tailY = j + n;
                                if (tailX >= 0 && tailY >= 0 && tailX <= Settings.WorldSize - 1 && tailY <= Settings.WorldSize - 1 &&
                                    anotherPlayer.Tail[tailX, tailY] > 0
                                    && !anotherPlayer.Unbeatable)
                                {
                                    // Each tail cell stores the smallest and largest world
                                    // coordinates its owner passed through it and their midpoint.
                                    // A head within 0.75 units of any of the three points cuts
                                    // that tail.
                                    Vector2 p1 = new Vector2(anotherPlayer.TailEdges[tailX, tailY].x1,
                                        anotherPlayer.TailEdges[tailX, tailY].y1);
                                    Vector2 p2 = new Vector2(anotherPlayer.TailEdges[tailX, tailY].x2,
                                        anotherPlayer.TailEdges[tailX, tailY].y2);
                                    Vector2 pc = new Vector2(anotherPlayer.TailEdges[tailX, tailY].xc,
                                        anotherPlayer.TailEdges[tailX, tailY].yc);


                                    float dist1 = Vector2.Distance(player.WorldPosition, p1);
                                    float dist2 = Vector2.Distance(player.WorldPosition, pc);
                                    float dist3 = Vector2.Distance(player.WorldPosition, p2);

                                    float constDist = 0.75f;

                                    if (dist1 < constDist || dist2 < constDist || dist3 < constDist)
                                    {
                                        anotherPlayer.BreakPosition = player.WorldPosition;
                                        if (anotherPlayer.IsLocal)
                                        {
                                            LastKilledByText.text = player.Name;
                                        }
                                        if (player.IsLocal)
                                        {
                                            IncKills();
                                        }
                                        Die(anotherPlayer);
                                    }
                                }
                            }
                        }
                    }
                    else if (anotherPlayer.Tail[i, j] > 0 && !anotherPlayer.Unbeatable)
                    {
                        // A bot entering another bot's tail cell cuts that tail.
                        anotherPlayer.BreakPosition = player.WorldPosition;
                        if (anotherPlayer.IsLocal)
                        {
                            LastKilledByText.text = player.Name;
                        }
                        if (player.IsLocal)
                        {
                            IncKills();
                        }
                        Die(anotherPlayer);
                    }
                }
            }
        }

        // Reaching its own ground with a tail closes the player's loop: enclosed cells are
        // claimed, the tail is cleared and the trail hidden. The local player's zoom grows with
        // its territory, and a bot leaves its attack, steal or run-away mode.
        Place place = Map[i, j];
        //If on base, fill the areas without tail
        if (place.Owner == player && player.Steps > 0)
        {
            FillBase(player);
            ClearTail(player);
            player.TrailImage.GetComponent<TrailRenderer>().Clear();
            player.TrailImage.SetActive(false);
            MarkLowestAndHighest(player);
            if (player.IsLocal)
            {
                Zoom(player);
            }
            else
            {
                player.Bot.IsAttacking = false;
                player.Bot.IsStealing = false;
                player.Bot.IsRunningAway = false;
            }

        }
        //Bot
        if (!player.IsLocal)
        {
            Bot bot = player.Bot;

            // Bot choices in priority order are run away (only with a tail), attack and steal, and
            // each needs the other modes off. Attacks start only once at least six games have been
            // played or the local score reaches 3.
            if (!bot.IsRunningAway && player.Steps > 0 && !Settings.NoRunaway)
            {
                CheckRunAway(player);
            }


            if (!bot.IsRunningAway && !bot.IsAttacking && !bot.IsStealing && player.Bot.IsAttacker && !Settings.NoAttack)
            {
                if (GamesPlayed >= 6 || CurrentScore >= 3)
                {
                    CheckAttack(player);
                }
            }

            if (!bot.IsRunningAway && !bot.IsAttacking && !bot.IsStealing && player.Bot.IsThief && !Settings.NoSteal)
            {
                CheckStealFromLocal(player);
            }

            //Build waypoints
            if (bot.StepsUsed >= bot.StepsBuilt)
            {
                // When the plan is used up, a stealing or attacking bot with a tail gets a route
                // home. If that adds nothing, the mode ends and a fresh loop is planned.
                if (player.Bot.IsStealing)
                {
                    if (player.Steps > 0)
                    {
                        ReturnAfterStealing(player);
                    }
                    else
                    {
                        player.Bot.IsStealing = false;
                    }
                    if (bot.StepsBuilt == 0)
                    {
                        player.Bot.IsStealing = false;
                        BuildWaypoints(player);
                    }
                }
                else if (player.Bot.IsAttacking)
                {
                    if (player.Steps > 0)
                    {
                        ReturnAfterAttack(player);
                    }
                    else
                    {
                        player.Bot.IsAttacking = false;
                    }
                    if (bot.StepsBuilt == 0)
                    {
                        player.Bot.IsAttacking = false;
                        BuildWaypoints(player);
                    }
                }
                else
                {
                    BuildWaypoints(player);
                }
            }


            // Standing on the current waypoint advances to the next one.
            if (bot.Waypoints[bot.StepsUsed].X == i && bot.Waypoints[bot.StepsUsed].Y == j)
            {
                bot.StepsUsed++;
            }

            //Process waypoints
            Vector2 newDir =
                new Vector2(bot.Waypoints[bot.StepsUsed].X - i + UnityEngine.Random.Range(-0.3f, 0.3f),
                            bot.Waypoints[bot.StepsUsed].Y - j + UnityEngine.Random.Range(-0.3f, 0.3f));
            // The heading aims at the current waypoint with up to 0.3 of random jitter on each
            // axis, and Move then turns the bot toward it.
            player.NextDirection = newDir.normalized;
        }
    }

    /// <summary>
    /// Calls ChangePlace once the rounded position has moved a full unit on either axis from the
    /// last recorded cell, and returns whether it did.
    /// </summary>
    private bool CheckChangePlace(Player player)
    {
        float deltaX = player.WorldPositionRounded.x - player.LastWorldPosition.x;
        float deltaY = player.WorldPositionRounded.y - player.LastWorldPosition.y;

        if ((deltaX >= 1) || (deltaX <= -1) || (deltaY >= 1) || (deltaY <= -1))
        {
            ChangePlace(player);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Recalc player new position and direction.
    /// Add tail if needed.
    /// Die if needed.
    /// </summary>
    private void Move()
    {
        for (int i = 0; i < Settings.PlayersCount; i++)
        {
            Player player = Players[i];

            // Each frame a bot advances GroupsCount times as far as its Speed alone would take it.
            float timeDelta = 0;

            if (player.IsLocal)
            {
                timeDelta = Time.deltaTime * player.Speed;
            }
            else
            {
                timeDelta = Time.deltaTime * player.Speed * Settings.GroupsCount;
            }

            if (player == null)
            {
                Debug.Log("oops8");
            }
            else if (player.IsAlive)
            {
                player.Update();
                player.Move(timeDelta);

                // The heading turns toward NextDirection by at most 6 radians per second for the
                // local player and 7.5 for bots, since Vector3.RotateTowards caps the angle per
                // call. With OldMove the heading snaps at once.
                if (!Settings.OldMove)
                {
                    if (player.IsLocal)
                    {
                        float delta = 6f * Time.deltaTime;
                        player.Direction = Vector3.RotateTowards(player.Direction, player.NextDirection, delta, 0.0f).normalized;
                    }
                    else
                    {
                        float delta = 7.5f * Time.deltaTime;
                        player.Direction = Vector3.RotateTowards(player.Direction, player.NextDirection, delta, 0.0f).normalized;
                    }
                }
                else
                {
                    player.Direction = player.NextDirection;
                }

                // Tail cells are laid before ChangePlace runs, so the collision and capture checks
                // there see this frame's tail.
                CheckTailAdd(player);

                CheckChangePlace(player);

                // The trail object follows the head at z -7, with the same column squeeze as the
                // drawn grid.
                player.TrailImage.transform.position = new Vector3(player.WorldPosition.x - deltaX * (player.WorldPosition.x + Settings.WorldSizeHalf), player.WorldPosition.y, -7.0f);
            }
        }

        // The post-increment resets the counter after 121 frames, about two seconds at 60 frames
        // per second, and dead bots respawn each time. Render updates name labels only on the
        // frame the counter is 0.
        if (frameCounter++ >= 120)
        {
            frameCounter = 0;
            CreateBots();
        }
    }

    /// <summary>
    /// If player out of base area, add tails
    /// </summary>
    private void CheckTailAdd(Player player)
    {
        // Marks the cells around the head as tail. It scans (2 * Scale + 1) squared cells and
        // takes those whose centre lies within 0.8 * Scale world units of the head.
        int scale = player.Scale;

        for (int deltaX = -scale; deltaX <= scale; deltaX++)
        {
            for (int deltaY = -scale; deltaY <= scale; deltaY++)
            {
                float fx = -Settings.WorldSizeHalf + player.MapPosition.X + deltaX;
                float fy = -Settings.WorldSizeHalf + player.MapPosition.Y + deltaY;
                Vector2 position = new Vector2(fx, fy);
                // Odd columns sit half a unit lower, the same stagger Render uses when drawing
                // blocks.
                if ((player.MapPosition.X + deltaX) % 2 != 0)
                {
                    position.y -= 0.5f;
                }
                float distance = Vector2.Distance(player.WorldPosition, position);
                if (distance <= 0.8f * scale)
                {
                    int i = player.MapPosition.X + deltaX;
                    int j = player.MapPosition.Y + deltaY;
                    if (i >= 0 && j >= 0 && i <= Settings.WorldSize - 1 && j <= Settings.WorldSize - 1)
                    {
                        TailEdge edge = player.TailEdges[i, j];

                        // A new tail cell is one not already in the tail and not owned by the
                        // player. Its edge record starts at the extremes so the first update sets
                        // both ends.
                        if (player.Tail[i, j] == 0 && player != Map[i, j].Owner)
                        {
                            edge.x1 = edge.y1 = int.MaxValue;
                            edge.x2 = edge.y2 = int.MinValue;
                            edge.xc = edge.yc = 0;
                            player.Tail[i, j] = 1;

                            if (player.Steps == 0)
                            {
                                // The first tail step remembers where the tail left the base: the
                                // current cell if owned, else the previous cell if owned, else the
                                // nearest owned cell. ReFill uses this as its flood-fill seed.
                                player.TailEntrance = player.MapPosition;

                                if (Map[player.MapPosition.X, player.MapPosition.Y].Owner != player)
                                {
                                    if (Map[player.PrevPosition.X, player.PrevPosition.Y].Owner == player)
                                    {
                                        player.TailEntrance = player.PrevPosition;
                                    }
                                    else
                                    {
                                        player.TailEntrance = ClosestPointInBase(player);
                                    }
                                }

                                player.TrailImage.GetComponent<TrailRenderer>().Clear();
                                player.TrailImage.SetActive(true);
                                player.BreakPosition = player.WorldPosition;
                            }

                            //Remember tail coords
                            if (player.Steps < Settings.TailSizeMaxAnimated)
                            {
                                // Only the first TailSizeMaxAnimated cells are recorded in order,
                                // and Die and CheckRunAway read them.
                                player.TailX[player.Steps] = i;
                                player.TailY[player.Steps] = j;
                            }

                            player.Steps++;

                            player.UpdateEdges(i, j);
                        }

                        // On every frame, for every cell within reach, the edge record widens to
                        // include the head's world position and the centre is recomputed;
                        // ChangePlace tests tail hits against these three points.
                        if (player.WorldPosition.x < edge.x1)
                        {
                            edge.x1 = player.WorldPosition.x;
                        }

                        if (player.WorldPosition.x > edge.x2)
                        {
                            edge.x2 = player.WorldPosition.x;
                        }

                        if (player.WorldPosition.y < edge.y1)
                        {
                            edge.y1 = player.WorldPosition.y;
                        }

                        if (player.WorldPosition.y > edge.y2)
                        {
                            edge.y2 = player.WorldPosition.y;
                        }

                        edge.xc = (edge.x1 + edge.x2) / 2;
                        edge.yc = (edge.y1 + edge.y2) / 2;

                        player.TailEdges[i, j] = edge;
                    }
                }
            }
        }
    }

    private void DieLocalIn(float delta)
    {
        timeBeforeDie = delta;
        dieSoon = true;
    }

    private void CheckCorner(Player player)
    {
    }

    /// <summary>
    /// Bot spawn test: returns false if the live local player owns any cell within 4 cells of (x,
    /// y) or has a tail cell within 9 cells of it.
    /// </summary>
    private bool IsFarFromLocal(int x, int y)
    {
        //Bot tries to be away from the local player 
        int mustBeFree = 4;
        int minDistance = 9;
        if (LocalPlayer.IsAlive)
        {
            for (int i = x - mustBeFree; i <= x + mustBeFree; i++)
            {
                for (int j = y - mustBeFree; j <= y + mustBeFree; j++)
                {
                    if (Map[i, j].Owner == LocalPlayer)
                    {
                        return false;
                    }
                }
            }
            for (int i = x - minDistance; i <= x + minDistance; i++)
            {
                for (int j = y - minDistance; j <= y + minDistance; j++)
                {
                    if (i >= 0 && j >= 0 && i < Settings.WorldSize && j < Settings.WorldSize && LocalPlayer.Steps > 0 &&
                        LocalPlayer.Tail[i, j] > 0)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true when the square of side 2 * dist + 1 around (x, y) has no cell owned by a live
    /// player and no live player's tail; cells of dead owners count as free. Map is indexed without
    /// range checks, so (x, y) must lie at least dist cells inside the grid.
    /// </summary>
    private bool CheckAround(int x, int y, int dist)
    {
        bool isFree = true;

        for (int i = x - dist; i <= x + dist; i++)
        {
            if (!isFree)
            {
                break;
            }
            for (int j = y - dist; j <= y + dist; j++)
            {
                // 所有者是玩家并且玩家活着不能成为地盘
                if (Map[i, j].Owner != null && Map[i, j].Owner.IsAlive)
                {
                    isFree = false;
                    break;
                }
                // 当角色有尾迹并且周围有角色活着
                for (int k = 0; k < Settings.PlayersCount; k++)
                {
                    Player player = Players[k];
                    if (player.IsAlive && player.Steps > 0 && player.Tail[i, j] > 0)
                    {
                        isFree = false;
                        break;
                    }
                }
            }
        }
        return isFree;
    }

    /// <summary>
    /// Finds a spawn centre: five random tries, then a scan of the inner area on a 3-cell lattice,
    /// then the whole area inside Margin. A bot's spot must also pass IsFarFromLocal. If everything
    /// fails, a bot gets (0, 0), which BuildBase treats as failure. The local player instead gets a
    /// random spot, and every live owner of a cell within 3 cells of it dies without animation.
    /// </summary>
    private Point GetPosition(Player player)
    {
        Point result = new Point(0, 0);

        int attempts = 5;
        while (attempts-- > 0)
        {
            // Unity's integer Range excludes the maximum, so centres lie from Margin to WorldSize
            // - Margin - 1.
            int x = UnityEngine.Random.Range(Settings.Margin, Settings.WorldSize - Settings.Margin);
            int y = UnityEngine.Random.Range(Settings.Margin, Settings.WorldSize - Settings.Margin);

            bool free = CheckAround(x, y, 3);

            if (!player.IsLocal && !IsFarFromLocal(x, y))
            {
                free = false;
            }

            if (free)
            {
                result = new Point(x, y);
                return result;
            }
        }

        for (int i = Settings.WorldSizeInnerFrom; i < Settings.WorldSizeInnerTo; i += 3)
        {
            for (int j = Settings.WorldSizeInnerFrom; j < Settings.WorldSizeInnerTo; j += 3)
            {
                bool free = CheckAround(i, j, 3);

                if (free)
                {
                    if (!player.IsLocal && !IsFarFromLocal(i, j))
                    {
                        free = false;
                    }

                    if (free)
                    {
                        result = new Point(i, j);
                        return result;
                    }
                }
            }
        }

        for (int i = Settings.Margin; i < Settings.WorldSize - Settings.Margin; i += 3)
        {
            for (int j = Settings.Margin; j < Settings.WorldSize - Settings.Margin; j += 3)
            {
                bool free = CheckAround(i, j, 3);

                if (free)
                {
                    if (!player.IsLocal && !IsFarFromLocal(i, j))
                    {
                        free = false;
                    }

                    if (free)
                    {
                        result = new Point(i, j);
                        return result;
                    }
                }
            }
        }


        if (player.IsLocal)
        {
            int x = UnityEngine.Random.Range(Settings.Margin, Settings.WorldSize - Settings.Margin);
            int y = UnityEngine.Random.Range(Settings.Margin, Settings.WorldSize - Settings.Margin);

            for (int i = x - 3; i <= x + 3; i++)
            {
                for (int j = y - 3; j <= y + 3; j++)
                {
                    if (Map[i, j].Owner != null && Map[i, j].Owner.IsAlive)
                    { // 不能是存在的玩家的炸地，防止出现角色没有占领区域的情况
                        Die(Map[i, j].Owner, true);
                    }
                }
            }
            return new Point(x, y);
        }

        return result;
    }

    /// <summary>
    /// Places a 3 by 3 base (9 cells), or a 9 by 9 base (81 cells) for a larger start, around the
    /// spawn centre and puts the head there. Returns false when GetPosition found no room, and
    /// StartPlayer stores the result as IsAlive.
    /// </summary>
    private bool BuildBase(Player player)
    {
        Point result = GetPosition(player);
        // 没有可以初始化的位置了
        if (result.X == 0 && result.Y == 0)
        {
            return false;
        }

        int addition = 1;
        if (player.IsLocal && StartingBigger)
        {
            addition = 4;
            StartingBigger = false;
        }

        for (int i = result.X - addition; i <= result.X + addition; i++)
        {
            for (int j = result.Y - addition; j <= result.Y + addition; j++)
            {
                Map[i, j].Owner = player;
                // 根据地盘位置更新边界
                player.UpdateEdges(i, j);
            }
        }

        player.BoundsValid = true;

        if (addition == 4)
        {
            player.BlocksCaptured = 81;
        }
        else
        {
            player.BlocksCaptured = 9;
        }
        player.StartPosition = result;

        player.Put(ApplyOffset(result.X, result.Y));

        // 根据场景位置，更新本地玩家的场景位置
        player.MapPosition = WorldToMap(player.WorldPositionRounded);
        // Only the local player's visible window is recalculated for its spawn.
        if (player.IsLocal)
        {
            RecalcVisibleBounds();
        }

        MarkLowestAndHighest(player);

        return true;
    }

    /// <summary>
    /// Returns the first colour from 0 to MaterialsCount - 2 that is neither the local player's
    /// chosen colour nor used by a live player. If none is free it takes the colour of the first
    /// bot, so colours can repeat.
    /// </summary>
    private int GetFreeTrailColor()
    {
        int trailColor = -1;
        for (int i = 0; i < Settings.MaterialsCount - 1; i++)
        {
            if (i != CurrentTrailColorId)
            {
                trailColor = i;
                for (int j = 0; j < Settings.PlayersCount; j++)
                {
                    if (Players[j].TrailColorId == trailColor && Players[j].IsAlive)
                    {
                        trailColor = -1;
                        break;
                    }
                }
                if (trailColor != -1)
                {
                    break;
                }
            }
        }
        if (trailColor == -1)
        {
            for (int i = 0; i < Settings.PlayersCount; i++)
            {
                if (!Players[i].IsLocal)
                {
                    trailColor = Players[i].TrailColorId;
                    break;
                }
            }
        }
        return trailColor;
    }

    /// <summary>
    /// (Re)start player - random start position,
    /// </summary>
    private void StartPlayer(Player player)
    {
        // Respawns a player. The local player keeps its chosen face and colours. A live bot using
        // the colour this call picked is moved to the next colour index, wrapping to 0, and its
        // label and trail are recoloured.
        int trailColor = GetFreeTrailColor();

        if (player.IsLocal)
        {
            for (int i = 0; i < Settings.PlayersCount; i++)
            {
                Player anotherPlayer = Players[i];
                if (!anotherPlayer.IsLocal && anotherPlayer.IsAlive && anotherPlayer.TrailColorId == trailColor)
                {
                    anotherPlayer.TrailColorId = trailColor + 1;
                    if (anotherPlayer.TrailColorId >= Settings.MaterialsCount)
                    {
                        anotherPlayer.TrailColorId = 0;
                    }

                    anotherPlayer.NameText.GetComponent<TextMesh>().color = Colors.ShadowSet[anotherPlayer.TrailColorId];
                    anotherPlayer.TrailImage.GetComponent<TrailRenderer>().startColor = Colors.ColorSetBase[anotherPlayer.TrailColorId];
                    anotherPlayer.TrailImage.GetComponent<TrailRenderer>().endColor = Colors.ColorSetBase[anotherPlayer.TrailColorId];
                }
            }
        }


        player.Reset();

        // IsAlive comes from BuildBase, so a player without room stays dead but still gets its
        // skin and name.
        player.IsAlive = BuildBase(player);

        if (player.IsLocal)
        {
            // 更换自己的面容和背景色
            player.FaceId = SelectedAvatorId;
            player.FaceColorId = CurrentAvatorColorId;
            player.TrailColorId = CurrentTrailColorId;
        }
        else
        {
            // Half of the bots use face 2, and the rest pick any avatar.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                player.FaceId = 2;
            }
            else
            {
                player.FaceId = UnityEngine.Random.Range(0, Settings.AvatorsCount);
            }

            player.FaceColorId = trailColor;
            player.TrailColorId = trailColor;
        }
        player.TrailImage.GetComponent<TrailRenderer>().startColor = Colors.ColorSetBase[player.TrailColorId];
        player.TrailImage.GetComponent<TrailRenderer>().endColor = Colors.ColorSetBase[player.TrailColorId];

        if (player.IsLocal)
        {
            player.Name = LocalName;
            //Show whos is who
            for (int i = 0; i < Settings.WorldSize; i++)
            {
                // On a local spawn every live player's cells are drawn at full size at once,
                // ending any appear animation.
                for (int j = 0; j < Settings.WorldSize; j++)
                {
                    Place place = Map[i, j];
                    if (place != null && place.Owner != null && place.Owner.IsAlive)
                    {
                        place.RenderedAmount = 1.0f;
                    }
                }
            }
        }
        else
        {
            player.Name = GetBotName();
            player.IsVisibleToLocal = true;
            player.Bot.IsThief = false;
            player.Bot.IsAttacker = false;
            // Bots with an even PlayerId become both attacker and thief, and odd ones become
            // neither. Both ranges take visSizeH as it is at spawn time.
            if (player.PlayerId % 2 == 0)
            {
                player.Bot.IsAttacker = true;
                // Reach: the drawn view's half-size (RecViewportSize), so a bot acts on what the player sees.
                player.Bot.AttackRange = visSizeH;
            }
            if (player.PlayerId % 2 == 0)
            {
                player.Bot.IsThief = true;
                player.Bot.StealRange = visSizeH;
            }
        }

        player.NameText.SetActive(false);
        if (player.IsLocal)
        {
            LocalNameObject.gameObject.SetActive(true);
            LocalNameObject.text = player.Name;
            // The placeholder name nickname shows Settings.DefNicknameShown instead.
            if (player.Name.Equals("nickname"))
            {
                LocalNameObject.text = Settings.DefNicknameShown;
            }
            LocalNameObject.GetComponent<Text>().color = Colors.ShadowSet[player.TrailColorId];
        }
        else
        {
            player.NameText.GetComponent<TextMesh>().text = player.Name;
            player.NameText.GetComponent<TextMesh>().color = Colors.ShadowSet[player.TrailColorId];
        }
        player.FaceMaterial.SetColor("_Color", Color.white);
        // FaceId -1 falls back to avatar 0.
        if (player.FaceId != -1)
        {
            player.FaceMaterial.mainTexture = SmallOrigamis[player.FaceId].texture;
            player.ShadowMaterial.mainTexture = SmallOrigamisShadows[player.FaceId];
        }
        else
        {
            player.FaceMaterial.mainTexture = SmallOrigamis[0].texture;
            player.ShadowMaterial.mainTexture = SmallOrigamisShadows[0];
        }

        UpdateScore(player);
    }

    /// <summary>
    /// Creates fresh Player objects: index 0 is the local player with GameConfig.UserPlayerId, and
    /// bot k gets id k + 1 and group id % GroupsCount. Each player gets its own name label, trail
    /// object and cloned face and shadow materials, and SortedPlayers is reset to index order.
    /// </summary>
    private void CreatePlayers()
    {
        LocalPlayer = new Player();
        LocalPlayer.PlayerId = GameConfig.UserPlayerId;
        Players[0] = LocalPlayer;
        LocalPlayer.IsLocal = true;
        LocalPlayer.NameText = Instantiate(NamePrefab);
        SortedPlayers[0] = LocalPlayer;
        LocalPlayer.FaceMaterial = new Material(SpriteMaterialTemplate);
        LocalPlayer.ShadowMaterial = new Material(SpriteMaterialTemplate);

        LocalPlayer.TrailImage = Instantiate(TrailLine);

        for (int k = 1; k < Settings.PlayersCount; k++)
        {
            Player player = new Player();
            Players[k] = player;
            Bot bot = new Bot();
            player.Bot = bot;
            player.PlayerId = k + 1;
            player.GroupId = player.PlayerId % Settings.GroupsCount;
            player.NameText = Instantiate(NamePrefab);
            SortedPlayers[k] = player;
            player.FaceMaterial = new Material(SpriteMaterialTemplate);
            player.ShadowMaterial = new Material(SpriteMaterialTemplate);

            player.TrailImage = Instantiate(TrailLine);
        }
    }
    #endregion

    #region SaveAndLoad

    /// <summary>
    /// Reads saved settings from GameData and PlayerPrefs. The skin ids just loaded are written
    /// back through SaveSkins, UnlockedAvators starts as all zeros, and RateHidden uses 0 for show,
    /// 1 for later and 2 for never.
    /// </summary>
    private void LoadPreferences()
    {
        ControlType = GameData.ControlType;
        GamesPlayed = GameData.GamePlayed;
        ActivelySumTime = GameData.ActivelySumTime;
        LastTimePlayed = GameData.LastTimePlayed;

        LocalName = GameData.LocalPlayerName;

        BestKills = GameData.BestKills;
        BestScoreClassic = GameData.BestScoreClassic;
        BestScoreExtreme = GameData.BestScoreExtreme;
        Coins = GameData.Coins;

        ControlType = GameData.ControlType;
        SelectedAvatorId = GameData.LocalPlayerAvatorId;
        CurrentTrailColorId = GameData.LocalPlayerTrailColorId;
        CurrentAvatorColorId = CurrentTrailColorId;
        UnlockedAvators = new int[Settings.AvatorsCount];

        SaveSkins();

        PlayerPrefs.SetInt("conv", 1);
        int removedAds = GameData.NoAdObsolute;
        if (removedAds == 1)
        {
            NoAds = true;
        }
        else
        {
            NoAds = false;
        }

        int coins2x = PlayerPrefs.GetInt("coins2x", 0);
        if (coins2x == 1)
        {
            Coins2X = true;
        }
        else
        {
            Coins2X = false;
        }

        RateHidden = PlayerPrefs.GetInt("ratehidden", 0);

        GameMode = PlayerPrefs.GetInt("mode", 0);

        SetMode();
    }

    private void SaveBestKills()
    {
        GameData.BestKills = BestKills;
        GameData.Save();
    }

    private void SaveBestScore()
    {
        GameData.BestScoreClassic = BestScoreClassic;
        GameData.BestScoreExtreme = BestScoreExtreme;
        GameData.Save();
    }

    private void SaveNoAds()
    {
        GameData.NoAdObsolute = 1;
        GameData.Save();
    }

    private void SaveCoins2X()
    {
        PlayerPrefs.SetInt("coins2x", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds coins, refreshes all six coin labels and saves.
    /// </summary>
    public void AddCoins(int coins)
    {
        Coins += coins;
        CoinsText.text = CoinsTextShad.text = CoinsTextAvatar.text = CoinsTextAvatarShad.text = CoinsTextStore.text = CoinsTextStoreShad.text = Coins.ToString();

        SaveCoins();
    }

    /// <summary>
    /// Does nothing when there are not enough coins, so callers check first.
    /// </summary>
    private void SpendCoins(int coins)
    {
        if (Coins >= coins)
        {
            Coins -= coins;
            CoinsText.text = CoinsTextShad.text = CoinsTextAvatar.text = CoinsTextAvatarShad.text = CoinsTextStore.text = CoinsTextStoreShad.text = Coins.ToString();

            SaveCoins();
        }
    }

    private void SaveCoins()
    {
        GameData.Coins = Coins;
        GameData.Save();
    }

    private void SaveUseJoystick(int use)
    {
        ControlType = use;
        GameData.ControlType = ControlType;
        GameData.Save();
    }

    private void SaveLocalName()
    {
        GameData.LocalPlayerName = LocalName;
        GameData.Save();
    }

    private void SaveGameStat()
    {
        // Stored in UTC as yyyy-MM-dd HH:mm:ss, and read back as LastTimePlayed by
        // LoadPreferences.
        GameData.LastTimePlayed = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
        GameData.GamePlayed = GamesPlayed;
        GameData.ActivelySumTime = ActivelySumTime;
        GameData.Save();
    }

    /// <summary>
    /// Resets the rating prompt state and the accumulated play time.
    /// </summary>
    private void SaveRateAgain()
    {
        RateHidden = 0;
        PlayerPrefs.SetInt("ratehidden", RateHidden);
        ActivelySumTime = 0;
        PlayerPrefs.SetFloat("sumtime", ActivelySumTime);
        PlayerPrefs.Save();
    }

    private void SaveRateLater()
    {
        RateHidden = 1;
        PlayerPrefs.SetInt("ratehidden", RateHidden);
        PlayerPrefs.Save();
    }

    private void SaveRateNever()
    {
        RateHidden = 2;
        PlayerPrefs.SetInt("ratehidden", RateHidden);
        PlayerPrefs.Save();
    }

    private void SaveSkins()
    {
        GameData.LocalPlayerAvatorId = SelectedAvatorId;
        GameData.LocalPlayerAvatorColorId = CurrentAvatorColorId;
        GameData.LocalPlayerTrailColorId = CurrentTrailColorId;
        GameData.Save();
    }

    private void SaveAvatorsUnlocks()
    {
    }
    #endregion

    #region Utils

    public float GetDeltaX()
    {
        return deltaX;
    }

    /// <summary>
    /// Draws a mesh for the current frame only through Graphics.DrawMesh, so Render must call it
    /// every frame. An opacity of 0 keeps the material's colour; any other value sets the
    /// material's alpha, which persists for later draws with that material. A zIndex of 0 keeps
    /// pos.z, an angle of 0 means no rotation, and scales other than 1 go through a TRS matrix.
    /// </summary>
    private void DrawBlock(Mesh mesh, Vector3 pos, Material material, int zIndex, int angle, float opacity, float scaleX = 1.0f, float scaleY = 1.0f)
    {
        if (opacity != 0)
        {
            material.SetColor("_Color", new Color(material.color.r, material.color.g, material.color.b, opacity));
        }
        Quaternion q = Quaternion.identity;
        if (angle != 0)
        {
            q = Quaternion.Euler(0, 0, angle);
        }
        if (zIndex != 0)
        {
            pos = new Vector3(pos.x, pos.y, zIndex);
        }

        if (scaleX != 1.0f || scaleY != 1.0f)
        {
            Vector3 depth = new Vector3(scaleX, scaleY, 1.0f);
            Matrix4x4 m = Matrix4x4.TRS(pos, q, depth);
            Graphics.DrawMesh(mesh, m, material, 0);
        }
        else
        {
            Graphics.DrawMesh(mesh, pos, q, material, 0);
        }
    }

    private void StartCamera()
    {
        nextSize = Settings.StartZoom;
        RecViewportSize();
    }

    /// <summary>
    /// Idle zoom, used after a local death.
    /// </summary>
    private void ParkCamera()
    {
        nextSize = Settings.IdleZoom;
        RecViewportSize();
    }

    /// <summary>
    /// The zoom target grows with territory as StartZoom + BlocksCaptured * ZoomRatio and is
    /// applied only while below MaxZoom; past that, the old target stays.
    /// </summary>
    private void Zoom(Player player)
    {
        float next = Settings.StartZoom + player.BlocksCaptured * Settings.ZoomRatio;
        if (next < Settings.MaxZoom)
        {
            nextSize = next;
        }
        RecViewportSize();
    }

    /// <summary>
    /// View half-sizes in cells are the orthographic size times the aspect, and the orthographic
    /// size alone, each truncated and increased by 2. Size 10 with aspect 0.5625 gives visSizeH 7
    /// and visSizeV 12.
    /// </summary>
    private void RecViewportSize()
    {
        visSizeH = (int)(Camera.main.orthographicSize * Camera.main.aspect) + 2;
        visSizeV = (int)(Camera.main.orthographicSize) + 2;
        RecalcVisibleBounds();
    }

    private void RecalcVisibleBounds()
    {
        if (LocalPlayer == null)
        {
            return;
        }
        // With the local player at (50, 50) and visSizeH 7, _x1 is 41 and _x2 is 59.
        _x1 = LocalPlayer.MapPosition.X - visSizeH - 2;
        if (_x1 < 0)
        {
            _x1 = 0;
        }

        _x2 = LocalPlayer.MapPosition.X + visSizeH + 2;
        if (_x2 >= Settings.WorldSize)
        {
            _x2 = Settings.WorldSize - 1;
        }

        _y1 = LocalPlayer.MapPosition.Y - visSizeV - 2;
        if (_y1 < 0)
        {
            _y1 = 0;
        }

        _y2 = LocalPlayer.MapPosition.Y + visSizeV + 2;
        if (_y2 >= Settings.WorldSize)
        {
            _y2 = Settings.WorldSize - 1;
        }
    }

    /// <summary>
    /// Scale of each grid block quad.
    /// </summary>
    float scaleX = 1.1627907f;
    float scaleY = 1.0000f;
    /// <summary>
    /// Background tiling values: tile size, the leftward shift per column and a fixed x offset.
    /// </summary>
    float bgTileWidth = 6.2674413f;
    float bgTileHeight = 8.0f;
    float bgColumnShift = 0.14325581f;
    float bgOffsetX = 0.45f;

    /// <summary>
    /// Draws the frame in layers: background tiles, then cells in the visible window with their
    /// appear and fade animations, edge strips near the grid border, tails, and heads with name
    /// labels. It then moves the camera onto the local player and eases the zoom.
    /// </summary>
    private void Render()
    {
        //Render background
        for (int i = 0; i < 13; i++)
        {
            // Background tiles: 13 rows by 15 columns, spaced bgTileWidth by bgTileHeight. Every
            // even column is raised half a unit, and each column is pulled left by bgColumnShift.
            for (int j = 0; j <= 14; j++)
            {
                float x = -Settings.WorldSizeHalf + j * bgTileWidth;
                float y = -Settings.WorldSizeHalf + i * bgTileHeight;
                float fy = 0;
                float mx = j * bgColumnShift;
                if (j % 2 == 0)
                {
                    fy = 0.5f;
                }
                DrawBlock(QuadMesh, new Vector2(x - mx + bgOffsetX, y + fy), BGMaterial, 0, 0, 0, bgTileWidth, bgTileHeight);
            }
        }

        for (int i = _x1; i <= _x2; i++)
        {
            for (int j = _y1; j <= _y2; j++)
            {
                Place place = Map[i, j];
                // A missing Place ends the whole Render call, skipping the remaining layers and
                // the camera update for this frame.
                if (place == null)
                {
                    Debug.Log("oops9");
                    return;
                }

                Player player = place.Owner;
                if (player != null)
                {
                    // Appearing cells grow in size and alpha from RenderedAmount toward 1 at
                    // RenderSpeed per second; at speed 3, a cell goes from 0.1 to 1 in 0.3
                    // seconds.
                    if (place.RenderedAmount < 1.0f)
                    {
                        if (!Settings.DisableAppearAnimation && place.RenderedAmount > 0)
                        {
                            DrawBlock(QuadMesh, new Vector2(place.Position.x - i * deltaX, place.Position.y), AppearMaterials[place.Owner.TrailColorId], -2, 0, place.RenderedAmount, place.RenderedAmount * scaleX, place.RenderedAmount * scaleY);
                        }
                        place.RenderedAmount += Time.deltaTime * place.RenderSpeed;
                    }
                    else
                    {
                        place.RenderedAmount = 1.0f;
                        if (!Settings.HideBase)
                        {
                            // Odd columns are drawn half a unit lower, the same stagger
                            // CheckTailAdd uses.
                            if (i % 2 == 0)
                            {
                                DrawBlock(QuadMesh, new Vector2(place.Position.x - i * deltaX, place.Position.y), BlockMaterials[place.Owner.TrailColorId], -2, 0, 0, scaleX, scaleY);
                            }
                            else
                            {
                                DrawBlock(QuadMesh, new Vector2(place.Position.x - i * deltaX, place.Position.y - 0.5f), BlockMaterials[place.Owner.TrailColorId], -2, 0, 0, scaleX, scaleY);
                            }
                        }
                    }
                }
                //Die animation
                if (!Settings.DisableDieAnimation && place.ZombieRenderedAmount > 0)
                {
                    // Type 1 fades (released base cells) shrink at DisappearSpeed; type 2 fades (a
                    // dead player's tail) draw at full size until the amount drops below 1.
                    if (place.ZombieType == 1)
                    {
                        DrawBlock(QuadMesh, new Vector2(place.Position.x - i * deltaX, place.Position.y), AppearMaterials[place.ZombieSkinId], -1, 0, 0, place.ZombieRenderedAmount * scaleX, place.ZombieRenderedAmount * scaleY);
                        place.ZombieRenderedAmount -= Time.deltaTime * Settings.DisappearSpeed;
                    }
                    else if (place.ZombieType == 2)
                    {
                        if (place.ZombieRenderedAmount >= 1.0f)
                        {
                            DrawBlock(QuadMesh, new Vector2(place.Position.x - i * deltaX, place.Position.y), AppearMaterials[place.ZombieSkinId], -1, 0, 0, 1, 1);
                        }
                        place.ZombieRenderedAmount -= Time.deltaTime * Settings.TailDisappearSpeed;
                    }
                }
            }
        }
        // Edge strips are drawn only when the local player is within the view half-size plus one
        // of a grid edge, and only for rows or columns within the view plus 4 cells.
        if (!Settings.HideBorder)
        {
            int stripLeft = (int)(LocalPlayer.WorldPosition.x - visSizeH - 4);
            int stripRight = (int)(LocalPlayer.WorldPosition.x + visSizeH + 4);
            int stripBottom = (int)(LocalPlayer.WorldPosition.y - visSizeV - 4);
            int stripTop = (int)(LocalPlayer.WorldPosition.y + visSizeV + 4);

            if (LocalPlayer.WorldPosition.y <= -Settings.WorldSizeHalf + visSizeV + 1)
            {
                for (int i = -Settings.WorldSizeHalf - 2; i < Settings.WorldSizeHalf; i++)
                {
                    if (i >= stripLeft && i <= stripRight)
                    {
                        if (i % 2 == 0)
                        {
                            DrawBlock(QuadMesh, new Vector2(0.435f + i - (Settings.WorldSizeHalf + i) * deltaX, -Settings.WorldSizeHalf - 1.5f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                            DrawBlock(QuadMesh, new Vector2(0.435f + i - (Settings.WorldSizeHalf + i) * deltaX, -Settings.WorldSizeHalf - 1.5f - 3.02f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                            DrawBlock(QuadMesh, new Vector2(0.435f + i - (Settings.WorldSizeHalf + i) * deltaX, -Settings.WorldSizeHalf - 1.5f - 6.04f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                        }
                        else
                        {
                            DrawBlock(QuadMesh, new Vector2(0.425f + i - (Settings.WorldSizeHalf + i) * deltaX, -Settings.WorldSizeHalf - 1.5f - 1.51f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                            DrawBlock(QuadMesh, new Vector2(0.425f + i - (Settings.WorldSizeHalf + i) * deltaX, -Settings.WorldSizeHalf - 1.5f - 4.53f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                            DrawBlock(QuadMesh, new Vector2(0.425f + i - (Settings.WorldSizeHalf + i) * deltaX, -Settings.WorldSizeHalf - 1.5f - 7.55f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                        }
                    }
                }
            }

            if (LocalPlayer.WorldPosition.y >= Settings.WorldSizeHalf - visSizeV - 1)
            {
                for (int i = -Settings.WorldSizeHalf - 2; i < Settings.WorldSizeHalf; i++)
                {
                    if (i >= stripLeft && i <= stripRight)
                    {
                        if (i % 2 == 0)
                        {
                            DrawBlock(QuadMesh, new Vector2(0.435f + i - (Settings.WorldSizeHalf + i) * deltaX, Settings.WorldSizeHalf + 0.5f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                            DrawBlock(QuadMesh, new Vector2(0.435f + i + 1 - (Settings.WorldSizeHalf + i + 1) * deltaX, Settings.WorldSizeHalf), BorderMaterial1, -1, 180, 0, 2.05f, 2.05f);

                            DrawBlock(QuadMesh, new Vector2(0.435f + i - (Settings.WorldSizeHalf + i) * deltaX, Settings.WorldSizeHalf + 0.5f + 3.02f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                            DrawBlock(QuadMesh, new Vector2(0.435f + i - (Settings.WorldSizeHalf + i) * deltaX, Settings.WorldSizeHalf + 0.5f + 6.04f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                        }
                        else
                        {
                            DrawBlock(QuadMesh, new Vector2(0.425f + i - (Settings.WorldSizeHalf + i) * deltaX, Settings.WorldSizeHalf + 0.5f + 1.51f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                            DrawBlock(QuadMesh, new Vector2(0.425f + i - (Settings.WorldSizeHalf + i) * deltaX, Settings.WorldSizeHalf + 0.5f + 4.53f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                            DrawBlock(QuadMesh, new Vector2(0.425f + i - (Settings.WorldSizeHalf + i) * deltaX, Settings.WorldSizeHalf + 0.5f + 7.55f), BorderMaterial1, -3, 180, 0, 2.05f, 2.05f);
                        }
                    }
                }
            }

            //left
            if (LocalPlayer.WorldPosition.x <= -Settings.WorldSizeHalf + visSizeH + 1)
            {
                for (int i = -Settings.WorldSizeHalf - 11; i < Settings.WorldSizeHalf + 9; i++)
                {
                    if (i >= stripBottom && i <= stripTop)
                    {
                        if (i % 2 == 0)
                        {
                            DrawBlock(QuadMesh, new Vector2(-Settings.WorldSizeHalf - 1 - 0.29f, i), BorderMaterial1, -2, 0, 0, 2, 2);
                            DrawBlock(QuadMesh, new Vector2(-Settings.WorldSizeHalf - 1 - 0.29f - 2.55f, i + 0.5f), BorderMaterial1, -2, 0, 0, 2, 2);
                        }
                        else
                        {
                            DrawBlock(QuadMesh, new Vector2(-Settings.WorldSizeHalf - 1 - 0.14f - 1, i + 2), BorderMaterial1, -2, 180, 0, 2, 2);
                            DrawBlock(QuadMesh, new Vector2(-Settings.WorldSizeHalf - 1 - 0.14f - 1 - 2.55f, i + 2.5f), BorderMaterial1, -2, 180, 0, 2, 2);
                        }
                    }
                }
            }

            //right
            if (LocalPlayer.WorldPosition.x >= Settings.WorldSizeHalf - visSizeH - 1)
            {
                for (int i = -Settings.WorldSizeHalf - 9; i < Settings.WorldSizeHalf + 9; i++)
                {
                    if (i >= stripBottom && i <= stripTop)
                    {
                        if (i % 2 == 0)
                        {
                            DrawBlock(QuadMesh, new Vector2(Settings.WorldSizeHalf + 1 - (Settings.WorldSize + 1) * deltaX - 0.43f, i - 0.5f), BorderMaterial1, -2, 180, 0, 2, 2);
                            DrawBlock(QuadMesh, new Vector2(Settings.WorldSizeHalf + 1 - (Settings.WorldSize + 1) * deltaX - 0.43f + 2.52f, i), BorderMaterial1, -2, 180, 0, 2, 2);
                        }
                        else
                        {
                            DrawBlock(QuadMesh, new Vector2(Settings.WorldSizeHalf + 1 - (Settings.WorldSize + 1) * deltaX - 0.6f + 1, i + 1.5f), BorderMaterial1, -2, 0, 0, 2, 2);
                            DrawBlock(QuadMesh, new Vector2(Settings.WorldSizeHalf + 1 - (Settings.WorldSize + 1) * deltaX - 0.6f + 1 + 2.52f, i + 2), BorderMaterial1, -2, 0, 0, 2, 2);
                        }
                    }
                }
            }
        }


        // Tails are drawn at alpha 0.2 by scanning the box plus one row above and below, limited
        // to the visible window.
        if (!Settings.HideTail)
        {
            for (int k = 0; k < Settings.PlayersCount; k++)
            {
                Player player = Players[k];
                if (player.IsAlive && player.Steps > 0)
                {
                    for (int i = player.BottomLeftEdge.X; i <= player.TopRightEdge.X; i++)
                    {
                        for (int j = player.BottomLeftEdge.Y - 1; j <= player.TopRightEdge.Y + 1; j++)
                        {
                            if (i >= _x1 && i <= _x2 && j >= _y1 && j <= _y2)
                            {
                                int tailStatus = player.Tail[i, j];
                                if (tailStatus > 0)
                                {
                                    Vector2 pt = ApplyOffset(i, j);

                                    if (i % 2 == 0)
                                    {
                                        DrawBlock(QuadMesh, new Vector2(pt.x - i * deltaX, pt.y), TailMaterialsH[player.TrailColorId], -3, 0, 0.2f, scaleX, scaleY);
                                    }
                                    else
                                    {
                                        DrawBlock(QuadMesh, new Vector2(pt.x - i * deltaX, pt.y - 0.5f), TailMaterialsH[player.TrailColorId], -3, 0, 0.2f, scaleX, scaleY);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        for (int i = 0; i < Settings.PlayersCount; i++)
        {
            Player player = Players[i];
            if (player.IsAlive)
            {
                int x = player.MapPosition.X;
                int y = player.MapPosition.Y;

                if (x >= _x1 && x <= _x2 && y >= _y1 && y <= _y2)
                {

                    // Heads are drawn at 1.2 times the player's Scale, at z -8 above the grid.
                    DrawBlock(QuadMesh, new Vector2(player.WorldPosition.x - deltaX * (player.WorldPosition.x + Settings.WorldSizeHalf), player.WorldPosition.y), player.FaceMaterial, -8, 0, 0, player.Scale * 1.2f, player.Scale * 1.2f);
                    //Update nickname
                    if (frameCounter == 0)
                    {
                        // Name labels are refreshed only on frames where Move has just reset
                        // frameCounter, and are shown only for bots within the view.
                        if ((Mathf.Abs(player.WorldPosition.x - LocalPlayer.WorldPosition.x) <= visSizeH &&
                            Mathf.Abs(player.WorldPosition.y - LocalPlayer.WorldPosition.y) <= visSizeV) || Settings.DebugRenderInvisible)
                        {
                            if (!player.IsLocal)
                            {
                                player.NameText.transform.position = new Vector2(player.WorldPosition.x - deltaX * (player.WorldPosition.x + Settings.WorldSizeHalf), player.WorldPosition.y) + Vector2.up;
                                player.NameText.transform.position = new Vector3(player.NameText.transform.position.x, player.NameText.transform.position.y, -7.0f);
                                player.NameText.SetActive(true);
                            }
                        }
                        else
                        {
                            player.NameText.SetActive(false);
                        }
                    }
                }
            }
        }


        //Update camera

        if (LocalPlayer != null)
        {
            // The camera follows the local player with the column squeeze applied.
            Camera.main.transform.position = new Vector3(LocalPlayer.WorldPosition.x - deltaX * (LocalPlayer.WorldPosition.x + Settings.WorldSizeHalf), LocalPlayer.WorldPosition.y, Settings.CamZ);
        }

        // The zoom eases by ZoomSpeed * deltaTime of the remaining gap each frame and stops within
        // 0.1. With a gap of 4, ZoomSpeed 2 and 60 frames per second, the first step is about
        // 0.13. The view half-sizes are recomputed on every step.
        float delta = Camera.main.orthographicSize - nextSize;
        if (Mathf.Abs(delta) > 0.1)
        {
            float move = delta * Time.deltaTime * Settings.ZoomSpeed;
            Camera.main.orthographicSize = Camera.main.orthographicSize - move;
            RecViewportSize();
        }
    }
    /// <summary>
    /// Start a new game or restart the current one
    /// </summary>
    private void RestartGame()
    {
        // Starts a round for the local player on the current map: applies controls, counts a game
        // played, resets the round counters and spawns the player.
        SetControls();

        LevelStartTime = Time.time;
        KilledCount = 0;
        KillsText.text = KilledCount.ToString();
        KilledHimself = 0;

        GamesPlayed++;

        PostIndicator(Events.StartLevel, GamesPlayed.ToString(), LastTimePlayed, StringEmpty, StringEmpty, StringEmpty);

        CurrentScore = 0.0f;
        MaxLevelScore = 0.0f;

        StartPlayer(LocalPlayer);
        StartCamera();
    }

    private void StartTournament()
    {
        GetBest();
        RestartGame();
    }

    private void StartBigger()
    {
        FromTitleToGameUI();
        // The flag is set before StartTournament so the spawn inside RestartGame gets the larger
        // base.
        StartingBigger = true;
        StartTournament();
    }

    /// <summary>
    /// Fills the leaderboard from SortedPlayers, skipping dead and zero-score players, up to
    /// ScorePanelsCount rows. Bar targets are -(score / maxScore) * ScoreBarSize, so the leader's
    /// bar is the longest.
    /// </summary>
    private void UpdateLeaderboard(float maxScore)
    {
        int j = 0;
        for (int i = 0; i < Settings.PlayersCount; i++)
        {
            Player player = SortedPlayers[i];
            if (player.IsAlive && player.Score != 0)
            {
                float per = player.Score / maxScore;
                float x = -(per * Settings.ScoreBarSize);
                _newSizes[j] = (x);
                ScoreValuesImages[j].sprite = PlashesSprites[player.TrailColorId];
                strBuilder.Length = 0;
                strBuilder.Capacity = 256;

                ScorePctText[j].text = player.Score.ToString();

                if (player.IsLocal && player.Name.Equals("nickname"))
                {
                    ScoreValuesText[j].text = Settings.DefNicknameShown;
                }
                else
                {
                    // A shortened name is picked by score fraction: 100 percent gives
                    // NameShorter[9] and 50 percent gives [4]. Below 10 percent the index is -1
                    // and the row keeps its previous text.
                    int id = (int)(per * 10) - 1;
                    if (id >= 0 && id < 10)
                    {
                        try
                        {
                            ScoreValuesText[j].text = player.NameShorter[id];
                        }
                        catch (Exception e)
                        {
                            ScoreValuesText[j].text = player.Name;
                        }
                    }
                }
                j++;
                if (j >= Settings.ScorePanelsCount)
                {
                    break;
                }
            }
        }
        // Unused rows lose their text, but their bar targets stay as they were.
        if (j < Settings.ScorePanelsCount)
        {
            for (int i = j; i < Settings.ScorePanelsCount; i++)
            {
                ScoreValuesText[i].text = string.Empty;
                ScorePctText[i].text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Set player to the end of leaderboard
    /// </summary>
    private void LoseRank(Player player)
    {
        // Moves the player to the end of SortedPlayers, shifting the entries after it up by one.
        for (int i = 0; i < Settings.PlayersCount; i++)
        {
            if (player == SortedPlayers[i])
            {
                for (int j = i; j < Settings.PlayersCount - 1; j++)
                {
                    SortedPlayers[j] = SortedPlayers[j + 1];
                }
                SortedPlayers[Settings.PlayersCount - 1] = player;
                break;
            }
        }
    }

    /// <summary>
    /// Re-sorts a single player: it is removed, then inserted before the first entry with a
    /// strictly lower score, so ties keep the earlier entry ahead. With scores 5, 3, 1 and 0, a new
    /// score of 4 lands at index 1.
    /// </summary>
    private void UpdateRanks(Player player)
    {
        if (Settings.NoScore)
        {
            return;
        }
        LoseRank(player);

        for (int i = 0; i < Settings.PlayersCount; i++)
        {
            float maxScore = SortedPlayers[i].Score;
            if (player.Score > maxScore)
            {
                for (int j = Settings.PlayersCount - 1; j > i; j--)
                {
                    SortedPlayers[j] = SortedPlayers[j - 1];
                }
                SortedPlayers[i] = player;
                break;
            }
        }


        // The leader's score scales every bar.
        UpdateLeaderboard(SortedPlayers[0].Score);
    }


    private void UpdateScore(Player player)
    {
        if (Settings.NoScore)
        {
            return;
        }
        // The score is captured cells as a percent of the grid, rounded to one decimal; 250 of
        // 10000 cells gives 2.5.
        player.Score = (float)Math.Round((player.BlocksCaptured / 1.0f / BlocksTarget) * 100, 1);


        UpdateRanks(player);

        float newSize = player.Score * Settings.ScoreBarSize / 100;

        if (player.IsLocal)
        {
            CurrentScore = player.Score;

            // MaxLevelScore keeps the round's peak. Best scores per mode are raised in memory here
            // and saved later by SavePlayerInfo.
            if (CurrentScore > MaxLevelScore)
            {
                MaxLevelScore = CurrentScore;
            }

            // Capturing the whole grid shows the win panel.
            if (CurrentScore >= 100.0f)
            {
                GameWonPanel.SetActive(true);
            }

            strBuilder.Length = 0;
            strBuilder.Capacity = 64;
            strBuilder.Append(player.Score);
            strBuilder.Append("%");


            ScoreValueLocalText.text = strBuilder.ToString();
            if (MaxLevelScore > BestScore())
            {
                if (GameMode == 0)
                {
                    BestScoreClassic = MaxLevelScore;
                }
                else
                {
                    BestScoreExtreme = MaxLevelScore;
                }
            }
        }
    }

    float[] _newSizes = new float[Settings.ScorePanelsCount];

    /// <summary>
    /// Moves each bar a tenth of its remaining gap per frame while the gap is at least 4 units, so
    /// a gap of 100 shrinks to 90, 81 and so on until it drops below 4.
    /// </summary>
    private void UpdateScoreSmooth()
    {
        for (int i = 0; i < Settings.ScorePanelsCount; i++)
        {
            var newSize = _newSizes[i];
            float vx = ScoreValues[i].anchoredPosition.x;
            float delta = newSize - vx;

            if (delta >= 4 || delta <= -4)
            {
                float delta2 = delta / 10;
                ScoreValues[i].anchoredPosition = new Vector2(vx + delta2, ScoreValues[i].anchoredPosition.y);
            }
        }
    }

    #endregion
    #region UI
    public void ShowTitleUI()
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);
    }

    /// <summary>
    /// Reports the achievement for 5, 25, 50, 75 or 100 the first time that amount is seen, keyed
    /// in PlayerPrefs by ach_ plus the amount. The key is set even when the report is skipped
    /// because no one is logged in, so the report is not retried.
    /// </summary>
    public void ShowAchievement(int amount)
    {
        string key = "ach_" + amount;

        if (PlayerPrefs.GetInt(key, 0) == 0)
        {
            if (amount == 5)
            {
                ReportAchievement(0);
            }
            else if (amount == 25)
            {
                ReportAchievement(1);
            }
            else if (amount == 50)
            {
                ReportAchievement(2);
            }
            else if (amount == 75)
            {
                ReportAchievement(3);
            }
            else if (amount == 100)
            {
                ReportAchievement(4);
            }
            PlayerPrefs.SetInt(key, 1);
        }
    }

    /// <summary>
    /// Stores the last kills and last score, then saves the best kills and best scores.
    /// </summary>
    private void SavePlayerInfo()
    {
        GameData.LastKills = KilledCount;
        GameData.LastScoreClassic = MaxLevelScore;

        SaveBestKills();
        SaveBestScore();
    }

    /// <summary>
    /// Switch screens
    /// </summary>
    public void FromGameToTitleUI(bool isLimitTimeGame = false)
    {
        // Hides the in-game UI, saves results and queues GameOver with the current game type.
        JoystickUI.SetActive(false);
        GameUI.SetActive(false);
        SavePlayerInfo();

        Debug.Log("GameOver");
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<GameType>(EventEnums.GameOver, _curGameType));
    }

    /// <summary>
    /// Coroutine that counts a Text from its current integer value up or down to score, one step at
    /// a time over execTime seconds, after startingDelay. Counting from 10 to 20 over 1 second
    /// waits 0.1 seconds per step. The text must parse as an integer.
    /// </summary>
    IEnumerator IAddCounter(int score, Text text, float execTime = 1.0f, float startingDelay = 0.0f)
    {
        int startingScore = int.Parse(text.text);
        bool add = score >= startingScore;
        int delta = Math.Abs(score - startingScore);
        if (delta == 0)
        {
            yield return new WaitForSeconds(execTime + startingDelay);
        }
        else
        {
            float DeltaTime = execTime / delta;
            yield return new WaitForSeconds(startingDelay);
            if (add)
            {
                for (int i = startingScore + 1; i <= score; i++)
                {
                    yield return new WaitForSeconds(DeltaTime);
                    text.text = i + string.Empty;
                }
            }
            else
            {
                for (int i = startingScore - 1; i >= score; i--)
                {
                    yield return new WaitForSeconds(DeltaTime);
                    text.text = i + string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Hides both joysticks, then shows the one the scheme needs, anchored to the bottom-left or
    /// bottom-right corner: the arrow joystick for 1 or 2, the analog one for the GameConfig
    /// joystick ids. Schemes outside 1 to 4 show neither.
    /// </summary>
    void SetControls()
    {
        JoystickArrow.SetActive(false);
        JoystickAnalog.SetActive(false);
        if (ControlType > 0 && ControlType < 5)
        {
            if (ControlType == 1) //Left Joystick
            {
                JoystickArrow.SetActive(true);
                RectTransform rtHand = JoystickArrow.GetComponent<RectTransform>();
                rtHand.anchorMin = Vector2.zero;
                rtHand.anchorMax = Vector2.zero;
                rtHand.anchoredPosition = new Vector2(200, 200);
            }
            else if (ControlType == 2) //Right Joystick
            {
                JoystickArrow.SetActive(true);
                RectTransform rtHand = JoystickArrow.GetComponent<RectTransform>();
                rtHand.anchorMin = new Vector2(1, 0);
                rtHand.anchorMax = new Vector2(1, 0);
                rtHand.anchoredPosition = new Vector2(-330, 330);
            }
            else if (ControlType == GameConfig.JoyStickLeftControl) //Left Joystick2
            {
                JoystickAnalog.SetActive(true);
                RectTransform rtHandler = JoystickAnalog.GetComponent<RectTransform>();
                rtHandler.anchorMin = Vector2.zero;
                rtHandler.anchorMax = Vector2.zero;
                rtHandler.anchoredPosition = new Vector2(200, 200);
            }
            else if (ControlType == GameConfig.JoyStickRightControl) //Right Joystick2
            {
                JoystickAnalog.SetActive(true);
                RectTransform rtHandler = JoystickAnalog.GetComponent<RectTransform>();
                rtHandler.anchorMin = new Vector2(1, 0);
                rtHandler.anchorMax = new Vector2(1, 0);
                rtHandler.anchoredPosition = new Vector2(-200, 200);
            }
        }
    }

    public void FromTitleToGameUI()
    {
        JoystickUI.SetActive(true);
        GameUI.SetActive(true);
    }

    /// <summary>
    /// Saves the chosen skin and closes the skins screen.
    /// </summary>
    public void UISkinSelected()
    {
        SkinsUI.SetActive(false);
        SaveSkins();
        Analytics.CustomEvent("skin_set", new Dictionary<string, object> { { "skin", SelectedAvatorId } });
    }
    #endregion
    #region GameServices

    public void InitGameServices()
    {
        FirstLogin();
    }

    /// <summary>
    /// Signs in through Unity's Social API. A failure is remembered in PlayerPrefs as declined,
    /// which stops FirstLogin from trying again in later sessions. AttempedToLoginToday is static
    /// and lasts for the life of the process.
    /// </summary>
    private void Authenticate()
    {
        Social.localUser.Authenticate(success =>
        {
            LoggedIn = success;
            if (!success)
            {
                PlayerPrefs.SetInt("declined_play_services", 1);
            }
            AttempedToLoginToday = true;
        });
    }

    public void FirstLogin()
    {
        int declined = PlayerPrefs.GetInt("declined_play_services", 0);
        if (declined == 1)
        {
            return;
        }

        // After a failed attempt in this process, no automatic retry is made.
        if (AttempedToLoginToday && !LoggedIn)
        {
            return;
        }

        Authenticate();
    }

    public void RequestedLogin()
    {
        Authenticate();
    }

    private string leaderboard()
    {
        if (GameMode == 0) return leaderboard0;
        return leaderboard1;
    }

    /// <summary>
    /// Reports only when logged in, and to the leaderboard of the current mode.
    /// </summary>
    public void ReportScore(long score)
    {
        if (!LoggedIn)
        {
            return;
        }

        Social.ReportScore(score, leaderboard(), (bool success) =>
        {
        });
    }

    public void ReportAchievement(int id)
    {
        if (!LoggedIn)
        {
            return;
        }

        string ID = achievements[id];

        Social.ReportProgress(ID, 100.0f, (bool success) =>
        {
        });
    }

    public void GetBest()
    {
        BeatScoreForCoins = 0;
        TodaysBestText.text = string.Empty;
    }
    /// <summary>
    /// When not logged in, this asks to sign in, and a success clears the declined flag so
    /// FirstLogin works again.
    /// </summary>
    public void ShowLeaderboard()
    {
        if (!LoggedIn)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                LoggedIn = success;
                if (success)
                {
                    PlayerPrefs.SetInt("declined_play_services", 0);
                }
            });
        }
    }

    #endregion
    #region Economics

    public void OnCoinsPurchased(int coins)
    {
        AddCoins(coins);
    }

    /// <summary>
    /// Records ad removal as bought, hides its purchase button and removes the banner.
    /// </summary>
    public void OnAdsRemoved()
    {
        NoAds = true;
        SaveNoAds();
        ActivatePurchasedButtons();
        RemoveBanner();

        PostIndicator(Events.Purchased, StringEmpty, StringEmpty, StringEmpty, StringEmpty, StringEmpty);
        Analytics.CustomEvent("purchased");
    }

    public void OnDoubleCoinsPurchased()
    {
        Coins2X = true;
        SaveCoins2X();
        ActivatePurchasedButtons();
        Analytics.CustomEvent("purchased");
    }

    /// <summary>
    /// Item 0 removes ads and item 1 doubles coins, and each is bought only if not already owned;
    /// higher ids are consumables, passed on as id - 1.
    /// </summary>
    public void UIPurchaseItem(int id)
    {
        Analytics.CustomEvent("purchase_intent", new Dictionary<string, object> { { "item", id } });
        if (id == 0)
        {
            if (!NoAds)
            {
                IAP.Instance.BuyRemoveAds();
            }
        }
        else if (id == 1)
        {
            if (!Coins2X)
            {
                IAP.Instance.BuyDoubleCoins();
            }
        }
        else
        {
            IAP.Instance.BuyConsumable(id - 1);
        }
    }


    public void UIRestorePurchases()
    {
        IAP.Instance.RestorePurchases();
    }

    #endregion


    /// <summary>
    /// Turns a pointer position into plannedDirection for the current scheme, where zero means no
    /// change. Analog joysticks and swipe produce a free direction, tap turning gives only
    /// right-angle turns, and other schemes leave it at zero.
    /// </summary>
    private void OnPointerMoved(Vector2 pos)
    {
        plannedDirection = Vector2.zero;
        // 使用虚拟摇杆系列
        if (ControlType != _TapControl && ControlType > 2 || ControlType == GameConfig.SwipeControl)
        {
            Vector2 joystickDir = new Vector2(0, 1);
            // 虚拟摇杆
            if (ControlType != GameConfig.SwipeControl)
            {
                // 世界坐标转本地坐标
                RectTransformUtility.ScreenPointToLocalPointInRectangle(this.JoystickAnalogTransform, pos, null, out joystickDir);
                // The pointer is converted into the joystick's local space; its angle from the
                // right, negated below the centre, becomes the heading.
                joystickDir = this.transform.TransformPoint(joystickDir);
                float angle = Vector3.Angle(joystickDir, Vector2.right);
                float befTransformAngle = angle;
                if (joystickDir.y < 0)
                {
                    befTransformAngle = -angle;
                }
                // The handle follows the pointer up to rotVector.x (92) units from the centre and
                // is pinned to that circle beyond it.
                if (Vector2.Distance(Vector2.zero, joystickDir) <= rotVector.x)
                {
                    JoystickHandlerTransform.anchoredPosition = joystickDir;
                }
                else
                {
                    JoystickHandlerTransform.anchoredPosition = Quaternion.Euler(0, 0, befTransformAngle) * rotVector;
                }

                joystickDir = this.JoystickHandlerTransform.anchoredPosition;

                // The heading is a unit vector at the pointer's angle, whatever the drag length.
                plannedDirection = Quaternion.Euler(0, 0, befTransformAngle) * Vector2.right;
            }
            // 滑动
            else
            {
                // 点击的点转世界坐标
                Vector2 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, Camera.main.nearClipPlane));
                Vector2 curPos = Camera.main.ScreenToWorldPoint(new Vector3(this.startPos.x, this.startPos.y, Camera.main.nearClipPlane));

                // Swipes shorter than 0.45 world units on both axes are ignored. A swipe starts at
                // the finger's first point, and the swipe handler moves startPos to the last
                // accepted point, so each direction is measured from there.
                if (ControlType == GameConfig.SwipeControl)
                {
                    // 防止出现滑动方向歪歪
                    float threshold = 0.45f;
                    float dx = worldPos.x - curPos.x;
                    float dy = worldPos.y - curPos.y;
                    if (Mathf.Abs(dx) < threshold && Mathf.Abs(dy) < threshold)
                    {
                        return;
                    }
                }

                float angle = Vector3.Angle((worldPos - curPos), Vector2.right);
                if (worldPos.y < curPos.y)
                {
                    joystickDir = new Vector2(0, -1);
                }

                // The swipe heading is the normalized world-space vector from startPos to the
                // pointer.
                plannedDirection = (worldPos - curPos);
                plannedDirection.Normalize();
            }
        }
        else if (ControlType == _TapControl)
        {
            // Tap turning compares the tap with the head's drawn position and turns only at right
            // angles. While moving sideways, a tap more than 0.15 units above or below turns up or
            // down; while moving vertically, a tap that far to one side turns that way.
            Vector2 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, Camera.main.nearClipPlane));
            Vector2 curPos = new Vector2(LocalPlayer.WorldPosition.x - deltaX * (LocalPlayer.WorldPosition.x + Settings.WorldSizeHalf), LocalPlayer.WorldPosition.y);
            float threshold = 0.15f;
            float dx = worldPos.x - curPos.x;
            float dy = worldPos.y - curPos.y;

            if (LocalPlayer.Direction == Vector2.left || LocalPlayer.Direction == Vector2.right)
            {
                if (dy > threshold)
                {
                    plannedDirection = Vector2.up;
                }
                else if (dy < -threshold)
                {
                    plannedDirection = Vector2.down;
                }
            }
            else if (LocalPlayer.Direction == Vector2.up || LocalPlayer.Direction == Vector2.down)
            {
                if (dx > threshold)
                {
                    plannedDirection = Vector2.right;
                }
                else if (dx < -threshold)
                {
                    plannedDirection = Vector2.left;
                }
            }
        }
    }

    /// <summary>
    /// Subscribes to the EasyTouch swipe start, move and end events.
    /// </summary>
    private void InitInput()
    {
        EasyTouch.On_SwipeStart += EasyTouchOnOnSwipeStart;
        EasyTouch.On_Swipe += EasyTouchOnOnSwipe;
        EasyTouch.On_SwipeEnd += EasyTouchOnOnSwipeEnd;
    }

    /// <summary>
    /// Analog handles spring back to the centre when the drag ends.
    /// </summary>
    private void EasyTouchOnOnSwipeEnd(Gesture gesture)
    {
        // 虚拟摇杆回位
        if (ControlType == GameConfig.JoyStickLeftControl || ControlType == GameConfig.JoyStickRightControl)
        {
            JoystickHandlerTransform.anchoredPosition = Vector2.zero;
        }
    }

    /// <summary>
    /// A non-zero direction becomes the local heading, and the swipe's reference point moves to the
    /// current position.
    /// </summary>
    private void EasyTouchOnOnSwipe(Gesture gesture)
    {
        OnPointerMoved(gesture.position);
        if (plannedDirection != Vector2.zero)
        {
            LocalPlayer.NextDirection = plannedDirection;
            startPos = gesture.position;
        }
    }

    private void EasyTouchOnOnSwipeStart(Gesture gesture)
    {
        startPos = gesture.startPosition;
    }

    void CheckSwipe()
    {
    }

    /// <summary>
    /// Picks an owned cell uniformly by drawing an index below BlocksCaptured and walking the box
    /// until that cell is reached. If BlocksCaptured is 0, or larger than the owned cells found,
    /// the spawn centre is returned instead.
    /// </summary>
    public Point RandomPointInBase(Player player)
    {
        int randomized = UnityEngine.Random.Range(0, player.BlocksCaptured);

        int n = 0;
        for (int i = player.BottomLeftEdge.X; i <= player.TopRightEdge.X; i++)
        {
            for (int j = player.BottomLeftEdge.Y; j <= player.TopRightEdge.Y; j++)
            {
                if (Map[i, j].Owner == player)
                {
                    if (randomized == n)
                    {
                        return new Point(i, j);
                    }
                    n++;
                }
            }
        }

        if (Settings.DebugWorld)
        {
            Debug.Log("oops1");
        }

        return player.StartPosition;
    }

    /// <summary>
    /// Nearest owned cell by squared distance, or (0, 0) when the player owns nothing in its box.
    /// </summary>
    public Point ClosestPointInBase(Player player)
    {
        Point result = new Point(0, 0);

        float minDist = int.MaxValue;

        Vector2 playerPos = new Vector2(player.MapPosition.X, player.MapPosition.Y);

        for (int i = player.BottomLeftEdge.X; i <= player.TopRightEdge.X; i++)
        {
            for (int j = player.BottomLeftEdge.Y; j <= player.TopRightEdge.Y; j++)
            {
                if (Map[i, j].Owner == player)
                {
                    Vector2 cellPos = new Vector2(i, j);

                    float dist = (playerPos - cellPos).sqrMagnitude;

                    if (dist < minDist)
                    {
                        minDist = dist;
                        result.X = i;
                        result.Y = j;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Cell to world: subtracts half the grid size (integer division), so on a 100-cell grid cell
    /// (0, 0) is at (-50, -50).
    /// </summary>
    private Vector2 ApplyOffset(int x, int y)
    {
        return new Vector2(x - Settings.WorldSize / 2, y - Settings.WorldSize / 2);
    }

    private Vector2 ApplyOffset(Vector2 pos)
    {
        return new Vector2(pos.x - Settings.WorldSize / 2, pos.y - Settings.WorldSize / 2);
    }

    private Vector2 ApplyOffset(Point pos)
    {
        return new Vector2(pos.X - Settings.WorldSize / 2, pos.Y - Settings.WorldSize / 2);
    }

    /// <summary>
    /// World to cell: adds half the grid size and truncates toward zero, so on a 100-cell grid x
    /// -50.5 still maps to column 0 and x 49.9 to column 99.
    /// </summary>
    private Point WorldToMap(float x, float y)
    {
        return new Point((int)(x + Settings.WorldSize / 2), (int)(y + Settings.WorldSize / 2));
    }

    private Point WorldToMap(Vector2 pos)
    {
        return new Point((int)(pos.x + Settings.WorldSize / 2), (int)(pos.y + Settings.WorldSize / 2));
    }

    /// <summary>
    /// Gives random bots pictures and names. Without cached friends, half the players get one of 34
    /// built-in heads. With friends, a third get built-in heads, and up to a third, or four fifths
    /// of the friend count if that is fewer, get a friend's name and photo. randomIndexPool stops a
    /// bot being picked twice, friend.show stops a friend being used twice, and the picking loops
    /// retry until they succeed.
    /// </summary>
    public void ChangePlayerName()
    {
        ChangeLocalPlayerInfo();
        if (FBFriends.myFriends.Count == 0)
        {
            FBFriends.LoadFriendsFromCache();
        }

        FBFriends.CleanShowStatus();
        int DefaultHeadCount = Settings.PlayersCount / 2;
        int FriendCount = 0;
        if (FBFriends.myFriends.Count > 0)
        {
            DefaultHeadCount = Settings.PlayersCount / 3;
            FriendCount = Math.Min(Settings.PlayersCount / 3, FBFriends.myFriends.Count * 4 / 5);
        }
        Debug.Log("[FBFriends] DefaultHeadCount:" + DefaultHeadCount + " FriendCount:" + FriendCount);

        List<int> randomIndexPool = new List<int>();
        for (int i = 0; i < DefaultHeadCount; i++)
        {
            int friendIndex = UnityEngine.Random.Range(0, 34);
            int playerIndex = UnityEngine.Random.Range(0, Players.Length);
            if (Players[playerIndex] == null)
            {
                Debug.Log("[FBFriends] " + (Players[playerIndex] == null ? "null" : "normal") + " friendIndex:" + friendIndex + "(" + FBFriends.myFriends.Count + ")  Player Index:" + playerIndex + "(" + randomIndexPool.Count + ")");
            }
            while (Players[playerIndex] == null || Players[playerIndex].IsLocal || randomIndexPool.Contains(playerIndex))
            {
                playerIndex = UnityEngine.Random.Range(0, Players.Length);
            }
            Debug.Log("[FBFriends] defaultHeadIndex:" + friendIndex + "(34)  Player Index:" + playerIndex);

            randomIndexPool.Add(playerIndex);
            StartCoroutine(LoadDefaultHeadImage(playerIndex, friendIndex));
        }
        for (int i = 0; i < FriendCount; i++)
        {
            //match HeadImage and Player
            int friendIndex = UnityEngine.Random.Range(0, FBFriends.myFriends.Count);
            int playerIndex = UnityEngine.Random.Range(0, Players.Length);

            FriendData friend = FBFriends.myFriends[friendIndex];
            if (friend == null || Players[playerIndex] == null)
            {
                Debug.Log("[FBFriends] " + (friend == null ? "null" : "normal") + " " + (Players[playerIndex] == null ? "null" : "normal") + " friendIndex:" + friendIndex + "(" + FBFriends.myFriends.Count + ")  Player Index:" + playerIndex + "(" + randomIndexPool.Count + ")");
            }
            while (friend == null || Players[playerIndex] == null || friend.show == true || Players[playerIndex].IsLocal == true || randomIndexPool.Contains(playerIndex))
            {
                if (friend == null || friend.show == true)
                {
                    friendIndex = UnityEngine.Random.Range(0, FBFriends.myFriends.Count);
                }

                playerIndex = UnityEngine.Random.Range(0, Players.Length);
                friend = FBFriends.myFriends[friendIndex];
            }
            randomIndexPool.Add(playerIndex);

            Player player = Players[playerIndex];
            friend.show = true;
            player.Name = friend.name;
            player.NameText.GetComponent<TextMesh>().text = player.Name;
            StartCoroutine(LoadFriendImage(playerIndex, friend.url));
        }
    }

    /// <summary>
    /// After a 0.1 second wait, loads built-in head f plus the index and draws it over the
    /// photo_60_bg frame.
    /// </summary>
    IEnumerator LoadDefaultHeadImage(int playerIndex, int defaultHeadIndex)
    {
        yield return new WaitForSeconds(0.1f);
        Sprite image = Resources.Load<Sprite>("f" + defaultHeadIndex);
        Sprite imageBg = Resources.Load<Sprite>("photo_60_bg");
        Players[playerIndex].FaceMaterial.mainTexture = this.CombineTexture(imageBg.texture, image.texture);
    }

    /// <summary>
    /// Only when the player has no avatar chosen (-1) and a stored image URL exists is the local
    /// head replaced with that image.
    /// </summary>
    void ChangeLocalPlayerInfo()
    {
        if (GameData.LocalPlayerAvatorId != -1)
        {
            return;
        }

        Debug.Log("[FBFriends] ChangeLocalPlayerInfo");
        for (int i = 0; i < Players.Length; i++)
        {
            if (Players[i].IsLocal)
            {
                string url = GameData.MyFBImage;

                Debug.Log("[FBFriends] ChangeLocalPlayerInfo MeUrl:" + url);

                if (url != string.Empty)
                {
                    StartCoroutine(LoadLocalPlayerImage(url));
                }
                break;
            }
        }
    }

    /// <summary>
    /// Downloads an image with WWW into a placeholder texture, which LoadImageIntoTexture resizes
    /// to the image, and draws it over the photo_80_bg frame on the local head.
    /// </summary>
    IEnumerator LoadLocalPlayerImage(string url)
    {
        var texture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
        WWW localFile = new WWW(url);
        yield return localFile;
        localFile.LoadImageIntoTexture(texture);
        localFile.Dispose();
        if (texture)
        {
            Sprite image = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            for (int i = 0; i < Players.Length; i++)
            {
                if (Players[i].IsLocal)
                {
                    Sprite imageBg = Resources.Load<Sprite>("photo_80_bg");
                    Players[i].FaceMaterial.mainTexture = this.CombineTexture(imageBg.texture, image.texture);
                    Players[i].ShadowMaterial.mainTexture = SmallOrigamisShadows[0];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same download for a friend's photo, placed on the given bot over the photo_60_bg frame.
    /// </summary>
    IEnumerator LoadFriendImage(int playerIndex, string url)
    {
        var texture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
        WWW localFile = new WWW(url);
        yield return localFile;
        localFile.LoadImageIntoTexture(texture);
        localFile.Dispose();
        if (texture)
        {
            Sprite image = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            Sprite imageBg = Resources.Load<Sprite>("photo_60_bg");
            Players[playerIndex].FaceMaterial.mainTexture = CombineTexture(imageBg.texture, image.texture);
        }
    }

    /// <summary>
    /// Builds a new texture the size of background with top drawn over it. top starts 2 pixels
    /// right of the horizontal centre and at the bottom row, appears only where background is not
    /// transparent, and is blended by its own alpha. With a background 80 wide and a top 60 wide,
    /// top starts at x 12.
    /// </summary>
    public Texture2D CombineTexture(Texture2D background, Texture2D top)
    {
        var width = background.width;
        var height = background.height;
        var topWidth = top.width;
        var topHeight = top.height;

        // middle of background
        var startX = width / 2 - topWidth / 2 + 2;
        var startY = height / 2 - topHeight / 2;
        Debug.Log(startX + ":" + startY);

        var mix = new Texture2D(width, height);
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                Color backgroundPixelColor = background.GetPixel(x, y);

                Color topPixelColor = Color.clear;

                // if is between top position
                if (x >= startX && x <= topWidth + startX && backgroundPixelColor.a > 0)
                {
                    // get color from top texture
                    topPixelColor = top.GetPixel(x - startX, y);
                }

                Color newColor = Color.Lerp(backgroundPixelColor, topPixelColor, topPixelColor.a / 1.0f);
                mix.SetPixel(x, y, newColor);
            }
        }

        mix.Apply();
        return mix;
    }
}
