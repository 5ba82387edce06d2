/*
 * Runs the home screen. When ShowMainMenu arrives or coins change, it refreshes the best score,
 * the purchase and Facebook buttons, the trail preview and the tip badges. Each button becomes an
 * event for another view, a platform UI or a game start. A game start hides the menu, raises
 * LimitTimeGameBegin where the mode needs it, then raises StartGame with the chosen GameType and
 * renames the player. Facebook login comes from the login button or the FBLogin event and goes to
 * FBFriends; the later FBLoginSuccess grants coins, loads the avatar and, if the challenge button
 * started the login, opens the challenge panel.
 */
using System.Collections.Generic;
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class MainMenu : BaseUiView
{
    //游戏模式切换。
    public GameObject StartGameBtn;
    //成就入口
    public GameObject AchievementBtn;
    //操作切换
    public GameObject ControlSelectBtn;
    //排行榜
    public GameObject RankBtn;
    //奖励得分。
    public GameObject RewardAdBtn;
    //商店。
    public GameObject ShopBtn;
    //帮助第
    public GameObject HelpBtn;
    //切换拖盘。
    public GameObject ChangeTrailBtn;
    //限时模式
    public GameObject StartLimitTimeBtn;

    //物品模式。
    public GameObject StartItemGameBtn;

    //物品升级
    public GameObject ItemUpgradeBtn;

    //购买去广告
    public GameObject NoAdBtn;

    //Facebook登录按钮。
    public GameObject FaceBookLoginBtn;

    //Facebook个人信息按钮。
    public GameObject FaceBookInfoBtn;
    
    //自己的名字
    public Text MeNameText;

    //自己的头像
    public Image MePhotoImage;

    //游戏界面头像背景
    public Texture2D photoBg;

    //挑战好友按钮
    public GameObject ChallengeFriendsBtn;

    //升级提示
    public GameObject UpgradeTip;

    //皮肤购买提示
    public GameObject BuySkinTip;

    //最好成绩
    public Text BestScoreText;

    //当前拖尾图片。
    public Image CurTrailImage;

    /// <summary>
    /// Set only after the avatar has been built, so a failed or skipped load is tried again on the
    /// next ShowMainMenu.
    /// </summary>
    bool isLoadFbInfo = false;

    //FB登录后是否是点击Challenge按钮后调用
    bool isChallengeClicked = false;

    void OnShowMainMenu(IEventData eventData)
    {
        // Rounded to one decimal, e.g. 57.26 shows as "57.3%".
        double score = Math.Round(GameData.BestScoreClassic, 1);
        BestScoreText.text = score + "%";
        // The remove-ads and login buttons are hidden once ads are bought or the player is logged
        // in to Facebook.
        NoAdBtn.SetActive(!GameData.NoAds);
        FaceBookLoginBtn.SetActive(!GameData.IsFBLogin);

        //显示主界面的时候，加载头像信息。

        if (!isLoadFbInfo)
        {
            LoadMyFBInfo();
        }

        UpdateSkin();
        UpdateTrailImage();
        Show();
        if (GameData.Invite)
        {
            ChallengeFriendsBtn.SetActive(true);
        }
        else
        {
            ChallengeFriendsBtn.SetActive(false);
        }
    }

    //查看是否有物品可以升级。
    void UpdateUpgradeTip()
    {
        var myCoin = GameData.Coins;
        int itemCount = ItemConfig.AllConfigs.Count;

        var upgradeMap = GameData.UserItemUpgradeData.UpgradMap;
        for (int i = 0; i < itemCount; i++)
        {
            var config = ItemConfig.AllConfigs[i];
            int lv = upgradeMap[config.Id];
            // Cost grows linearly with level, e.g. InitCost 100 and LvAddCost 50 at level 2 give
            // 200; the tip shows if any item has a positive cost that the coins cover, and zero or
            // negative costs never count.
            int cost = config.InitCost + config.LvAddCost * lv;

            if (cost <= myCoin && cost>0)
            {
                UpgradeTip.SetActive(true);
                return;
            }
        }

        UpgradeTip.SetActive(false);
    }

    void UpdateBuySkinTip()
    {
        int myCoin = GameData.Coins;
        //查看皮肤是否可以升级。
        
        //从第1个开始解锁。

        for (int i = 0; i < Settings.AvatorsCount; i++)
        {
            // Skin ids start at 1, so index i checks id i + 1; ids missing from SkinCostMap are
            // skipped, and the first affordable one turns the tip on.
            bool containsKey = GameConfig.SkinCostMap.ContainsKey(i + 1);

            int cost = 0;
            if (containsKey)
            {
                cost = GameConfig.SkinCostMap[i + 1];

                if(cost <= myCoin)
                {
                    BuySkinTip.SetActive(true);
                    return;
                }
            }
        }

        BuySkinTip.SetActive(false);
    }

    private void UpdateSkin()
    {

    }

    void UpdateTrailImage()
    {
        // Sprites are named by a one-based id, so trail id 0 loads the resource "1".
        int curId = GameData.LocalPlayerTrailColorId + 1;
        CurTrailImage.overrideSprite = Resources.Load<Sprite>(curId.ToString());
    }

    void Awake()
    {
        // Tips are computed before any listener exists, so they reflect the coins at startup until
        // a CoinNumChange arrives.
        UpdateBuySkinTip();
        UpdateUpgradeTip();

        Hide();
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowMainMenu, OnShowMainMenu);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ChooseSkinChange, OnSkinChange);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.HideMainMenu, OnHideMainMenu);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.CoinNumChange, OnCoinNumChange);

        AppMgr.Instance.EventMgr.AddListener(EventEnums.RemoveAds, OnRemoveAds);

        AppMgr.Instance.EventMgr.AddListener(EventEnums.FBLoginSuccess, OnFBLoginSuccess);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.FBLogin, OnFaceBookLogin);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ChallengeFriends, OnChallengeFriends);

        //开始游戏。
        UGUIEventListener.Get(StartGameBtn).onClick += OnStartGame;
        //成就按钮。
        UGUIEventListener.Get(AchievementBtn).onClick += ShowAchievement;
        //设置按钮点击。
        UGUIEventListener.Get(ControlSelectBtn).onClick += ShowControlSelect;

        //排行榜按钮。
        UGUIEventListener.Get(RankBtn).onClick += ShowRank;
        //广告奖励。
        UGUIEventListener.Get(RewardAdBtn).onClick += ShowRewardAd;

        //商店
        UGUIEventListener.Get(ShopBtn).onClick += ShowShop;
        //帮助
        UGUIEventListener.Get(HelpBtn).onClick += ShowHelp;

        //切换拖尾的按钮。
        UGUIEventListener.Get(ChangeTrailBtn).onClick += OnChangeTrail;

        //限时按钮。
        UGUIEventListener.Get(StartLimitTimeBtn).onClick += OnStartLimitGame;

        //物品模式
        UGUIEventListener.Get(StartItemGameBtn).onClick += OnStartItemGame;

        //物品升级
        UGUIEventListener.Get(ItemUpgradeBtn).onClick += OnShowItemUpgrade;

        //购买去广告
        UGUIEventListener.Get(NoAdBtn).onClick += OnNoAdBtn;

        //挑战好友
        UGUIEventListener.Get(ChallengeFriendsBtn).onClick += OnChallengeFriendsClick;

        //FB登录
        UGUIEventListener.Get(FaceBookLoginBtn).onClick += OnFaceBookLoginBtn;
    }
    
    void OnFaceBookLogin(IEventData obj)
    {
        // A null sender marks an event-driven call, which skips the analytics log that button
        // clicks record.
        OnFaceBookLoginBtn(null);
    }

    void OnChallengeFriends(IEventData obj)
    {
        OnChallengeFriendsClick(null);
    }

    void OnChallengeFriendsClick(GameObject go) {
        //打开ChallengeFriends面板
        
        if (go != null) {
            AnalyzeLogic.LogEvent(GameConfig.AnalyzeCategory_HomeScreen, "ClickChallenge", GameData.IsFBLogin ? "login" : "unlogin");
        }

        // When GameData.Version is not empty, this only opens the challenge panel for a logged-in
        // player and never starts a login; otherwise the stored friend data and avatar are cleared
        // and a login is requested.
        if (GameData.Version != string.Empty) {
            if (GameData.IsFBLogin) {
                AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowChallengeFriends);
                Hide();
            }
            return;
        }

        //清除好友信息
        PlayerPrefs.SetString("friends", string.Empty);
        PlayerPrefs.SetString("lastgetme", "0");
        GameData.LocalPlayerAvatorId = 0;
        GameData.MyFBImage = string.Empty;
        // FBLogin is handled by OnFaceBookLogin in this class, which starts the friend-list
        // request.
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.FBLogin);

        // Remembered so that FBLoginSuccess opens the challenge panel once login completes; it is
        // cleared there.
        isChallengeClicked = true;
    }

    //Facebook登录
    void OnFaceBookLoginBtn(GameObject go) {
        if (go != null) {
            AnalyzeLogic.LogEvent(GameConfig.AnalyzeCategory_HomeScreen, "ClickFBLogin");
        }

        Debug.Log("FBA OnFaceBookLoginBtn");
        // Does nothing until the Facebook SDK is initialized, so an early click is dropped, not
        // retried.
        if (Facebook.Unity.FB.IsInitialized) {
            Debug.Log("FBA FB_login_click");
            Facebook.Unity.FB.LogAppEvent("FB_login_click");
            //从facebook获取信息
            Debug.Log("[FBFriends] GetFriendsList");
            FBFriends.Instance.GetFriendsList();
        }
    }

    void OnRemoveAds(IEventData obj)
    {
        NoAdBtn.SetActive(false);
    }

    void OnFBLoginSuccess(IEventData obj)
    {
        Debug.Log("FBA OnFBLoginSuccess");
        Facebook.Unity.FB.LogAppEvent("FB_login_success");
        //从facebook获取信息
        Debug.Log("[FBFriends] OnFBLoginSuccess");

        // Adds FBLoginRewardValue on every FBLoginSuccess event this view receives.
        GameData.Coins = GameData.FBLoginRewardValue + GameData.Coins;

        LoadMyFBInfo();

        //已经登录成功的话，则取消登录的按钮。
        if(GameData.IsFBLogin)
        {
            FaceBookLoginBtn.SetActive(false);
        }

        if (isChallengeClicked) {

            AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowChallengeFriends);

            Hide();

            isChallengeClicked = false;
        }
    }

    //加载我的FB信息
    void LoadMyFBInfo() {
        Debug.Log("[FBFriends] LoadMyFBInfo");
        if (!GameData.IsFBLogin) {
            return;
        }

        StartCoroutine(LoadMyFBImage());
    }

    //读取我的facebook图片
    IEnumerator LoadMyFBImage() {
        Debug.Log("[FBFriends] LoadMyFBImage: " + GameData.MyFBImage);
        // The 4x4 texture is a placeholder that LoadImageIntoTexture resizes to the downloaded
        // image.
        Texture2D texture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
        WWW www = new WWW(GameData.MyFBImage);
        yield return www;

        Debug.Log("[FBFriends] LoadImageIntoTexture");
        www.LoadImageIntoTexture(texture);

        // Only a download without error updates the name, photo and info button; www is disposed
        // either way.
        if (texture && string.IsNullOrEmpty(www.error)) {

            Debug.Log("[FBFriends] CreateMyPhotoTexture");
            Texture2D loadedTexture = CreateMyPhotoTexture(photoBg, texture);

            Debug.Log("[FBFriends] Create Sprite");
            Sprite sprite = Sprite.Create(loadedTexture,
                new Rect(0, 0, loadedTexture.width, loadedTexture.height),
                new Vector2(0.5f, 0.5f));

            string meName = GameData.LocalPlayerName;
            // Names over 8 characters keep 7 plus "...", e.g. "PlayerOne99" becomes "PlayerO...".
            if (meName.Length > 8) {
                meName = meName.Substring(0, 7) + "...";
            }

            MeNameText.text = meName;

            Debug.Log("[FBFriends] set photo");
            MePhotoImage.sprite = sprite;
            Debug.Log("[FBFriends] show FaceBookInfoBtn");
            FaceBookInfoBtn.SetActive(true);
            isLoadFbInfo = true;
        }
        www.Dispose();
    }

    public Texture2D CreateMyPhotoTexture(Texture2D background, Texture2D top) {
        int w = background.width;
        int h = background.height;
        int w2 = top.width;
        int h2 = top.height;
        // Centers top on background, shifted 2 pixels right: a 100x100 background and an 80x80
        // photo give posx 12 and posy 10.
        int posx = w/2 - w2/2 + 2;
        int posy =  h / 2 - h2 / 2;
        Debug.Log(posx + ":" + posy);

        Texture2D newTexture = new Texture2D(w, h);

        for (int x = 0; x < w; x++) {
            for (int y = 0; y < h; y++) {
                var bgColor = background.GetPixel(x, y);
                var topColor = Color.clear;
                // The photo is drawn only inside its rectangle and only over background pixels
                // that are exactly black, so the background's black area acts as the mask.
                if (x >= posx && x < w2 + posx && y >= posy && y < h2 + posy && bgColor == Color.black) {
                    topColor = top.GetPixel(x - posx, y - posy);
                }
                // Blends by the photo's alpha; outside the mask topColor is clear with alpha 0, so
                // the background pixel is kept unchanged.
                var newColor = Color.Lerp(bgColor, topColor, topColor.a / 1.0f);
                newTexture.SetPixel(x, y, newColor);
            }
        }
        // Apply uploads the SetPixel changes; without it the sprite would show the texture as it
        // was created.
        newTexture.Apply();
        return newTexture;
    }

    void OnNoAdBtn(GameObject go)
    {
        // Ignores clicks once ads are removed, so the product cannot be bought again from here.
        if(GameData.NoAds)
        {
            return;
        }

        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<ProductData>(EventEnums.BuyProduct, GameConfig.NoAdProductData));
    }

    void OnCoinNumChange(IEventData obj)
    {
        UpdateBuySkinTip();
        UpdateUpgradeTip();
    }

    void OnShowItemUpgrade(GameObject go)
    {
        Hide();
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowItemUpgrade);
    }

    void ShowRank(GameObject go)
    {
        // Opens the platform leaderboard UI through Social rather than LeaderBoardView.
        Social.ShowLeaderboardUI();
    }

    void OnHideMainMenu(IEventData obj)
    {
        Hide();
    }

    protected override void Show()
    {
        base.Show();
    }

    void OnStartLimitGame(GameObject go)
    {
        Hide();

        //触发正常的计时赛开始的逻辑。
        AppMgr.Instance.EventMgr.TriggerEvent(new ParamEvent<int>(EventEnums.LimitTimeGameBegin,180));

        // LimitTimeGameBegin is raised before StartGame, so the countdown view is shown as the
        // timed game starts.
        AppMgr.Instance.EventMgr.TriggerEvent(new ParamEvent<GameType>(EventEnums.StartGame,GameType.LimitTime));

        Game.Instance.ChangePlayerName();
    }

    //开始物品模式。
    void OnStartItemGame(GameObject go)
    {
        Hide();
        // Item mode also raises LimitTimeGameBegin with 180, so the timed-mode countdown view
        // shows here too.
        AppMgr.Instance.EventMgr.TriggerEvent(new ParamEvent<int>(EventEnums.LimitTimeGameBegin, 180));
        AppMgr.Instance.EventMgr.TriggerEvent(new ParamEvent<GameType>(EventEnums.StartGame, GameType.Item));

        //玩家死亡后，触发开始游戏的时候，重置所有触发器。

        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ItemGameStart);

        Game.Instance.ChangePlayerName();
    }

    void OnSkinChange(IEventData obj)
    {
        UpdateSkin();
    }

    void OnChangeTrail(GameObject go)
    {
        // Cycles the trail id through 0 to MaterialsCount - 1: with 5 materials, id 4 wraps to 0.
        int max = Settings.MaterialsCount-1;

        int value = GameData.LocalPlayerTrailColorId;
        if(value<max)
        {
            value++;
        }
        else
        {
            value = 0;
        }

        GameData.LocalPlayerTrailColorId = value;

        UpdateTrailImage();

        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ClickChangeTrail);
    }

    void OnNameChange(string newName)
    {
        GameData.LocalPlayerName = newName;
    }

    void ShowHelp(GameObject go)
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowHelpMenu);
    }

    void ShowShop(GameObject go)
    {
        Hide();
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowShopMenu);
    }

    void ShowRewardAd(GameObject go)
    {
        // The reward amount GameConfig.RewardAdCoin travels with the request; this view does not
        // add the coins itself.
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<int>(EventEnums.ShowRewardAd, GameConfig.RewardAdCoin));
    }

    void ShowControlSelect(GameObject go)
    {
        Hide();
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowControlSelect);
    }

    void ShowAchievement(GameObject go)
    {
        Social.ShowAchievementsUI();
    }

    void OnStartGame(GameObject go)
    {
        Hide();
        // Classic mode raises only StartGame, with no LimitTimeGameBegin, so the countdown view
        // stays hidden.
        AppMgr.Instance.EventMgr.TriggerEvent(new ParamEvent<GameType>(EventEnums.StartGame,GameType.Infinite));

        Game.Instance.ChangePlayerName();
    }
}
