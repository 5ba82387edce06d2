// Stand-in for Mobvista native ads (AssemblyCSharpMVpass): not rebuilt. A load answers at once, as
// the native SDK does through the "nativeBridge" object, with one campaign of empty texts.
using System;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharpMVpass
{
    public enum MVAdCategory { MVAD_CATEGORY_ALL, MVAD_CATEGORY_GAME, MVAD_CATEGORY_APP }
    public enum MVAdTemplateType { TYPE_NORMAL_NATIVE, TYPE_VIDEO }

    [Serializable] public class MVTemplate { public MVAdTemplateType templateType; public int adsNum; }
    [Serializable] public class MVCampaign { public int index; public string appName; public string appDesc; public string adCall; public string iconUrl; public string imageUrl; }
    [Serializable] public class MVCampaignArrayWrapper { public MVCampaign[] objects; }
    [Serializable] public class MVCampaignTrack { public string url; }

    public static class MVUnity { public static void InitMVSDKInUnity(string appId, string appKey, string x) { } }

    public class MVNativeAdsUnity
    {
        /// <summary>
        /// Keeps none of its arguments, so unit, count, category and templates never change what a
        /// load returns; the real SDK requests ads for them.
        /// </summary>
        public void InitNativeAdsInUnity(string unitId, string fbPlacementId, int adsNum, bool autoCache, MVAdCategory category, MVTemplate[] templates) { }

        public void LoadNativeAdsInUnity()
        {
            var bridge = EngineLoop.SceneObjects.FirstOrDefault(g => g.name == "nativeBridge" && g.activeInHierarchy);
            if (bridge != null) bridge.SendMessage("callback_android_data", "{\"objects\":[{\"index\":0,\"appName\":\"\",\"appDesc\":\"\",\"adCall\":\"\",\"iconUrl\":\"\",\"imageUrl\":\"\"}]}");
        }

        public void RegisterViewForAndroid(int left, int top, int width, int height, int index) { }
        public void UnRegisterViewForAndroid(int index) { }
    }
}
