using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class GoogleSdk : IStoreListener
{
    
    public ProductCollection Products { get; private set; }

    public GoogleSdk.StringCallBack OnInitFail;
    public GoogleSdk.StringCallBack OnInitSuccess;

    public GoogleSdk.StringCallBack OnLoginFail;
    public GoogleSdk.StringCallBack OnLoginSuccess;

    public GoogleSdk.StringCallBack OnPayFail;
    public GoogleSdk.StringCallBack OnPaySuccess;

    public bool IsLogined
    {
        get { return Social.Active.localUser.authenticated; }
    }

    private IStoreController _controller;
    private CrossPlatformValidator _validator;

    public void Init(string payKey, List<string> productIds)
    {
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);
        string publicPayKey = payKey;
        if (string.IsNullOrEmpty(publicPayKey))
        {
            Debug.LogError("midaren no google public key");
            return;
        }

        var configuration = builder.Configure<IGooglePlayConfiguration>();
        configuration.SetPublicKey(publicPayKey);
        _validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
            AppleTangle.Data(), Application.identifier);


        int count = productIds.Count;
        for (int i = 0; i < count; i++)
        {
            builder.AddProduct(productIds[i], ProductType.Consumable);
        }
        
        UnityPurchasing.Initialize(this, builder);


        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();
        
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }
    
    public void Pay(string itemId)
    {
        if (_controller == null)
        {
            Debug.LogWarning("unity iap not inited!");
            return;
        }
        
        Product product = _controller.products.WithID(itemId);
        if (product == null || !product.availableToPurchase)
        {
            Debug.LogWarning("not available itemId:" + itemId);
            return;
        }
        _controller.InitiatePurchase(product);
    }

    public void Login()
    {
        if (IsLogined)
        {
            Debug.LogWarning("midaren user is logined");
            return;
        }
        
        Debug.Log("midaren start login");
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                if (OnLoginSuccess != null)
                    OnLoginSuccess("midaren Login Successful");
            }
            else
            {
                if (OnLoginFail != null)
                    OnLoginFail("midaren Failed to sign in with Google Play Games.");
            }
        });
    }

    public void LogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    public void ShowRank()
    {
        if (IsLogined)
            Social.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        if (IsLogined)
            Social.ShowAchievementsUI();
    }

    public void ShareGame(string shareParameterJson)
    {
    }

    #region Unity Purchasing

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Unity IAP init fail Billing failed to initialize!");
        
        string failStr = string.Empty;
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                failStr = ("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                failStr = ("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                failStr = ("No products available for purchase!");
                break;
        }

        Debug.LogWarning(failStr);
        if (OnInitFail != null)
        {
            OnInitFail(JsonUtils.GetJsonMsg(failStr));
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        var productId = e.purchasedProduct.definition.id;
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

#if UNITY_ANDROID || UNITY_IOS || UNITY_STANDALONE_OSX
        bool receiptValid = false;
        try
        {
            IPurchaseReceipt[] receipts = _validator.Validate(e.purchasedProduct.receipt);
            foreach (IPurchaseReceipt receipt in receipts)
            {
                if (receipt.productID == productId)
                {
                    receiptValid = true;
                    break;
                }
            }
        }
        catch (IAPSecurityException ex)
        {
            Debug.LogWarning("Invalid receipt: " + ex.Message);
        }

        if (!receiptValid)
        {
            Debug.LogWarning("Receipt rejected for: " + productId);
            if (OnPayFail != null)
            {
                OnPayFail("Invalid receipt");
            }
            return PurchaseProcessingResult.Complete;
        }
#endif
        
        if (OnPaySuccess != null)
        {
            OnPaySuccess(productId);
        }
        
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("Purchase Failed:" + p);
        if (OnPayFail != null)
        {
            OnPayFail(p.ToString());
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("init success");
        _controller = controller;
        IAppleExtensions appleExtensions = extensions.GetExtension<IAppleExtensions>();
        appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        
                if (OnInitSuccess != null)
                {
                    OnInitSuccess("init success");
                }
    }

    #endregion

    #region Archivement && Leadboard

    public void UnlockAchievement(string achId, Action<bool> onUnlockResult = null)
    {
       Debug.Log("midaren UnlockArchievement:" + achId);
        if(IsLogined)
            Social.ReportProgress(achId, 100, success => {
                if (onUnlockResult != null)
                    onUnlockResult(success);
            });
    }

    public void IncrementAchievement(string achId, int steps, Action<bool> onIncrementResult = null)
    {
        Debug.Log("midaren IncrementArchievement:" + achId + " " + steps);
        PlayGamesPlatform platForm = (PlayGamesPlatform)Social.Active;
        platForm.IncrementAchievement(achId, steps, success =>
        {
            if (onIncrementResult != null)
                onIncrementResult(success);
        });
    }

    public void UpdateLeadboardScore(string leaderbordId, long score, Action<bool> onUpdateResult = null)
    {
        Debug.Log("midaren UpdateLeadboardScore " + leaderbordId + " " + score);
        Social.ReportScore(score, leaderbordId, success =>
        {
            Debug.Log("midaren ReportScoreSuccess");
            if (onUpdateResult != null)
                onUpdateResult(success);
        });
    }

    public void LoadLeaderboardData(string leaderbordId, int count,Action<LeaderboardScoreData> onData)
    {
        Debug.Log("midaren loadleaderboard " + leaderbordId + " " + count);
        PlayGamesPlatform.Instance.LoadScores(leaderbordId, LeaderboardStart.TopScores, count,
            LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (LeaderboardScoreData data) =>
            {
                if (onData != null)
                {
                    Debug.Log("midaren loadleaderboard success " + data.Title);
                    onData(data);
                }
            }
        );
    }

    public void LoadAchievementData(Action<IAchievement[], IAchievementDescription[]> onLoadEnd)
    {
        Debug.Log("midaren loadarchievement");
        PlayGamesPlatform.Instance.LoadAchievements((IAchievement[] acievements) =>
            {
                PlayGamesPlatform.Instance.LoadAchievementDescriptions((IAchievementDescription[] descs) =>
                {
                    if (onLoadEnd != null)
                    {
                        Debug.Log("midaren loadarchievement success "+descs.Length);
                        onLoadEnd(acievements, descs);
                    }
                });          
            }
        );
    }

    #endregion

    public void LoadUsers(string[] userIds, Action<IUserProfile[]> onLoaded)
    {
        Social.LoadUsers(userIds,onLoaded);
    }

    //deffred signal
    private void OnDeferred(Product item)
    {
        Debug.LogWarning("Purchase deferred: " + item.definition.id);
    }

    public delegate void StringCallBack(string jsonStr);
}
