/*
 * Connects the event manager to the Google Play and Facebook SDK wrappers. Init builds the list of
 * purchasable product ids, hooks the login and payment callbacks, initialises both SDKs and
 * subscribes handlers for sign-in, achievements, leaderboards and purchases. Requests arrive as
 * events and become asynchronous SDK calls. Results go back out as queued events such as
 * AcDataLoaded, LeaderboardDataLoded, PaySuccess and UnlockAcSuccess, and some are also written to
 * GameData. A successful login triggers a load of achievement data.
 */
using GooglePlayGames.BasicApi;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
public static class SdkLogic {
    #region Private Fileds
    static GoogleSdk _googleSdk;
    static FaceBookSdk _faceBookSdk;
    #endregion Private Fileds

    public static void Init()
    {
        _googleSdk = new GoogleSdk();
        // The coin packs plus the no-ads product make up every id the store wrapper is given, and
        // OnPaySuccess recognises the same set.
        List<string> purchases = new List<string>();
        for (int i = 0, len = GameConfig.GoogleStoreProducts.Count; i < len; i++)
            purchases.Add(GameConfig.GoogleStoreProducts[i].ProductId);
        purchases.Add(GameConfig.NoAdProductData.ProductId);

        _googleSdk.OnLoginSuccess += OnLoginSuccess;
        _googleSdk.OnPaySuccess += OnPaySuccess;
        _googleSdk.OnPayFail += OnPayFail;
        _googleSdk.Init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY", purchases);


        _faceBookSdk = new FaceBookSdk();
        _faceBookSdk.Init(null);



        IEventMgr em = AppMgr.Instance.EventMgr;
        em.AddListener(EventEnums.SdkSighIn, OnSighIn);
        em.AddListener(EventEnums.ShareGame, OnShareGame);
        em.AddListener(EventEnums.RequestAcheivementData, OnRequestAcheivementData);
        em.AddListener(EventEnums.UnlockAcheivement, OnUnlockAcheivement);
        em.AddListener(EventEnums.IncreamentAcheivement, OnIncreamentAcheivement);
        em.AddListener(EventEnums.UpdateLeaderboardScore, OnUpdateLeaderboardScore);
        em.AddListener(EventEnums.LoadLeaderboardData, OnLoadLeaderboardData);

        em.AddListener(EventEnums.BuyProduct, OnBuyProduct);
        em.AddListener(EventEnums.LoadAcData, OnLoadAcData);

    }

    static void OnLoginSuccess(string jsonstr)
    {
        LoadAcData();
    }

