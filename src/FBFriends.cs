/*
 * Logs the player in to Facebook only when more than 86400 seconds have passed since the last
 * profile fetch that returned a picture. It then requests the player's own profile and a list of
 * invitable friends through the Graph API. The profile reply fills GameData and stores the fetch
 * time. The friends reply rebuilds the static myFriends list and caches it in PlayerPrefs.
 * Whichever reply completes the login condition queues the FBLoginSuccess event, and
 * isLoginSuccess keeps that from happening twice in one run. LoadFriendsFromCache rebuilds the
 * list from the cache without a network call.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

public class FBFriends : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only.
    /// </summary>
    public static FBFriends Instance;

    public static List<FriendData> myFriends;

    private bool isLoginSuccess = false;

    /// <summary>
    /// Set once this run's friend list has arrived, even an empty one.
    /// </summary>
    private bool isFriendsLoaded = false;

    public static void LoadFriendsFromCache()
    {
        myFriends = new List<FriendData>();

        var friends = PlayerPrefs.GetString("friends");
        // A missing key gives an empty string and an empty list. The trailing comma written by
        // GetFriendsCallback leaves an empty last entry, which the field-count check skips.
        if (friends.Length > 0)
        {
            var list = friends.Split(',');

            if (list != null && list.Length > 0)
            {
                foreach (var item in list)
                {
                    var values = item.Split('|');

                    // Entries with any other number of '|'-separated fields are skipped silently.
                    // E.g. "a|b" is dropped.
                    if (values.Length == 3)
                    {
                        myFriends.Add(new FriendData(values[0], values[1], values[2], false));
                    }
                }
            }
        }
    }

    public static void CleanShowStatus()
    {
        // Needs myFriends to be set first, by Awake, a cache load or the friends reply.
        for (var i = 0; i < myFriends.Count; i++)
        {
            myFriends[i].show = false;
        }
    }

    void Awake()
    {

        // Later instances still run, but Instance keeps pointing at the first.
        if (Instance == null)
            Instance = this;

        if (myFriends == null)
        {
            myFriends = new List<FriendData>();
        }

    }

    public void GetFriendsList()
    {
        var nowSeconds = DateUtils.GetSecondsByCurrentTime();
        // A missing key falls back to "0", so the check below then passes whenever the current
        // value exceeds 86400.
        var lastSeconds = long.Parse(PlayerPrefs.GetString("lastgetme", "0"));
        // 86400 seconds is one day. Within it, no login or Graph request is made.
        if (nowSeconds - lastSeconds > 86400L)
        {
            List<string> permissions = new List<string>() { "public_profile", "email", "user_friends" };

            Debug.Log("[FBFriends] start");
            FB.LogInWithReadPermissions(permissions, AuthCallback);
        }
    }

    private void AuthCallback(ILoginResult result)
    {
        // The result object is not inspected; FB.IsLoggedIn alone decides.
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            Debug.Log("[FBFriends] login success");
            // Both Graph requests below are sent at once, and their replies may arrive in either
            // order.
            AccessToken aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
            
            Debug.Log("[FBFriends] token:" + aToken);
            //获得me贴图
            FB.API("me?fields=id,picture.width(80).height(80),name", HttpMethod.GET, GetMeCallback);
            
            //获得好友列表
            FB.API("me/invitable_friends?fields=id,name,picture.width(60).height(60)&limit=40", HttpMethod.GET, GetFriendsCallback);

            // Print current access token's User ID
            Debug.Log(aToken.UserId);

            // Print available permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log("[FBFriends] " + perm);
            }
        }
        else
        {
            Debug.Log("[FBFriends] login failed");
        }
    }

    private void GetMeCallback(IGraphResult igr)
    {
        string result = igr.RawResult;
        Debug.Log("[FBFriends] get me success :" + result);

        //解析json数据
        var node = JSONNode.Parse(result);

        string id = node["id"];
        string name = node["name"];
        string url = node["picture"]["data"]["url"];

        // Each field is applied only when present and non-empty, so a partial reply keeps the
        // earlier GameData values.
        if (id != null && id.Length > 0)
        {
            Debug.Log("[FBFriends] me id:" + id);
            GameData.FBID = id;
        }

        if (name != null && name.Length > 0)
        {
            Debug.Log("[FBFriends] me name:" + name);
            GameData.LocalPlayerName = name;
        }

        if (url != null && url.Length > 0)
        {
            Debug.Log("[FBFriends] me url:" + url);
            // The time is saved only when a picture URL arrives, so a reply without one lets the
            // next GetFriendsList log in again.
            PlayerPrefs.SetString("lastgetme", DateUtils.GetSecondsByCurrentTime() + "");
            GameData.MyFBImage = url;
            GameData.LocalPlayerAvatorId = -1;

            // The friend cache checked here may come from an earlier run, so login can finish
            // before the new friend list arrives; with no cache it waits for the list, even an
            // empty one.
            if ((PlayerPrefs.GetString("friends", string.Empty).Length > 0 || isFriendsLoaded) && !isLoginSuccess)
            {
                LoginSucess();
            }
        }
    }

    private void LoginSucess()
    {
        // Only an empty version is replaced. A set value is left as is.
        if (GameData.Version == string.Empty)
        {
            GameData.Version = "2.3";
        }
        isLoginSuccess = true;
        // Queued rather than triggered, so listeners run on the next EventManager.Update.
        // QueueSimpleEvent drops it if nothing listens yet.
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.FBLoginSuccess);
    }

    private void GetFriendsCallback(IGraphResult igr)
    {
        string result = igr.RawResult;
        Debug.Log("[FBFriends] get friends success :" + result);

        //解析json数据
        var node = JSONNode.Parse(result)["data"];

        var size = node.Count;

        // A fresh list replaces any cached entries loaded earlier. An empty reply leaves it empty.
        myFriends = new List<FriendData>();

        for (var i = 0; i < size; i++)
        {
            var friendNode = node[i];

            string id = friendNode["id"];
            string name = friendNode["name"];
            string url = friendNode["picture"]["data"]["url"];
            
            Debug.Log("[FBFriends] name:" + name + " url:" + url);

            myFriends.Add(new FriendData(id, name, url, false));
        }

        // An empty reply does not overwrite the cache, so the earlier cached friends stay in
        // PlayerPrefs.
        if (myFriends.Count > 0)
        {
            var sb = new System.Text.StringBuilder();
            foreach (var item in myFriends) 
            {
                sb.Append(item.join() + ",");
            }
            // Each entry is followed by a comma, including the last, which LoadFriendsFromCache
            // tolerates.
            PlayerPrefs.SetString("friends", sb+"");
        }
        // Set even for an empty reply, so a profile reply arriving later can still finish login.
        isFriendsLoaded = true;

        // GetMeCallback sets MyFBImage only once a URL arrives, so this branch finishes login when
        // the profile reply came first.
        if (GameData.MyFBImage.Length > 0 && !isLoginSuccess)
        {
            LoginSucess();
        }
    }
}
