/*
 * Fetches remote settings once at startup and exposes them as the rating-guide switch and two
 * native-click values. It also sets GameData.Invite and GameData.RestartMC. Init resets the values
 * to off or zero, then starts the download on AppMgr only when the network is reachable; otherwise
 * the defaults stand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;

public static class RemoteConfig {

    private const string _RatingOpenKey = "comments";
    private const string _MissNativeClickKey = "efbnpr";
    private const string _MVMissNativeClickKey = "emvnpr";
    private const string _Invite = "invite";
    private const string _restartmc = "restartmc";
    /// <summary>
    /// A flag counts as on only when its value equals this; any other number reads as off.
    /// </summary>
    private const int _OpenValue = 1;
    private const int _CloseValue = 0;

    public static bool OpenRatingGuide { get; private set; }
    public static int MVMissNativeClick { get; private set; }
    public static int MissNativeClick { get; private set; }

    public static void Init() {
        OpenRatingGuide = false;
        MissNativeClick = 0;
        MVMissNativeClick = 0;
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;
        AppMgr.Instance.StartCoroutine(LoadProcess());
    } 

    static IEnumerator LoadProcess() {
        WWW www = new WWW("http://remote-config.example/api.php/index/config/appid/46");
        yield return www;
        // The response text is read before Dispose releases the request.
        string configStr = www.text;
        www.Dispose();
        Debug.Log(configStr);
        try {
            JSONNode jsonConfig = JSONNode.Parse(configStr);
            int val = jsonConfig[_RatingOpenKey].AsInt;
            OpenRatingGuide = val == _OpenValue ? true : false;
            MissNativeClick = jsonConfig[_MissNativeClickKey].AsInt;
            MVMissNativeClick = jsonConfig[_MVMissNativeClickKey].AsInt;
            GameData.Invite = jsonConfig[_Invite].AsInt == _OpenValue ? true : false;
            GameData.RestartMC = jsonConfig[_restartmc].AsInt == _OpenValue ? true : false;
            Debug.Log("missclicl:"+MissNativeClick);
        } catch (Exception e) {
            OpenRatingGuide = true;
            MissNativeClick = 0;
            GameData.Invite = true;
            GameData.RestartMC = false;
            Debug.LogError("server error:" + e.Message);
        }
    }
}