    static void LoadAcData()
    {
        Debug.Log("lbac LoadAcData");
        // Each platform achievement is joined to its description by id through a nested scan; when
        // no description matches, Title and Desc stay null. The new map replaces
        // GameData.NetAcDataMap whole.
        _googleSdk.LoadAchievementData((IAchievement[] acList, IAchievementDescription[] acDescList) =>
        {
            ///Json 序列化反序列化有问题，不用Json
            /// 构造AchievementData
            Dictionary<string, AchievementData> acDataMap = new Dictionary<string, AchievementData>();
            for(int i = 0, len = acList.Length; i < len; i++)
            {
                AchievementData aAcData = new AchievementData();
                IAchievement aAc = acList[i];
                aAcData.AchievementId = aAc.id;
                aAcData.IsFinsh = aAc.completed;
                for (int j = 0; j < acDescList.Length; j++)
                {
                    IAchievementDescription aAcDesc = acDescList[j];
                    if (aAcDesc.id == aAc.id)
                    {
                        aAcData.Title = aAcDesc.title;
                        aAcData.Desc = aAcDesc.achievedDescription;
                    }
                }
                // Dictionary.Add throws on a repeated id, so the achievement list must not contain
                // duplicates.
                acDataMap.Add(aAcData.AchievementId,aAcData);
            }
            GameData.NetAcDataMap = acDataMap;
            Debug.Log("lbac load ac data success");
            AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<Dictionary<string, AchievementData>>(EventEnums.AcDataLoaded, acDataMap));
        });
    }

    static void OnLoadAcData(IEventData obj)
    {
        LoadAcData();
    }

    static void OnPayFail(string msg)
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.PayFail);
    }

    /// <summary>
    /// The no-ads product returns early with its own event and adds no coins. A coin pack queues
    /// PaySuccess for analytics and adds its GoldNum to GameData.Coins. An unknown id matches
    /// nothing and changes nothing.
    /// </summary>
    static void OnPaySuccess(string productId)
    {
        Debug.Log("支付成功:" + productId);
        //商品增加
        if(productId == GameConfig.NoAdProductData.ProductId)
        {
            GameData.NoAds = true;
            AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.PayRemoveAdsSuccess);
            return;
        }
        for (int i = 0, len = GameConfig.GoogleStoreProducts.Count; i < len; i++)
        {
            ProductData product = GameConfig.GoogleStoreProducts[i];
            if (product.ProductId == productId)
            {
                AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<ProductData>(EventEnums.PaySuccess, GameConfig.GoogleStoreProducts[i]));
                GameData.Coins += product.GoldNum;
                break;
            }
        }
    }

    static void OnBuyProduct(IEventData obj)
    {
        ParamEvent<ProductData> pEvent = obj as ParamEvent<ProductData>;
        ProductData product = pEvent.GetParam();
        // Only the product id reaches the SDK; the outcome comes back later through OnPaySuccess
        // or OnPayFail.
        _googleSdk.Pay(product.ProductId);
    }
    static void OnShowAchievement(IEventData obj)
    {
        _googleSdk.ShowAchievements();
    }


    /// <summary>
    /// Expects a ParamListEvent with the leaderboard id at index 0 and the requested count at index
    /// 1. Loading takes two steps: first the scores, then the profiles of their owners so that
    /// names can be attached. An empty score list queues LeaderboardDataLoded with null rather than
    /// an empty list, so listeners must check for null.
    /// </summary>
    static void OnLoadLeaderboardData(IEventData obj)
    {
        ParamListEvent pEvent = obj as ParamListEvent;
        Debug.Log("lbac id:" + pEvent.GetParam<string>(0) + " count:" + pEvent.GetParam<int>(1));
        _googleSdk.LoadLeaderboardData(pEvent.GetParam<string>(0), pEvent.GetParam<int>(1), (LeaderboardScoreData scoreData) =>
        {
            Debug.Log("lbac Get LeaderboardData：" + scoreData.Scores.Length);
            if (scoreData.Scores.Length <= 0)
            {
                AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<List<LeaderboardData>>(EventEnums.LeaderboardDataLoded, null));
                return;
            }

            List<string> userIds = new List<string>();
            foreach (var score in scoreData.Scores)
            {
                userIds.Add(score.userID);
            }
            _googleSdk.LoadUsers(userIds.ToArray(), (IUserProfile[] users) =>
            {
                List<LeaderboardData> lbList = new List<LeaderboardData>();
                foreach (var score in scoreData.Scores)
                {
                    // A score whose user profile did not load is dropped, so the list can be
                    // shorter than the score count. IsLocal marks the signed-in player's row.
                    IUserProfile userProfile = FindUser(users, score.userID);
                    if (userProfile != null)
                    {
                        LeaderboardData lbData = new LeaderboardData()
                        {
                            UserScore = score.value,
                            Rank = score.rank,
                            UserName = userProfile.userName,
                            IsLocal = userProfile.id == Social.localUser.id
                        };
                        lbList.Add(lbData);
                    }
                }
                AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<List<LeaderboardData>>(EventEnums.LeaderboardDataLoded, lbList));
            });
        });
    }

    /// <summary>
    /// Linear search that returns the first profile with a matching id, or null.
    /// </summary>
    static IUserProfile FindUser(IUserProfile[] userList, string userId)
    {
        for (int i = 0, len = userList.Length; i < len; i++)
        {
            if (userList[i].id == userId)
                return userList[i];
        }
        return null;
    }


    static void OnIncreamentAcheivement(IEventData obj)
    {
    }

    static void OnUpdateLeaderboardScore(IEventData obj)
    {
        ///需要先登陆了用户才能上传分数
        ///用户成绩为float
        ParamListEvent pEvent = obj as ParamListEvent;
        // Scores are floats but the leaderboard takes a long, so the value is multiplied by 10 and
        // truncated: 12.37 becomes 123.
        long score = (long)(pEvent.GetParam<float>(1) * 10f);
        Debug.Log("lbac Update LeadBoardScore:" + score);
        _googleSdk.UpdateLeadboardScore(pEvent.GetParam<string>(0), score, null);
    }
    static void OnUnlockAcheivement(IEventData obj)
    {
        ParamEvent<AchievementConfig> acEvent = obj as ParamEvent<AchievementConfig>;
        AchievementConfig ac = acEvent.GetParam();
        Debug.Log("lbac UnLockAc:" + ac.AchievementId);
        // UnlockAcSuccess is queued only when the SDK reports success; a failed unlock sends no
        // event.
        _googleSdk.UnlockAchievement(ac.AchievementId, (result)=> {
            if (result)
            {
                Debug.Log("lbac UnLockAc Success:" + ac.AchievementId);
                ////抛出解锁成就广播
                AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<string>(EventEnums.UnlockAcSuccess, ac.AchievementId));
            }
        });
    }

    static void OnRequestAcheivementData(IEventData obj)
    {
    }

    static void OnShareGame(IEventData obj)
    {
    }

    static void OnSighIn(IEventData obj)
    {
        _googleSdk.Login();
    }

}
