/*
 * Serves interstitial and rewarded ads from three networks behind IAdMgr: Audience Network is
 * tried first, then Google Mobile Ads for interstitials or Vungle for rewarded video. Init must
 * run before anything else, since it creates the Google interstitial, starts Vungle and builds the
 * type-to-method map that ShowAd dispatches through AdUtils.TypeShowAd. Each network's ready state
 * is a boolean that load callbacks set and that show, click, close or failure clear. Results reach
 * callers only through the public events, which are raised from the networks' callbacks.
 */
using System;
using System.Collections.Generic;
using AudienceNetwork;
using GoogleMobileAds.Api;
using SimpleJSON;
using UnityEngine;
using InterstitialAd = GoogleMobileAds.Api.InterstitialAd;

public class AdmobSdk : IAdMgr
{
	/// <summary>
	/// Maps AppConst ad type keys to the show methods; it is null until Init runs.
	/// </summary>
	private Dictionary<string, Action<string>> _handlerMap;

	/// <summary>
	/// True from a Google interstitial load until a show or a load failure; while it is set,
	/// LoadInterstitialAd returns early so a ready ad is not replaced.
	/// </summary>
	private bool _interAdLoadedNotShow;

	private InterstitialAd _interstitial;
	/// <summary>
	/// Follows Vungle's adPlayableEvent and is cleared when playAd is called.
	/// </summary>
	private bool _rewardAdLoadedNotShow;

	public event Action OnRewardedAd;
	public event Action OnRewardedAdLoaded;
	public event Action OnRewardedAdClosed;
	public event Action OnInterAdClosed;
	public event Action OnNativeAdLoaded;
	public event Action OnNativeAdLoadFail;
	public event Action OnNativeAdClosed;

	/// ---------------- FB Ads ---------
	AudienceNetwork.InterstitialAd fbInterAd;
	/// <summary>
	/// Set by the Audience Network load callback and cleared on failure, click, close or Show;
	/// while it is true, LoadFBInterAd keeps the current ad instead of building a new one.
	/// </summary>
	bool isFbInterAdLoaded;

	AudienceNetwork.RewardedVideoAd fbRewardedVideoAd;
	bool isFbRewardVideoAdLoaded;
	/// <summary>
	/// The GameObject that Audience Network ads register with; it must be assigned before either
	/// Audience Network load method runs.
	/// </summary>
	public static GameObject adGO;

	public void Init(string adInitParameter)
	{
		Debug.Log("admob startInit");
		var parameterNode = SimpleJSON.JSONNode.Parse(adInitParameter);
		if (parameterNode == null)
		{
			Debug.LogWarning("error admob init parameter");
			return;
		}

		// The ad unit comes from the init JSON under the interstitial key, and the three callbacks
		// keep _interAdLoadedNotShow and OnInterAdClosed in step with the ad.
		_interstitial = new InterstitialAd(parameterNode[AppConst.InterstitialAdKey]);
		_interstitial.OnAdLoaded += InterstitialOnOnAdLoaded;
		_interstitial.OnAdFailedToLoad += InterstitialOnOnAdFailedToLoad;
		_interstitial.OnAdClosed += InterstitialOnOnAdClosed;

		Debug.Log("vungle init");

		var placementDict = new Dictionary<string, bool> {{"YOUR_VUNGLE_PLACEMENT_ID", false}};

		/// Initialise Vungle
		var placements = new string[placementDict.Keys.Count];
		placementDict.Keys.CopyTo(placements, 0);
		// Vungle receives the keys of placementDict as its placement list; its initialize event,
		// subscribed next, starts the first rewarded load.
		Vungle.init(GameConfig.VungleAndroidAppId, placements);

		initializeEventHandlers();
		_handlerMap = new Dictionary<string, Action<string>>
		{
			{AppConst.BannerAdKey, ShowBannerAd},
			{AppConst.InterstitialAdKey, ShowInterstitialAd},
			{AppConst.RewardAdKey, ShowRewardAd}
		};

		Debug.Log("admob inited -------------");
	}

	/// <summary>
	/// Builds a new rewarded ad on each call, wires its callbacks to the flag and the public
	/// events, then loads it; the guard keeps a loaded, unshown ad from being replaced.
	/// </summary>
	void LoadFBRewardedVideo()
	{
		if (isFbRewardVideoAdLoaded)
		{
			Debug.Log("FB RewardVideo Load not show");
			return;
		}
		fbRewardedVideoAd = new RewardedVideoAd("YOUR_FB_REWARDED_PLACEMENT_ID");
		fbRewardedVideoAd.Register(adGO);

		fbRewardedVideoAd.RewardedVideoAdDidLoad = delegate ()
		{
			UnityEngine.Debug.Log("RewardedVideo ad loaded.");
			isFbRewardVideoAdLoaded = true;
			if (OnRewardedAdLoaded != null)
				OnRewardedAdLoaded();
		};

		fbRewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error)
		{

			UnityEngine.Debug.Log("RewardedVideo ad failed to load with error: " + error);
			isFbRewardVideoAdLoaded = false;
		};

