/*
 * Creates the app's single manager object the first time Instance is read. It sets up saved data,
 * the event and sound managers, ad hooks and the game logic modules, then queues the startup
 * events. Update pumps the event manager every frame, and DelayAction runs a callback after a
 * delay through a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class AppMgr : MonoBehaviour
{
    private static AppMgr _instance;

    public IEventMgr EventMgr { get; protected set; }
    public SoundMgr SoundMgr { get; protected set; }

    /// <summary>
    /// The first read builds a GameObject and calls Init; _instance is assigned before Init runs,
    /// so the Instance calls inside Init get it back without recursing.
    /// </summary>
    public static AppMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("AppMgr");
                _instance = go.AddComponent<AppMgr>();
                _instance.Init();
            }
            return _instance;
        }
    }

    private void Init()
    {
		Debug.Log("start app");

        //first start game init
        if (GameData.Version == string.Empty)
        {
            // Clears the friends and lastgetme prefs and the avatar data only when
            // GameData.Version is empty.
            PlayerPrefs.SetString("friends", string.Empty);
            PlayerPrefs.SetString("lastgetme", "0");
            GameData.LocalPlayerAvatorId = 0;
            GameData.MyFBImage = string.Empty;
        }
		
        EventMgr = new EventManager();
        SoundMgr = new SoundMgr();

        // Set before the logic modules start, so Audience Network loads have a GameObject to
        // register with.
        AdmobSdk.adGO = gameObject;

        AdLogic.Init();
        ItemMgr.Init();
        BattleSceneMgr.Init();
        LimitTimeGameLogic.Init();
        SoundLogic.Init();
        AchievementLogic.Init();
        SdkLogic.Init();
        LeaderboardLogic.Init();
        AnalyzeLogic.Init();

        RemoteConfig.Init();

        Instance.EventMgr.QueueEvent(new ParamEvent<string>(EventEnums.PlayBGM, "bgm"));
        Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);
        Instance.EventMgr.QueueSimpleEvent(EventEnums.SdkSighIn);

        InitAppsFlyer();
    }

    void InitAppsFlyer()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
    }

    private void Update()
    {
        EventMgr.Update(20);
    }
    IEnumerator DelayProcess(float delayTime, Action onDelayEnd)
    {
        yield return new WaitForSeconds(delayTime);
        if (onDelayEnd != null) onDelayEnd();
    }

    /// <summary>
    /// A null callback starts no coroutine; WaitForSeconds counts scaled time, so a time scale of
    /// zero holds the callback back.
    /// </summary>
    public void DelayAction(float delayTime, Action onDelayEnd)
    {
        if (onDelayEnd == null)
            return;
        StartCoroutine(DelayProcess(delayTime, onDelayEnd));
    }
}
