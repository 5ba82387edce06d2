/*
 * Keeps one native ad loaded in advance and shows it on the game-over screen. A load starts in
 * Awake, on StartGame and after every hide. FacebookNativeAdDidLoad fills the title, body, button
 * text and icon, and shows the view at once only if GameOver has already arrived; otherwise the
 * later GameOver shows it. Showing uses up the loaded ad, and hiding disposes it and starts the
 * next load, so each loaded ad is displayed at most once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using AudienceNetwork;

//无奖励的广告。
public class MainFacebookNativeView : BaseUiView
{
    public Text AdContent;
    public Text AdTitle;
    public Image IconImage;
    public Text CallToAction;
    public Button CallToActionButton;

    /// <summary>
    /// Set when a load finishes and cleared when the ad is shown or a load fails; while it is set,
    /// LoadNativeAd will not replace the waiting ad.
    /// </summary>
    private bool _faceBookNativeAdLoadedNotShow;
    private NativeAd _nativeAd;
    private NativeAdHandler _nativeAdListener;
    /// <summary>
    /// Blocks a second request while one is pending; cleared by either load callback or when the ad
    /// is disposed.
    /// </summary>
    private bool _isLoading;
    bool _isInGameOver;

    // Use this for initialization
    void Awake()
    {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.StartGame, OnStartGame);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.GameOver, OnShowResult);

        // base.Hide skips HideNativeAd, so the first load is started only by the explicit call
        // below.
        base.Hide();
        LoadNativeAd();
    }

    protected override void Hide()
    {
        HideNativeAd();
        base.Hide();
    }

    void OnShowResult(IEventData obj)
    {
        _isInGameOver = true;

        LogUtils.Log("Main Facebook Native Ad show ad");

        Show();
    }

    private void LoadNativeAd()
    {
        if (GameData.NoAds)
        {
            return;
        }

        if (_isLoading)
        {
            Debug.Log("Main Facebook Native Ad is loading");
            return;
        }

        if (_faceBookNativeAdLoadedNotShow)
        {
            Debug.Log("Main Facebook Native Ad loaded not show");
            return;
        }

        _nativeAd = new NativeAd("YOUR_AUDIENCE_NETWORK_PLACEMENT_ID");

        if (_nativeAdListener)
        {
            GameObject.Destroy(_nativeAdListener);
            _nativeAdListener = null;
        }

        _nativeAd.RegisterGameObjectForImpression(gameObject, new Button[] { CallToActionButton });
        _nativeAdListener = GetComponent<NativeAdHandler>();
        _nativeAd.NativeAdDidLoad = FacebookNativeAdDidLoad;
        _nativeAd.NativeAdDidFailWithError = FacebookNativeAdDidLoadFail;

        _nativeAd.NativeAdWillLogImpression = () =>
        {
            return;
        };
        // A click counts as leaving the game, so the view hides, which disposes this ad and loads
        // a fresh one.
        _nativeAd.NativeAdDidClick = () =>
        {
            Debug.Log("Main Facebook Native Ad NativeAdDidClick");
            //广告显示了，则点击了广告出去了， 则退出到我们游戏的时候，隐藏掉广告。

            Hide();

            return;
        };

        _isLoading = true;
        Debug.Log("Main Facebook Native Begin Load");
        _nativeAd.LoadAd();
    }

    protected override void Show()
    {
        if (GameData.NoAds)
        {
            return;
        }

        ShowNativeAd();
    }

    private void ShowNativeAd()
    {
        // Without a loaded, unshown ad this does nothing, so a GameOver that arrives before the
        // load finishes leaves the view hidden until FacebookNativeAdDidLoad sees _isInGameOver.
        if (_faceBookNativeAdLoadedNotShow)
        {
            Debug.Log("Main Facebook Native Ad Show");

            ViewObject.SetActive(true);
            _faceBookNativeAdLoadedNotShow = false;

            base.Show();
        }
    }

    private void HideNativeAd()
    {
        //需要静态加载一次哦。
        if (_nativeAd != null)
        {
            _isLoading = false;
            _nativeAd.Dispose();
            _nativeAd = null;
        }

        //加载一个新的广告。
        LoadNativeAd();
    }
    private void FacebookNativeAdDidLoadFail(string error)
    {
        _isLoading = false;
        _faceBookNativeAdLoadedNotShow = false;

        Debug.Log("Main Facebook Native Ad load fail:" + error);
    }

    private void FacebookNativeAdDidLoad()
    {
        _isLoading = false;
        _faceBookNativeAdLoadedNotShow = true;

        //预先加载返回的所收到的数据。
        AppMgr.Instance.StartCoroutine(_nativeAd.LoadIconImage(_nativeAd.IconImageURL));
        // Both coroutines run on AppMgr rather than on this view, so they keep running while this
        // object is inactive; SetNativeAdProcess checks every frame for the icon that
        // LoadIconImage fetches.
        AppMgr.Instance.StartCoroutine(SetNativeAdProcess());

        CallToAction.text = _nativeAd.CallToAction;
        AdTitle.text = _nativeAd.Title;
        AdContent.text = _nativeAd.Body;

        //广告已经加载结束了。
        // Shown at once only on the results screen; during a game it waits for the game's end.
        if (_isInGameOver)
        {
            Show();
        }
    }

    IEnumerator SetNativeAdProcess()
    {
        yield return null;

        while (_nativeAd.IconImage == null)
        {
            yield return null;
        }

        IconImage.overrideSprite = _nativeAd.IconImage;
    }

    void OnStartGame(IEventData obj)
    {
        _isInGameOver = false;
        // A new game clears the game-over flag, so an ad that finishes loading during play waits
        // for GameOver instead of appearing mid-game.
        LoadNativeAd();
    }
}
