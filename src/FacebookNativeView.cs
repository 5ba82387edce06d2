/*
 * Runs a native-ad panel that first tries a Facebook Audience Network ad, falls back to a Mobvista
 * ad when Facebook fails or takes more than 3 seconds, and shows a local panel linking to
 * GameConfig.LocalNativeAdUrl when neither ad is waiting. Game events drive it: Start and each
 * StartGame request a load, a player death or the results screen shows the panel, and the
 * results-closed events hide it. Two flags record an ad that has loaded but not yet been shown;
 * loading is skipped while either is set, and showing clears one. Hiding disposes the Facebook ad,
 * releases the Mobvista view and asks for the next load.
 */
using AssemblyCSharpMVpass;
using AudienceNetwork;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FacebookNativeView : BaseUiView
{
    private const string MvAppId = "YOUR_MV_APP_ID";
    private const string MvAppKey = "YOUR_MV_APP_KEY";
    private const string MvUnitId = "YOUR_MV_UNIT_ID";

    /// <summary>
    /// Set by the Facebook success callback; cleared when that ad is shown, when a load fails or
    /// times out, and when HideNativeAd disposes it.
    /// </summary>
    private bool _faceBookNativeAdLoadedNotShow;
    /// <summary>
    /// Set when Mobvista data holds at least one campaign; cleared only when it is shown or a
    /// Mobvista error arrives, so it survives hides.
    /// </summary>
    private bool _mvNativeAdLoadedNotShow;
    private NativeAd _nativeAd;
   

    private NativeAdHandler _nativeAdListener;

    public Text AdContent;
    public Text AdSocitalText;
    public Text AdTitle;
    public Text CallToAction;
    public Button[] CallToActionButton;

    public GameObject FaceBookViewGameObject;
    public GameObject LocalViewGameObject;
    public GameObject LocalAdBtn;

    public Image CoverImage;
    public Image IconImage;

    /// <summary>
    /// True from LoadAd until the success or failure callback, the timeout, or HideNativeAd; stops
    /// a second Facebook request while one is pending.
    /// </summary>
    private bool _isLoading;

    /// <summary>
    /// Set on the results screen so that OnLimitClose leaves the panel up there. Only OnClose
    /// clears it.
    /// </summary>
    private bool _isInGameOver;

    private void Awake()
    {
        Debug.Log("FacebookNativeView awake");
        UGUIEventListener.Get(LocalAdBtn).onClick += OnClickLocal;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LocalPlayerDead, OnLocalPlayerDead);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.StartGame, OnStartGame);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.GameOver,OnShowResult);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ResultViewClosed, OnClose);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LimitGameResultViewClosed, OnLimitClose);
    }

    private void OnLimitClose(IEventData obj)
    {
        Debug.Log("FacebookNativeView OnLimitClose");
        if (_isInGameOver)
        {
            return;
        }
        Hide();
    }

    private void OnClickLocal(GameObject go)
    {
        Debug.Log("FacebookNativeView onClickLocal");
        Application.OpenURL(GameConfig.LocalNativeAdUrl);
    }

    private void OnClose(IEventData obj)
    {
        // Clearing the flag also cancels a ShowResultView still inside its one-second wait, so the
        // panel doesn't reappear after the results screen closes.
        _isInGameOver = false;
        Debug.Log("FacebookNativeView onClose");
        Hide();
    }

    private void OnLocalPlayerDead(IEventData obj)
    {
        Show();
    }

    protected override void Hide()
    {
        // HideNativeAd also requests the next load, so each hide prepares an ad for the following
        // show.
        HideNativeAd();
        base.Hide();
    }

    private void OnShowResult(IEventData obj)
    {
        _isInGameOver = true;
        LogUtils.Log("FacebookNativeView OnShowResult");
        StartCoroutine(ShowResultView());
    }

    /// <summary>
    /// Shows the panel one second after the results event, not at once, unless the results screen
    /// has closed by then.
    /// </summary>
    private IEnumerator ShowResultView()
    {
        yield return new WaitForSeconds(1f);
        if (_isInGameOver)
        {
            Show();
        }
    }

    private void LoadNativeAd()
    {
        Debug.Log("FacebookNativeView LoadNativeAd");

        if (GameData.NoAds)
        {
            return;
        }

        if (_isLoading)
        {
            Debug.Log("FacebookNativeView native ad is loading");
            return;
        }

        // An ad that loaded but hasn't been shown is kept, not replaced; a waiting Mobvista ad
        // blocks a Facebook request as well.
        if (_faceBookNativeAdLoadedNotShow)
        {
            Debug.Log("FacebookNativeView Facebook native ad loaded not show");
            return;
        }

        if (_mvNativeAdLoadedNotShow)
        {
            Debug.Log("FacebookNativeView mv native ad loaded not show");
            return;
        }

        if (_nativeAd != null)
        {
            _nativeAd.Dispose();
        }
        _nativeAd = new NativeAd("YOUR_FACEBOOK_PLACEMENT_ID");

        if (_nativeAdListener)
        {
            Destroy(_nativeAdListener);
            _nativeAdListener = null;
        }

        // CallToActionButton needs at least one entry; the first button is registered as the
        // clickable element together with this whole object.
        _nativeAd.RegisterGameObjectForImpression(gameObject, CallToActionButton[0]);
        
        _nativeAdListener = GetComponent<NativeAdHandler>();

        _nativeAd.NativeAdDidLoad = FacebookNativeAdDidLoad;
        _nativeAd.NativeAdDidFailWithError = FacebookNativeAdDidLoadFail;

        _nativeAd.NativeAdWillLogImpression = delegate { };

        // Set before LoadAd, so a callback that fires during the call still leaves the flag
        // cleared.
        _isLoading = true;
        Debug.Log("FacebookNativeView Load Facebook Native Ad");
        _nativeAd.LoadAd();
        StartCoroutine(FacebookNativeAdTimeOut());
    }

    /// <summary>
    /// If no callback has cleared _isLoading within 3 seconds and no newer load has started, the
    /// load counts as failed and a Mobvista load starts.
    /// </summary>
    private IEnumerator FacebookNativeAdTimeOut()
    {
        // Captured before the wait so a stale timeout can't fail a newer request: e.g. a load at
        // t=0, hidden at t=1 and reloaded at t=2, sees a different _nativeAd at t=3 and does
        // nothing, while the second timeout checks at t=5.
        var nativeAd = _nativeAd;
        yield return new WaitForSeconds(3f);

        if (_isLoading && nativeAd == _nativeAd)
        {
            Debug.Log("FacebookNativeView FacebookNativeAdTimeOut");
            FacebookNativeAdDidLoadFail("timeout");
        }
    }

    private void FacebookNativeAdDidLoad()
    {
        _isLoading = false;
        _faceBookNativeAdLoadedNotShow = true;
        Debug.Log("FacebookNativeView Facebook native ad loaded success");
        // Image downloads and the polling coroutine run on AppMgr, so they keep running while this
        // view's object is inactive.
        AppMgr.Instance.StartCoroutine(_nativeAd.LoadIconImage(_nativeAd.IconImageURL));
        AppMgr.Instance.StartCoroutine(_nativeAd.LoadCoverImage(_nativeAd.CoverImageURL));

        AppMgr.Instance.StartCoroutine(SetNativeAdProcess());
        // The texts are filled now but stay out of sight until ShowNativeAd turns the Facebook
        // panel on.
        CallToAction.text = _nativeAd.CallToAction;
        AdTitle.text = _nativeAd.Title;
        AdContent.text = _nativeAd.Body;
        AdSocitalText.text = _nativeAd.SocialContext;
    }

    private void FacebookNativeAdDidLoadFail(string error)
    {
        Debug.Log("FacebookNativeView Facebook native ad load fail:" + error);
        _isLoading = false;
        _faceBookNativeAdLoadedNotShow = false;
        // Every Facebook failure, the 3-second timeout included, starts one Mobvista request.
        LoadMvAd();
    }

    protected override void Show()
    {
        // With ads off nothing shows, not even the local panel.
        if (GameData.NoAds)
        {
            return;
        }

        ShowNativeAd();
    }

    private void ShowNativeAd()
    {
        Debug.Log("FacebookNativeView ShowNativeAd");
        // The order sets priority: a waiting Facebook ad, then a waiting Mobvista ad, then the
        // local panel; clearing a flag on show keeps one load from being shown twice.
        if (_faceBookNativeAdLoadedNotShow)
        {
            Debug.Log("FacebookNativeView Show Facebook Native");
            ViewObject.SetActive(true);
            _faceBookNativeAdLoadedNotShow = false;
            LocalViewGameObject.SetActive(false);
            FaceBookViewGameObject.SetActive(true);
        }
        else if (_mvNativeAdLoadedNotShow)
        {
            Debug.Log("FacebookNativeView Show mv Native");
            ShowMvNativeAd();
        }
        else
        {
            Debug.Log("FacebookNativeView Show local Native");
            ViewObject.SetActive(true);
            LocalViewGameObject.SetActive(true);
            FaceBookViewGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Disposing also clears _isLoading and the Facebook ready flag, so the LoadNativeAd call at
    /// the end starts a new request unless ads are off or a Mobvista ad is waiting.
    /// </summary>
    private void HideNativeAd()
    {
        Debug.Log("FacebookNativeView HideNativeAd");
       

        if (_nativeAd != null)
        {
            _isLoading = false;
            _faceBookNativeAdLoadedNotShow = false;
            _nativeAd.Dispose();
            _nativeAd = null;
        }

        // campaign is never cleared, so once any Mobvista data has arrived every hide unregisters
        // the view of the latest campaign.
        if (campaign != null)
        {
            mvNativeAd.UnRegisterViewForAndroid(campaign.index);
        }

        LoadNativeAd();
    }

    

    /// <summary>
    /// Created by LoadMvAd on the first Facebook failure and null until then.
    /// </summary>
    MVNativeAdsUnity mvNativeAd;
    /// <summary>
    /// First campaign of the latest Mobvista data callback; it keeps that value after the ad is
    /// shown.
    /// </summary>
    MVCampaign campaign;

    private bool _isMvInit;

    private void LoadMvAd()
    {
        // SDK and ad-unit setup run once; later calls only request new ads.
        if (!_isMvInit)
        {
            MVUnity.InitMVSDKInUnity(MvAppId, MvAppKey, string.Empty);
            var nativeAdTemplates = new[]
            {
                new MVTemplate()
                {
                    templateType = MVAdTemplateType.TYPE_NORMAL_NATIVE,
                    adsNum = 1
                }
            };
            name = "nativeBridge";
            mvNativeAd = new MVNativeAdsUnity();
            mvNativeAd.InitNativeAdsInUnity(MvUnitId, string.Empty, 1, true, MVAdCategory.MVAD_CATEGORY_ALL, nativeAdTemplates);
            _isMvInit = true;
        }

        Debug.Log("FacebookNativeView LoadMvAd: " + MvUnitId);
        mvNativeAd.LoadNativeAdsInUnity();
    }

    void callback_android_data(string json)
    {
        Debug.Log("FacebookNativeView mv load success");
        // JsonUtility can't read a top-level array, so the campaign list is read from the
        // wrapper's objects field.
        MVCampaignArrayWrapper wrapper = JsonUtility.FromJson<MVCampaignArrayWrapper>(json);
        MVCampaign[]  campaignList = wrapper.objects;
        // Ready only with a campaign; an empty list leaves the next load free to run.
        if (campaignList.Length > 0)
        {
            _mvNativeAdLoadedNotShow = true;
            campaign = campaignList[0];
            // Old images are cleared now; ShowMvNativeAd downloads the new campaign's images only
            // when it is shown.
            CoverImage.sprite = null;
            IconImage.sprite = null;
        }
    }

    private void ShowMvNativeAd()
    {
        Debug.Log("FacebookNativeView ShowMvNativeAd");
        if (_mvNativeAdLoadedNotShow&& campaign!=null)
        {
            ViewObject.SetActive(true);
            LocalViewGameObject.SetActive(false);
            // The Facebook panel's texts and images are reused to display the Mobvista campaign.
            FaceBookViewGameObject.SetActive(true);
            _mvNativeAdLoadedNotShow = false;

            // The size passed is the screen width by the screen height minus 130, e.g. 1080 by
            // 1790 on a 1080x1920 screen.
            mvNativeAd.RegisterViewForAndroid(0, 0, Screen.width, Screen.height-130, campaign.index);
            AdTitle.text = campaign.appName;
            AdContent.text = campaign.appDesc;
            CallToAction.text = campaign.adCall;
            // Both images download on this component after the panel is visible, so the texts
            // appear first.
            StartCoroutine(LoadAdImage(campaign.imageUrl));
            StartCoroutine(LoadAdIcon(campaign.iconUrl));
        }
    }

    private IEnumerator LoadAdImage(string url)
    {
        WWW www = new WWW(url);

        yield return www;
        // Builds a sprite from the whole downloaded texture with its pivot at the bottom-left
        // corner.
        CoverImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        www.Dispose();
    }

    private IEnumerator LoadAdIcon(string url)
    {
        WWW www = new WWW(url);

        yield return www;
        IconImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        www.Dispose();
    }

	void onAdLoadError(string errorMessage)
	{
		// Only the Mobvista flag is cleared; the next show uses a waiting Facebook ad or else the
		// local panel.
		_mvNativeAdLoadedNotShow = false;
		Debug.Log("FacebookNativeView mv load ad error: "+errorMessage);
	}

    private void onAdClick(string message)
    {
        Debug.Log("FacebookNativeView mv ad clicked");
        // The index to release is read from the clicked campaign in the message JSON, not from the
        // stored campaign.
        MVCampaign clickedCampaign = JsonUtility.FromJson<MVCampaign>(message);

        if (clickedCampaign != null)
        {
            mvNativeAd.UnRegisterViewForAndroid(clickedCampaign.index);
        }
    }

    private void onStartRedirection(string message)
	{
        Debug.Log("FacebookNativeView mv ad onStartRedirection");
        if (mvNativeAd != null && campaign!=null)
		{
			mvNativeAd.UnRegisterViewForAndroid(campaign.index);
		}
        MVCampaignTrack track = JsonUtility.FromJson<MVCampaignTrack>(message);
    }

    private void onFinishRedirection(string message)
	{
        Debug.Log("FacebookNativeView mv ad onFinishRedirection");
        MVCampaignTrack track = JsonUtility.FromJson<MVCampaignTrack>(message);

        if (track != null)
        {
            Debug.Log("FinishRedirection:" + track.url);
        }
    }

    /// <summary>
    /// Waits one frame, then polls every frame until the SDK has set the cover image and then the
    /// icon. There is no time limit, but polling ends once Hide has disposed the ad.
    /// </summary>
    private IEnumerator SetNativeAdProcess()
    {
        yield return null;
        while (_nativeAd != null && _nativeAd.CoverImage == null)
        {
            yield return null;
        }
        if (_nativeAd == null)
        {
            yield break;
        }
        // The cover is applied before the icon, so the icon waits on the cover even if it loaded
        // first.
        CoverImage.overrideSprite = _nativeAd.CoverImage;
        while (_nativeAd != null && _nativeAd.IconImage == null)
        {
            yield return null;
        }
        if (_nativeAd == null)
        {
            yield break;
        }
        IconImage.overrideSprite = _nativeAd.IconImage;
    }

    private static FBNativeAdBridgeCallback sk;

    private void Start()
    {
        // The first load starts with the scene, so an ad can be ready by the first show.
        LoadNativeAd();
    }

    private void OnStartGame(IEventData obj)
    {
        LoadNativeAd();
    }
}
