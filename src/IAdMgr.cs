/*
 * Declares an ad interface: Init takes a parameter string, and ShowAd reports back through an
 * Action<object> callback.
 */
using System;

/// <summary>
/// 广告管理接口，所有需要广告的地方都应该使用此接口。
/// </summary>
public interface IAdMgr
{
    void Init(string adInitParameter);

    void ShowAd(string adParameterJson, Action<object> onAdShowed);

    void ShowInterstitialAd(string pId);

    void ShowNativeAd(string pId);

    void ShowBannerAd(string pId);

    void ShowRewardAd(string pId);
}
