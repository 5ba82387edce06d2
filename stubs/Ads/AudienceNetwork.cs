// Stand-in for Facebook Audience Network (AudienceNetwork): not rebuilt. Every load succeeds with
// empty texts and blank images, at once, but a native ad after half a second of network time and
// never once disposed; showing an ad fires its impression, reward and close callbacks at once.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);
    public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);
    public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);

    public enum AdSize { BANNER_HEIGHT_50, BANNER_HEIGHT_90, RECTANGLE_HEIGHT_250 }

    public class AdHandler : MonoBehaviour { }
    public class NativeAdHandler : AdHandler { }

    public class AdView
    {
        public string PlacementId { get; private set; }
        public FBAdViewBridgeCallback AdViewDidLoad { get; set; }
        public FBAdViewBridgeErrorCallback AdViewDidFailWithError { get; set; }
        public FBAdViewBridgeCallback AdViewWillLogImpression { get; set; }
        public FBAdViewBridgeCallback AdViewDidClick { get; set; }
        public FBAdViewBridgeCallback AdViewDidFinishClick { get; set; }
        public AdView(string placementId, AdSize size) { PlacementId = placementId; }
        public void SetHandler(AdHandler h) { }
        /// <summary>
        /// Here LoadAd calls AdViewDidLoad before it returns, so a callback that is set only after
        /// LoadAd never fires; the SDK reports the load later, once it arrives from the network.
        /// </summary>
        public void LoadAd() { if (AdViewDidLoad != null) AdViewDidLoad(); }
        public bool Show(double y) { if (AdViewWillLogImpression != null) AdViewWillLogImpression(); return true; }
    }

    public class InterstitialAd
    {
        public string PlacementId { get; private set; }
        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad { get; set; }
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError { get; set; }
        public FBInterstitialAdBridgeCallback InterstitialAdWillLogImpression { get; set; }
        public FBInterstitialAdBridgeCallback InterstitialAdDidClick { get; set; }
        public FBInterstitialAdBridgeCallback InterstitialAdDidClose { get; set; }
        public InterstitialAd(string placementId) { PlacementId = placementId; }
        public void Register(GameObject go) { }
        public void SetHandler(AdHandler h) { }
        public void LoadAd() { if (InterstitialAdDidLoad != null) InterstitialAdDidLoad(); }
        public bool Show()
        {
            Debug.Log("[ad] interstitial " + PlacementId);
            if (InterstitialAdWillLogImpression != null) InterstitialAdWillLogImpression();
            if (InterstitialAdDidClose != null) InterstitialAdDidClose();
            return true;
        }
        public void Dispose() { }
    }

    public class RewardedVideoAd
    {
        public string PlacementId { get; private set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad { get; set; }
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdWillLogImpression { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClick { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClose { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdComplete { get; set; }
        public RewardedVideoAd(string placementId) { PlacementId = placementId; }
        public void Register(GameObject go) { }
        public void LoadAd() { if (RewardedVideoAdDidLoad != null) RewardedVideoAdDidLoad(); }
        public bool Show()
        {
            Debug.Log("[ad] rewarded video " + PlacementId);
            if (RewardedVideoAdWillLogImpression != null) RewardedVideoAdWillLogImpression();
            if (RewardedVideoAdComplete != null) RewardedVideoAdComplete();
            if (RewardedVideoAdDidClose != null) RewardedVideoAdDidClose();
            return true;
        }
    }

    public class NativeAd
    {
        public string PlacementId { get; private set; }
        public string Title { get { return ""; } }
        public string Body { get { return ""; } }
        public string SocialContext { get { return ""; } }
        public string CallToAction { get { return ""; } }
        public string IconImageURL { get { return ""; } }
        public string CoverImageURL { get { return ""; } }
        public Sprite IconImage { get; private set; }
        public Sprite CoverImage { get; private set; }
        public FBNativeAdBridgeCallback NativeAdDidLoad { get; set; }
        public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError { get; set; }
        public FBNativeAdBridgeCallback NativeAdWillLogImpression { get; set; }
        public FBNativeAdBridgeCallback NativeAdDidClick { get; set; }
        bool disposed;
        public NativeAd(string placementId) { PlacementId = placementId; }
        public void RegisterGameObjectForImpression(GameObject gameObject, params Button[] clickableButtons) { }
        /// <summary>
        /// NativeAdDidFailWithError is never called here, unlike the SDK on a failed load; a
        /// Dispose within the half second stops the load callback.
        /// </summary>
        public void LoadAd() { EngineLoop.Schedule(0.5f, () => { if (!disposed && NativeAdDidLoad != null) NativeAdDidLoad(); }); }
        /// <summary>
        /// The url is ignored, unlike the SDK, which downloads the image. The sprite is set only
        /// when the iterator is first advanced, for example by StartCoroutine.
        /// </summary>
        public IEnumerator LoadIconImage(string url) { IconImage = new Sprite { name = "native-icon" }; yield break; }
        public IEnumerator LoadCoverImage(string url) { CoverImage = new Sprite { name = "native-cover" }; yield break; }
        public void Dispose() { disposed = true; }
    }
}
