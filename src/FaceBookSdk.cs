/*
 * Wraps the Facebook Unity SDK's init, login, logout, canvas payment and link sharing behind
 * ISdkMgr. Each operation reports through a pair of public string callbacks whose argument
 * JsonUtils.GetJsonMsg builds from a message. The result handlers check in a fixed order: null
 * result, error text, cancellation, then non-empty raw result. Anything else is a failure, except
 * that login also succeeds on an empty response while the SDK reports a logged-in user. Pay, share
 * and logout do nothing unless a user is logged in, and Login does nothing if one already is.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

public class FaceBookSdk : ISdkMgr
{
    public delegate void StringCallBack(string jsonStr);

    /// <summary>
    /// Any callback may be left null; each is checked before it is invoked.
    /// </summary>
    public StringCallBack OnInitFail;

    public StringCallBack OnInitSuccess;

    public StringCallBack OnLoginFail;

    public StringCallBack OnLoginSuccess;

    public StringCallBack OnPayFail;

    public StringCallBack OnPaySuccess;

    public StringCallBack OnShareFail;

    public StringCallBack OnShareSuccess;



    public bool IsLogined
    {
        get
        {
            return FB.IsLoggedIn;
        }
    }


    public void Init(string sdkParameterJson)
    {
        // Completion goes to OnInitComplete; OnHideUnity is an empty handler.
        FB.Init(OnInitComplete, OnHideUnity);
    }


    public void Pay(string payParameterJson)
    {

        if (!IsLogined)
        {
            // Returns silently, so no pay callback fires when no one is logged in.
            return;
        }

        var node=JSONNode.Parse(payParameterJson);

        // Requests the item named by BuyItemId with action "purchaseitem" and quantity 1. The
        // reply goes to OnPayResult.
        FB.Canvas.Pay((string)node["BuyItemId"], "purchaseitem", 1, null, null, null, null, null, OnPayResult);
    }


    public void Login(string loginParameterJson)
    {
        if (IsLogined)
        {
            return;
        }


        List<string> permissions = new List<string>() { "public_profile", "email", "user_friends" };

        // The result goes to OnLoginResult, which picks the success or failure callback.
        FB.LogInWithReadPermissions(permissions, OnLoginResult);
    }

    /// <summary>
    /// 登出
    /// </summary>
    public void LogOut()
    {
        if (!IsLogined)
        {
            return;
        }
        FB.LogOut();
    }

  

    public void ShowRank()
    {

    }

    public void ShowAchievements()
    {

    }

    /// <summary>
    /// 分享
    /// </summary>
    public void ShareGame(string shareParameterJson)
    {
		if(!IsLogined)
		{
			return;
		}
		
        var node = JSONNode.Parse(shareParameterJson);

        // Only the URI key is required. Title and content may be missing.
        if (node == null || node[AppConst.ShareUriKey] == null)
        {
            Debug.LogWarning("error share parameter");
            return;
        }

        // new Uri throws when the value is not an absolute URI, and that exception reaches the
        // caller.
        FB.ShareLink(new Uri(node[AppConst.ShareUriKey]), node[AppConst.ShareTitleKey], node[AppConst.ShareContentKey],
            null, OnShareResult);
    }

    private void OnShareResult(IShareResult result)
    {
        if (result == null)
        {
            ShareFail("Share Error Null Response");
            return;
        }

        // Error text wins over cancellation, and both win over any raw data.
        if (!string.IsNullOrEmpty(result.Error))
        {
            ShareFail("Share Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            ShareFail("Share Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            if (OnShareSuccess != null)
                OnShareSuccess(JsonUtils.GetJsonMsg("Share Success Response:\n" + result.RawResult));
        }
        else
        {
            // Reached when nothing failed or was cancelled but no raw data came back.
            ShareFail("Share Error Null Response\n");
        }
    }


    private void OnHideUnity(bool isunityshown)
    {

    }


    private void OnInitComplete()
    {
        Debug.Log("[FBFriends] init success");
        // FB.Init can complete without initializing, so the state is checked here rather than
        // assumed.
        if (FB.IsInitialized)
        {
            if (OnInitSuccess != null)
                OnInitSuccess(JsonUtils.GetJsonMsg("init success"));
        }
        else
        {
            if (OnInitFail != null)
                OnInitFail(JsonUtils.GetJsonMsg("facebook init fail"));
        }
        // App activation is attempted after both success and failure.
        OnActiveApp();
    }

    //分享失败
    void ShareFail(string errMsg)
    {
        if (OnShareFail != null)
            OnShareFail(JsonUtils.GetJsonMsg(errMsg));
    }

    //登录失败
    void LoginFail(string errMsg)
    {
        if (OnLoginFail != null)
            OnLoginFail(JsonUtils.GetJsonMsg(errMsg));
    }

    //支付失败
    void PayFail(string errMsg)
    {
        if (OnPayFail != null)
            OnPayFail(JsonUtils.GetJsonMsg(errMsg));
    }



    private void OnPayResult(IPayResult result)
    {
		if(result==null)
		{
			PayFail("Pay Error Null Response");
			return;
		}
        
        if (!string.IsNullOrEmpty(result.Error))
        {
            // The SDK error code is appended to the message.
            PayFail("Pay Error Response:\n" + result.Error + "\nerrcode" + result.ErrorCode);
        }
        else if (result.Cancelled)
        {
            PayFail("Pay Cancelled Response:\n" + result.RawResult + "\nerrcode" + result.ErrorCode);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            if (OnPaySuccess != null)
                OnPaySuccess(JsonUtils.GetJsonMsg("Pay Success Response:\n" + result.RawResult));
        }
        else
        {
            PayFail("Pay Error Response:errcode\n" + result.ErrorCode);
        }
    }


    private void OnLoginResult(ILoginResult result)
    {
        if (result == null)
        {
			LoginFail("Login Error Null Response");
			return;
		}
		
        if (!string.IsNullOrEmpty(result.Error))
        {
            LoginFail("Login Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            LoginFail("Login Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            if (OnLoginSuccess != null)
                OnLoginSuccess(JsonUtils.GetJsonMsg("Login Success Response:\n" + result.RawResult));
        }
        else if (IsLogined)
        {
            // An empty reply still counts as success when the SDK already reports a logged-in
            // user.
            if (OnLoginSuccess != null)
                OnLoginSuccess(JsonUtils.GetJsonMsg("Login Success Empty Response"));
        }
        else
        {
            // Empty response and not logged in.
            LoginFail("LoginFail:Empty Response");
        }

    }
    public void OnActiveApp()
    {
        Debug.Log("Facebook try ActiveApp");
        // Called on every init completion, whatever its outcome.
        FB.ActivateApp();
        Debug.Log("FaceBookApp Active Finish:" + FB.AppId);
    }
}