		fbRewardedVideoAd.RewardedVideoAdWillLogImpression = delegate ()
		{

			UnityEngine.Debug.Log("RewardedVideo ad logged impression.");
		};

		fbRewardedVideoAd.RewardedVideoAdDidClick = delegate ()
		{

			UnityEngine.Debug.Log("RewardedVideo ad clicked.");
			isFbRewardVideoAdLoaded = false;
		};

		fbRewardedVideoAd.RewardedVideoAdDidClose = delegate ()
		{
			UnityEngine.Debug.Log("RewardedVideo ad closed.");
			isFbRewardVideoAdLoaded = false;
			if (OnRewardedAdClosed != null)
				OnRewardedAdClosed();
		};

		// Completion raises the reward event, and closing separately raises OnRewardedAdClosed, so
		// listeners get both events for one watched ad.
		fbRewardedVideoAd.RewardedVideoAdComplete = delegate ()
		{

			UnityEngine.Debug.Log("RewardedVideo ad complete.");
			if (OnRewardedAd != null)
				OnRewardedAd();
		};

		fbRewardedVideoAd.LoadAd();
	}

	/// <summary>
	/// Follows the same pattern as the rewarded loader, but only closing raises a public event; a
	/// successful load raises none.
	/// </summary>
	void LoadFBInterAd()
	{
		if (isFbInterAdLoaded)
		{
			Debug.Log("FB Interstitial Load not show");
			return;
		}

		fbInterAd = new AudienceNetwork.InterstitialAd("YOUR_FB_INTERSTITIAL_PLACEMENT_ID");
		fbInterAd.Register(adGO);
		fbInterAd.InterstitialAdDidLoad = delegate ()
		{
			UnityEngine.Debug.Log("FB Interstitial ad loaded.");
			isFbInterAdLoaded = true;
		};

		fbInterAd.InterstitialAdDidFailWithError = delegate (string error)
		{

			UnityEngine.Debug.Log("FB Interstitial ad failed to load with error: " + error);
			isFbInterAdLoaded = false;
		};

		fbInterAd.InterstitialAdWillLogImpression = delegate ()
		{

			UnityEngine.Debug.Log("FB Interstitial ad logged impression.");
		};

		fbInterAd.InterstitialAdDidClick = delegate ()
		{

			UnityEngine.Debug.Log("FB Interstitial ad clicked.");
			isFbInterAdLoaded = false;
		};

		fbInterAd.InterstitialAdDidClose = delegate ()
		{
			UnityEngine.Debug.Log("FB Interstitial ad closed.");
			isFbInterAdLoaded = false;

			if (OnInterAdClosed != null)
				OnInterAdClosed();
		};

		Debug.Log("FB Interstitial Load");
		fbInterAd.LoadAd();
	}

	/// <summary>
	/// The Vungle callbacks are static events, so each call to this method adds another full set of
	/// handlers.
	/// </summary>
	private void initializeEventHandlers()
	{
		/// Vungle init événements
		/// Vungle Ad start event


		Vungle.onAdStartedEvent += (placementID) =>
	   {
		   Debug.Log("vungle Ad " + placementID + " is starting!Pause your game " +
					 " animation or sound here.");
	   };

		/// Vungle Ad end event
		Vungle.onAdFinishedEvent += (placementID, args) =>
	   {
		   Debug.Log("vungle Ad finished - placementID " + placementID + ", was call to action clicked:" + args.WasCallToActionClicked +
					 ", is completed view:" + args.IsCompletedView);
		   // Perform actions based on whether it was a call to action click or video completion

		   if (args.IsCompletedView && OnRewardedAd != null)
		   {
			   // The reward is raised only for a completed view, while the closed event below
			   // fires either way, so a skipped video gives a close without a reward.
			   Debug.Log("vungle OnRewardedAd");
			   OnRewardedAd();
		   }

		   if (OnRewardedAdClosed != null)
			   OnRewardedAdClosed();
	   };

		/// Vungle playable state changed
		Vungle.adPlayableEvent += (placementID, adPlayable) =>
	   {
		   if (adPlayable)
		   {
			   // A playable placement marks Vungle ready and notifies loaded listeners; a
			   // non-playable one clears the flag.
			   _rewardAdLoadedNotShow = true;
			   Debug.Log("vungle reward ad loaded" + DateTime.Now);
			   if (OnRewardedAdLoaded != null)
			   {
				   OnRewardedAdLoaded();
			   }
			   else
			   {
				   Debug.Log("vungle reward ad not loaded");
			   }
		   }
		   else
		   {
			   _rewardAdLoadedNotShow = false;
			   Debug.Log("vungle reward ad fail to load");
		   }

		   Debug.Log("vungle Ad's playable state has been changed! placementID " + placementID + ".Now: " +
					 adPlayable);
	   };

		/// Vungle Log event
		Vungle.onLogEvent += (log) => Debug.Log("vungle Log: " + log);

		/// Vungle SDK initialised event
		Vungle.onInitializeEvent += () =>
	   {
		   Debug.Log("vungle SDK initialized");

		   // The first rewarded load waits until Vungle reports it is initialized, and it also
		   // requests an Audience Network rewarded ad.
		   LoadRewardAd(string.Empty);
	   };
	}

	/// <summary>
	/// Dispatches on the JSON's ad type through _handlerMap; any failure is only logged.
	/// </summary>
	public void ShowAd(string adParameterJson, Action<object> onAdShowed)
	{
		if (!AdUtils.TypeShowAd(adParameterJson, _handlerMap))
		{
			Debug.LogWarning("AdMob Ad Error");
		}
	}

	public void ShowBannerAd(string adUnitId)
	{
	}

	public void ShowInterstitialAd(string adUnitId)
	{
		Debug.Log("Show interstitial Ad");

		// When neither network has an interstitial loaded, nothing is shown and no event fires.
		if (isFbInterAdLoaded)
		{
			Debug.Log("show fb interstital ad" + DateTime.Now);
			fbInterAd.Show();
			isFbInterAdLoaded = false;
		}
		else if (_interstitial.IsLoaded())
		{
			Debug.Log("show google interstital ad" + DateTime.Now);
			_interAdLoadedNotShow = false;
			_interstitial.Show();
		}
	}

	public void ShowRewardAd(string adUnitId)
	{
		Debug.Log("show rewared ad");

		// If no Audience Network ad is loaded, this falls back to Vungle, but only when that
		// placement reports an ad is available.
		if (isFbRewardVideoAdLoaded)
		{
			Debug.Log("fb show rewared ad");
			fbRewardedVideoAd.Show();
			isFbRewardVideoAdLoaded = false;
		}
		else
		{
			Debug.Log("vungle show rewared ad");

			if (Vungle.isAdvertAvailable("YOUR_VUNGLE_PLACEMENT_ID"))
			{
				_rewardAdLoadedNotShow = false;
				Debug.Log("vungle start show rewared ad");
				Vungle.playAd("YOUR_VUNGLE_PLACEMENT_ID");
			}
		}
	}

	private void BannerViewOnOnAdClosed(object sender, EventArgs eventArgs)
	{
		Debug.Log("banner closed");

		// Destroys the sender only when it is a BannerView.
		var bannerView = sender as BannerView;
		if (bannerView != null)
		{
			Debug.Log("banner destroy");
			bannerView.Destroy();
		}
	}

	private void BannerViewOnOnAdLoaded(object sender, EventArgs eventArgs)
	{
		Debug.Log("banner loaded");
		var bannerView = sender as BannerView;
		if (bannerView != null)
		{
			Debug.Log("banner show");
			bannerView.Show();
		}
	}

	/// <summary>
	/// Always requests an Audience Network interstitial first, then a Google one unless a Google ad
	/// is already waiting.
	/// </summary>
	public void LoadInterstitialAd(string adUnitId)
	{
		LoadFBInterAd();

		if (_interAdLoadedNotShow)
		{
			Debug.Log("Google InterAd Load not show");
			return;
		}
		Debug.Log("load InterstitialAd" + DateTime.Now);
		AdRequest.Builder builder = new AdRequest.Builder();
		AdRequest request = builder.Build();
		_interstitial.LoadAd(request);
	}

	private void InterstitialOnOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs adFailedToLoadEventArgs)
	{
		_interAdLoadedNotShow = false;
		Debug.Log("fail load admob intersitial:" + adFailedToLoadEventArgs.Message);
	}

	private void InterstitialOnOnAdClosed(object sender, EventArgs eventArgs)
	{
		Debug.Log("Interstitial Closed");
		if (OnInterAdClosed != null)
		{
			OnInterAdClosed();
		}
	}

	private void InterstitialOnOnAdLoaded(object sender, EventArgs eventArgs)
	{
		_interAdLoadedNotShow = true;
		Debug.Log("Interstitial Loaded");
	}

	/// <summary>
	/// Starts rewarded loads on both networks; the Vungle load is requested whatever
	/// _rewardAdLoadedNotShow holds.
	/// </summary>
	public void LoadRewardAd(string adUnitId)
	{
		LoadFBRewardedVideo();
		
		if (_rewardAdLoadedNotShow)
		{
			Debug.Log("rewardAdLoaded but not show");
		}
		Debug.Log("vungle load rewardAd");
		Vungle.loadAd("YOUR_VUNGLE_PLACEMENT_ID");
	}

    public void ShowNativeAd(string pId)
    {
    }
}
