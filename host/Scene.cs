// What the Unity scene and prefab files would hold, built as far as the game's code needs it: the
// camera, the canvas with every view, Game and the prefabs that Resources.Load asks for. Fields left
// empty here get blank placeholders when the load ends (see the engine stand-in).
using System.Collections.Generic;
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>Loads the scene as the program starts; AppMgr creates itself in the first Awake.</summary>
    public static void Load(int seed = 1)
    {
        // A fixed seed makes Random give the same sequence on every run with the same seed.
        Random.InitState(seed);
        // Everything between BeginLoad and EndLoad belongs to the load; EndLoad fills the fields
        // left empty.
        EngineLoop.BeginLoad();

        // The MainCamera tag is what Camera.main looks for.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        new GameObject("EasyTouch").AddComponent<EasyTouch>();

        BuildGame();
        var canvas = new GameObject("Canvas").transform;
        BuildViews(canvas);
        BuildPrefabs();

        EngineLoop.EndLoad();
        // The first frames: every Start runs and the menu is shown before the player acts.
        EngineLoop.RunFrames(2);
    }

    public static void Unload()
    {
        EngineLoop.Unload();
    }

    /// <summary>
    /// SetParent with false keeps the new object's local position, rotation and scale rather than
    /// its world ones.
    /// </summary>
    static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Creates a child that carries a single component and returns that component, not the
    /// GameObject.
    /// </summary>
    static T Add<T>(Transform parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// Every view gets a child named ViewObject; PlaceLabels and console paths such as
    /// "MainMenu/ViewObject/..." rely on that name.
    /// </summary>
    static T View<T>(Transform canvas, string name) where T : BaseUiView
    {
        var view = Add<T>(canvas, name);
        view.ViewObject = Child(view.transform, "ViewObject");
        return view;
    }

    /// <summary>
    /// Names run from 1: prefix "Hex" and count 3 give Hex1, Hex2 and Hex3, each with a sprite of
    /// the same name.
    /// </summary>
    static GameObject[] Sprites(Transform parent, string prefix, int count)
    {
        return Enumerable.Range(1, count).Select(i =>
        {
            var renderer = Add<SpriteRenderer>(parent, prefix + i);
            renderer.sprite = new Sprite { name = prefix + i };
            return renderer.gameObject;
        }).ToArray();
    }

    static void BuildGame()
    {
        var game = new GameObject("Game").AddComponent<Game>();
        var t = game.transform;

        // The round's UI: score panels, kills, the player's name; and the joystick.
        game.GameUI = Child(t, "GameUI");
        // Three objects per score panel, suffixed 1 to Settings.ScorePanelsCount; none of them is
        // stored in a Game field here.
        for (int i = 1; i <= Settings.ScorePanelsCount; i++)
        {
            Add<Image>(game.GameUI.transform, "ScoreValue" + i);
            Add<Text>(game.GameUI.transform, "ScoreValueText" + i);
            Add<Text>(game.GameUI.transform, "ScorePct" + i);
        }
        game.KillsText = Add<Text>(game.GameUI.transform, "KillsText");
        game.ScoreValueLocalText = Add<Text>(game.GameUI.transform, "ScoreValueLocalText");
        game.LocalNameObject = Add<Text>(game.GameUI.transform, "LocalNameObject");
        game.KilledByMessage = Add<Text>(game.GameUI.transform, "KilledByMessage");
        game.LastKilledByLabel = Child(game.GameUI.transform, "LastKilledByLabel");
        game.LastKilledByText = Add<Text>(game.LastKilledByLabel.transform, "LastKilledByText");
        View<ItemTipView>(game.GameUI.transform, "ItemTipView");

        game.JoystickUI = Child(t, "JoystickUI");
        Child(game.JoystickUI.transform, "JoystickArrow");
        // The console's swipe finds this object by the name JoystickAnalog; renaming it makes
        // swipes start from the screen centre.
        var analog = Child(game.JoystickUI.transform, "JoystickAnalog");
        Child(analog.transform, "JoystickHandler");

        // World art: one hex and one plash sprite per colour.
        game.Hexes = Sprites(Child(t, "Hexes").transform, "Hex", Settings.MaterialsCount);
        game.Plashes = Sprites(Child(t, "Plashes").transform, "Plash", Settings.MaterialsCount);
        // Four cost texts directly under Game, named CostItem1 to CostItem4.
        game.CostItems = Enumerable.Range(1, 4).Select(i => Add<Text>(t, "CostItem" + i)).ToArray();

        // The older title screen's panels start hidden; the quit popup's buttons are wired as the
        // scene wires them.
        foreach (var name in new[] { "QuitPopup", "RatePopup", "NoCoinsPopup", "SkinsUI", "StoreUI", "HelpScreen", "ControlSelectionScreen",
            "GameWonPanel", "CoinsEarnedPanel", "FlyingCoins", "SingleItemBuy", "AvatarPurchasedAnim", "Demo1", "Demo2" })
        {
            // GetField needs a public field on Game with exactly this name; a name without one
            // gives null and SetValue then throws.
            var panel = EngineLoop.MakePlaceholder(name, t);
            panel.SetActive(false);
            typeof(Game).GetField(name).SetValue(game, panel);
        }
        // Because FindActive wants active objects, "click QuitPopup/QuitYesBtn" answers only once
        // the popup has been shown.
        Add<Button>(game.QuitPopup.transform, "QuitYesBtn").onClick.AddListener(game.UIHandleQuitYes);
        Add<Button>(game.QuitPopup.transform, "QuitNoBtn").onClick.AddListener(game.UIHandleQuitNo);

        // Prefabs the inspector hands in: registered as assets, so they stay out of the scene's loop.
        game.TrailLine = new GameObject("TrailLine");
        game.TrailLine.AddComponent<TrailRenderer>();
        Resources.Register("TrailLine", game.TrailLine);
        game.NamePrefab = new GameObject("NamePrefab");
        game.NamePrefab.AddComponent<TextMesh>();
        Resources.Register("NamePrefab", game.NamePrefab);
        // The older skin strip's item, its children in the order Game reads them (child 2 is the lock).
        game.AvatorScrollImagePrefab = new GameObject("AvatorScrollImagePrefab");
        // The Add calls below fix the child order: SkinObject 0, SelectedBg 1, Lock 2, AvatorId 3;
        // reordering them moves the lock.
        var strip = game.AvatorScrollImagePrefab.transform;
        Add<Image>(strip, "SkinObject");
        Add<Image>(strip, "SelectedBg");
        // Lock holds CostShad, which holds Cost.
        Add<Text>(Add<Text>(Child(strip, "Lock").transform, "CostShad").transform, "Cost");
        Add<Text>(strip, "AvatorId");
        Resources.Register("AvatorScrollImagePrefab", game.AvatorScrollImagePrefab);
    }

    static void BuildViews(Transform canvas)
    {
        var menu = View<MainMenu>(canvas, "MainMenu");
        menu.RewardAdBtn = Child(menu.ViewObject.transform, "RewardAdBtn");
        // RewardBtnView and the UITweener it shakes sit on the same object as the button.
        var reward = menu.RewardAdBtn.AddComponent<RewardBtnView>();
        reward.Shake = menu.RewardAdBtn.AddComponent<UITweener>();

        // The home teaser and the menu's native ad stand on the menu; the coin counter in the header.
        View<ChallengeLeftView>(menu.ViewObject.transform, "ChallengeLeftView");
        var mainNative = View<MainFacebookNativeView>(menu.ViewObject.transform, "MainFacebookNativeView");
        mainNative.gameObject.AddComponent<AudienceNetwork.NativeAdHandler>();
        var header = View<UserInfoView>(canvas, "UserInfoView");
        View<CoinView>(header.ViewObject.transform, "CoinView");
        Add<FBFriends>(canvas, "FBFriends");

        var result = View<ResultView>(canvas, "ResultView");
        // The same LoadTime and ProgressTime are set on both result views.
        result.LoadTime = 2f;
        result.ProgressTime = 1f;
        result.LoadDataObj = Child(result.ViewObject.transform, "LoadDataObj");
        result.LoadDataProgressBar = Add<FilledProgressBar>(result.LoadDataObj.transform, "LoadDataProgressBar");
        result.LoadDataText = Add<Text>(result.LoadDataObj.transform, "LoadDataText");
        result.TweenGoldObj = Child(result.ViewObject.transform, "TweenGoldObj");
        // Five coins, Coin1 to Coin5, under TweenGoldObj.
        for (int i = 1; i <= 5; i++)
        {
            Child(result.TweenGoldObj.transform, "Coin" + i);
        }

        View<LimitTimeGameView>(canvas, "LimitTimeGameView");
        var limitResult = View<LimitTimeGameResultView>(canvas, "LimitTimeGameResultView");
        limitResult.LoadTime = 2f;
        limitResult.ProgressTime = 1f;
        limitResult.LoadDataObj = Child(limitResult.ViewObject.transform, "LoadDataObj");
        limitResult.LoadDataProgressBar = Add<FilledProgressBar>(limitResult.LoadDataObj.transform, "LoadDataProgressBar");
        limitResult.LoadDataText = Add<Text>(limitResult.LoadDataObj.transform, "LoadDataText");
        View<UserControlView>(canvas, "UserControlView");

        var shop = View<ShopView>(canvas, "ShopView");
        shop.ChooseTag = Tabs(shop.ViewObject.transform, "ShopTabs", "SkinTab", "GoldTab", "ItemTab");
        // The Facebook photo as a skin shows once the player has logged in.
        var skins = View<SkinMenu>(canvas, "SkinMenu");
        var photo = Add<SkinItem>(skins.ViewObject.transform, "fbPhotoItem");
        // One Image is both the SkinItem's SkinImage and the SkinMenu's photoImage.
        skins.photoImage = photo.SkinImage = photo.gameObject.AddComponent<Image>();
        SkinItemMarks(photo);
        skins.fbPhotoItem = photo.gameObject;
        skins.fbPhotoItem.SetActive(false);
        View<GoldShopView>(canvas, "GoldShopView");
        View<ItemUpgradeView>(canvas, "ItemUpgradeView");
        var settings = View<SettingMenu>(canvas, "SettingMenu");
        var panel = settings.ViewObject.transform;
        settings.BGMSetBtn = Add<StateBtn>(panel, "BGMSetBtn");
        settings.BGMOpenObj = Child(settings.BGMSetBtn.transform, "BGMOpenObj");
        settings.BGMCloseObj = Child(settings.BGMSetBtn.transform, "BGMCloseObj");
        settings.SoundEffectBtn = Add<StateBtn>(panel, "SoundEffectBtn");
        settings.SoundOpenObj = Child(settings.SoundEffectBtn.transform, "SoundOpenObj");
        settings.SoundCloseObj = Child(settings.SoundEffectBtn.transform, "SoundCloseObj");
        settings.LangSelectPanel = Child(panel, "LangSelectPanel");
        // Each name must be a public field on SettingMenu; the nine buttons sit under
        // LangSelectPanel, which is hidden after they are made.
        foreach (var button in new[] { "LangEnBtn", "LangJpBtn", "LangZhtwBtn", "LangPtBtn", "LangDeBtn", "LangSvBtn", "LangRuBtn", "LangKoBtn", "LangFrBtn" })
        {
            typeof(SettingMenu).GetField(button).SetValue(settings, Child(settings.LangSelectPanel.transform, button));
        }
        settings.LangSelectPanel.SetActive(false);
        // The marker of the chosen control layout.
        foreach (var marker in new[] { "LeftSelected", "RightSelected", "MidSelected" })
        {
            // All three markers share a sprite named "selected"; each goes into the SettingMenu
            // field of its own name.
            var image = Add<Image>(panel, marker);
            image.sprite = new Sprite { name = "selected" };
            typeof(SettingMenu).GetField(marker).SetValue(settings, image);
        }
        // LangView is a plain component, not a View, so it has no ViewObject of its own.
        var lang = Add<LangView>(canvas, "LangView");
        var profile = View<UserDetailView>(canvas, "UserDetailView");
        profile.Icon = Add<Image>(profile.ViewObject.transform, "Icon");
        profile.Icon.sprite = new Sprite { name = "photo" };
        View<ChangeNameView>(canvas, "ChangeNameView");
        View<AchievementView>(canvas, "AchievementView");
        var rank = View<LeaderBoardView>(canvas, "LeaderBoardView");
        rank.ChooseTag = Tabs(rank.ViewObject.transform, "RankTabs", "EndlessRankTab", "TimeRankTab", "ItemRankTab");
        View<ChallengeFriendsView>(canvas, "ChallengeFriendsView");

        var help = View<HelpView>(canvas, "HelpView");
        help.HelpDisplays = Enumerable.Range(1, 3).Select(i =>
        {
            var page = Add<Image>(help.ViewObject.transform, "HelpPage" + i);
            page.sprite = new Sprite { name = "help" + i };
            return page.gameObject;
        }).ToArray();

        View<RatingGuideView>(canvas, "RatingGuideView");
        View<ResultRatingView>(canvas, "ResultRatingView");
        View<BgView>(canvas, "BgView");

        // The death and result screens' ad panel starts hidden: a Facebook ad, or the local cross-promotion.
        var native = View<FacebookNativeView>(canvas, "FacebookNativeView");
        native.gameObject.AddComponent<AudienceNetwork.NativeAdHandler>();
        native.ViewObject.SetActive(false);
        native.FaceBookViewGameObject = Child(native.ViewObject.transform, "FaceBookViewGameObject");
        var fbAd = native.FaceBookViewGameObject.transform;
        native.AdTitle = Add<Text>(fbAd, "AdTitle");
        native.AdContent = Add<Text>(fbAd, "AdContent");
        native.AdSocitalText = Add<Text>(fbAd, "AdSocitalText");
        native.CallToAction = Add<Text>(fbAd, "CallToAction");
        native.CoverImage = Add<Image>(fbAd, "CoverImage");
        native.IconImage = Add<Image>(fbAd, "IconImage");
        native.CallToActionButton = new[] { Add<Button>(fbAd, "CallToActionButton") };
        native.LocalViewGameObject = Child(native.ViewObject.transform, "LocalViewGameObject");
        native.LocalAdBtn = Child(native.LocalViewGameObject.transform, "LocalAdBtn");

        View<TipView>(canvas, "TipView");
        var loading = View<NetLoadingView>(canvas, "NetLoadingView");
        loading.LoadingImage = Add<LoopFillImage>(loading.ViewObject.transform, "LoadingImage");
        loading.LoadingImage.FillImage = loading.LoadingImage.gameObject.AddComponent<Image>();
        loading.LoadingImage.FillImage.sprite = new Sprite { name = "loading" };
        // Runs last because it finds panels by path under the canvas, so every view named in
        // LabelViews must already exist.
        PlaceLabels(lang, canvas);
    }

    /// <summary>The labels that LangView translates stand on the panels of the views they name.</summary>
    static readonly Dictionary<string, string> LabelViews = new Dictionary<string, string>
    {
        { "MainMenu", "endlessMode timeMode propsMode store achievement option challengeFriends bestScore" },
        { "ResultView", "settlingNow restart" },
        { "LimitTimeGameResultView", "settlingNowLimit exit retry" },
        { "ShopView", "skin gold props" },
        { "LeaderBoardView", "rankProps rankEndless rankTime leaderBoard ranking myRank" },
        { "ItemUpgradeView", "upgradeProps" },
        { "SkinMenu", "use choose" },
        { "SettingMenu", "joystickLeft joystickRight swipe currentLang" },
        { "SettingMenu/ViewObject/BGMSetBtn/BGMOpenObj", "bgmOpenOn bgmOpenOff" },
        { "SettingMenu/ViewObject/BGMSetBtn/BGMCloseObj", "bgmCloseOn bgmCloseOff" },
        { "SettingMenu/ViewObject/SoundEffectBtn/SoundOpenObj", "soundOpenOn soundOpenOff" },
        { "SettingMenu/ViewObject/SoundEffectBtn/SoundCloseObj", "soundCloseOn soundCloseOff" },
        { "HelpView", "howToPlay growYourTerritory touchAnOpponentTailToKillHim next" },
        { "ChallengeFriendsView", "challengeFriendsTitle challenge bestscoreChallenge" },
        { "RatingGuideView", "doYouLikeUsDialog pleaseRate5StarsDialog" },
        { "UserDetailView", "changeName" },
    };

    static void PlaceLabels(LangView lang, Transform canvas)
    {
        foreach (var pair in LabelViews)
        {
            // "ResultView" becomes "ResultView/ViewObject"; the BGM key is used as written and
            // gets bgmOpenOn and bgmOpenOff.
            var panel = canvas.Find(pair.Key.Contains("/") ? pair.Key : pair.Key + "/ViewObject");
            foreach (var field in pair.Value.Split(' '))
            {
                // A word that is no LangView field makes GetField return null and SetValue throw,
                // so a typo stops the load.
                typeof(LangView).GetField(field).SetValue(lang, Add<Text>(panel, field));
            }
        }
    }

    /// <summary>A tab bar whose tabs have the indices 1, 2, 3...</summary>
    static TagMenu Tabs(Transform parent, string name, params string[] tabs)
    {
        // Tabs are numbered from 1 in the order given, and each gets a child named Selected.
        var menu = Add<TagMenu>(parent, name);
        for (int i = 0; i < tabs.Length; i++)
        {
            var tab = Add<TagMenuItem>(menu.transform, tabs[i]);
            tab.Index = i + 1;
            tab.SelectedObj = Child(tab.transform, "Selected");
        }
        return menu;
    }

    /// <summary>A skin's markers, each with its text: in use, choosable, or locked with its price.</summary>
    static void SkinItemMarks(SkinItem skin)
    {
        // Used for the Facebook photo item and for the SkinItem prefab, so both carry the same
        // three markers.
        skin.UsingObj = Child(skin.transform, "UsingObj");
        skin.usingTxt = Add<Text>(skin.UsingObj.transform, "usingTxt");
        skin.ChooseObj = Child(skin.transform, "ChooseObj");
        skin.chooseTxt = Add<Text>(skin.ChooseObj.transform, "chooseTxt");
        skin.UnlockObj = Child(skin.transform, "UnlockObj");
        skin.CostText = Add<Text>(skin.UnlockObj.transform, "CostText");
    }

    static GameObject Prefab(string path)
    {
        // Registered under its own name and left without a parent, so it is not part of the
        // canvas.
        var go = new GameObject(path);
        Resources.Register(path, go);
        return go;
    }

    static void BuildPrefabs()
    {
        // The wall is a trigger tagged with GameConfig.WallTag.
        var wall = Prefab("Wall");
        wall.tag = GameConfig.WallTag;
        wall.AddComponent<BoxCollider>().isTrigger = true;

        var item = Prefab("ItemPrefab");
        item.AddComponent<Rigidbody>();
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<BoxCollider>().isTrigger = true;
        // The item prefab has a Rigidbody, a sprite, a trigger box and its ItemView.
        item.AddComponent<ItemView>();

        Prefab("BombExplode").AddComponent<ParticleSystem>();
        Prefab("AchievementItem").AddComponent<AchievementItem>();
        Prefab("FriendItem").AddComponent<ChallengeFriendsItem>();
        Prefab("GoldProduct").AddComponent<GoldProductView>();
        var slot = Prefab("ItemUpgradeSlot").AddComponent<ItemUpgradeSlot>();
        // The slot's ViewObject is made by hand here, as View does for views.
        slot.ViewObject = Child(slot.transform, "ViewObject");
        slot.UpgradeObj = Child(slot.ViewObject.transform, "UpgradeObj");
        var upgrade = slot.UpgradeObj.transform;
        slot.LvText = Add<Text>(upgrade, "LvText");
        slot.DurationText = Add<Text>(upgrade, "DurationText");
        slot.GoldText = Add<Text>(upgrade, "GoldText");
        slot.GoldIcon = Add<Image>(upgrade, "GoldIcon");
        slot.LvUpBtn = Child(upgrade, "LvUpBtn");
        SkinItemMarks(Prefab("SkinItem").AddComponent<SkinItem>());
        var row = Prefab("LeaderboardItem").AddComponent<LeaderBoardItem>();
        // Three rank sprites, rank1 to rank3.
        row.RankSprites = Enumerable.Range(1, 3).Select(i => new Sprite { name = "rank" + i }).ToArray();
    }
}
