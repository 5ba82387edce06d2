/*
 * Lets the player pick friends to challenge, send them one app request and collect a coin reward
 * when the request goes through. One row is built per entry in FBFriends.myFriends, and _itemList
 * stays index-aligned with that list, which every loop here relies on. Each selection adds 10
 * coins to the pending reward shown in CoinValue, up to InviteFriendsMaxReward. A successful send
 * adds that amount to GameData.Coins, starts each selected friend's cooldown and closes the view.
 * On first display every visible friend is selected.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;

public class ChallengeFriendsView : BaseUiView {

    public Transform ContentTrans;
    public GameObject CloseBtn;
    public Text CoinValue;
    public GameObject CoinIcon;
    public GameObject InviteFriendBtn;
    public Image MePhotoImage;
    public Text BestScoreTxt;
    public GameObject SelectAllBtn;
    public GameObject UnSelectAllBtn;

    bool isLoadMePhoto = false;
    /// <summary>
    /// Lets UpdateDiplay select all friends only the first time it runs.
    /// </summary>
    bool isInitSelectAll = false;

    List<ChallengeFriendsItem> _itemList;

    void Awake() {
        LoadMyFBInfo();
        LoadFriend();

        UGUIEventListener.Get(CloseBtn).onClick += OnClose;
        UGUIEventListener.Get(InviteFriendBtn).onClick += OnInviteFriend;
        UGUIEventListener.Get(SelectAllBtn).onClick += OnSelectAllBtn;
        UGUIEventListener.Get(UnSelectAllBtn).onClick += OnUnSelectAllBtn;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowChallengeFriends, OnShow);
        Hide();
        CoinIcon.SetActive(false);
    }

    private void OnUnSelectAllBtn(GameObject go) {
        for (int i = 0; i < FBFriends.myFriends.Count; i++) {
            // Rows still in cooldown are skipped, so their friends' select flags stay as they
            // were.
            if (_itemList[i].isShow) {
                OnSelect(FBFriends.myFriends[i], false);
            }
        }
        UpdateDiplay();
    }

    private void OnSelectAllBtn(GameObject go) {
        for (int i = 0; i < FBFriends.myFriends.Count; i++) {
            if (_itemList[i].isShow) {
                OnSelect(FBFriends.myFriends[i], true);
            }
        }
        UpdateDiplay();
        // UpdateDiplay passes null, so only real clicks are logged.
        if(go != null) {
            AnalyzeLogic.LogEvent("ChallengeScreen", "ClickCheckAll", null, null);
        }
    }

    void LoadMyFBInfo()
    {
		if (isLoadMePhoto) {
			return;
		}
        Debug.Log("[FBFriends] ChallengeFriendsView LoadMyFBInfo FBID: " + GameData.FBID);
        if (!GameData.IsFBLogin)
            return;
        // isLoadMePhoto is set only after a successful download, so a failed or skipped load can
        // be tried again when UpdateDiplay finds no rows.
        if (GameData.FBID == string.Empty)
            return;
        StartCoroutine(LoadMyFBImage());
    }

    private IEnumerator LoadMyFBImage()
    {
		Debug.Log("[FBFriends] ChallengeFriendsView LoadMyFBImage: " + GameData.MyFBImage);
        Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
        string url = "https://graph.facebook.com/" + GameData.FBID + "/picture?type=large&width=240&height=240";
		Debug.Log("[FBFriends] ChallengeFriendsView url:" + url);
        WWW www = new WWW(url);
        yield return www;
		Debug.Log("[FBFriends] ChallengeFriendsView LoadImageIntoTexture");
		www.LoadImageIntoTexture(texture);
        if (texture && string.IsNullOrEmpty(www.error)) {
            MePhotoImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			isLoadMePhoto = true;
        }
        www.Dispose();
    }

    void LoadFriend() {
        _itemList = new List<ChallengeFriendsItem>();
        int itemCount;
        // Falls back to the cached friend list when none is in memory.
        if (FBFriends.myFriends == null || FBFriends.myFriends.Count == 0) {
            FBFriends.LoadFriendsFromCache();
        }
        itemCount = FBFriends.myFriends.Count;
        Object loadObj = Resources.Load("FriendItem");
        for (int i = 0; i < itemCount; i++) {
            ChallengeFriendsItem item = (Instantiate(loadObj, ContentTrans) as GameObject).GetComponent<ChallengeFriendsItem>();
            // Each row reports back through OnSelect, which updates the pending reward and the
            // friend's select flag.
            item.Init(OnSelect);
            _itemList.Add(item);
        }

    }

    void OnInviteFriend(GameObject go) {
        var friendsList = new List<string> { };
        for (int i = 0; i < FBFriends.myFriends.Count; i++) {
            FriendData itemData = FBFriends.myFriends[i];
            // Only friends that are visible, selected and have a non-empty id are addressed.
            if (_itemList[i].isShow && itemData.select) {
                if(itemData.id.Length > 0)
                    friendsList.Add(itemData.id);
            }
        }

        Debug.Log("ChallengeFriends:" + friendsList.Count);

        // The request goes to the chosen ids, and its result arrives in appRequestCallback.
        FB.AppRequest(
        message: "I Just got 25.6% points! Can you beat it?",
        actionType: OGActionType.TURN,
        objectId: "",
        to: friendsList,
        data: "{\"challenge_score\":25.6%}",
		title: Lang.challengeFriends[GameData.CurrentLang],
        callback: appRequestCallback
        );

        // playCount is the number of visible rows, logged together with the number of recipients.
        int playCount = 0;
        for (int i = 0; i < _itemList.Count; i++) {
            if(_itemList[i].isShow) {
                playCount++;
            }
        }
        AnalyzeLogic.LogEvent("ChallengeScreen", "ClickSendButton", friendsList.Count + "", playCount);
        
    }

    private void appRequestCallback(IAppRequestResult result) {
        // A sent request (neither cancelled nor failed) starts a new cooldown for every friend with
        // select set, visible or not, and adds the pending reward to the coins.
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error)) { //show success
            foreach (var item in FBFriends.myFriends) {
                if(item.select) {
                    GameData.SetFriendInviteTime(item.id);
                }
            }
            // The pending reward is read back from the label: "+40" parses to 40, and an empty
            // label counts as 0.
            string coinStr = CoinValue.text;
            if (coinStr.Length == 0)
                coinStr = "0";
            int addCoin = int.Parse(coinStr.Replace("+",string.Empty));
            if (addCoin > 0) {
                GameData.Coins += addCoin;
            }
            CoinIcon.SetActive(false);
            CoinValue.text = string.Empty;
            UpdateDiplay();
            OnClose(null);
        }

    }
    void OnShow(IEventData obj) {
        Show();
        UpdateDiplay();
        
    }

    void UpdateDiplay() {
        // Rounds to one decimal, so 12.36 shows as 12.4%.
        BestScoreTxt.text = System.Math.Round(GameData.BestScoreClassic,1) + "%";
        // With no rows, for example when no friends were loaded at Awake, it tries again to build
        // rows and load the player's photo.
        if (_itemList.Count == 0) {
            LoadFriend();
            LoadMyFBInfo();
        }
        int friendCount = FBFriends.myFriends.Count;
        // Rows are filled only when their count matches the friend list, so if the list changed
        // size after Awake, no row is refreshed.
        for (int i = 0; i < friendCount && _itemList.Count == friendCount; i++) {
            _itemList[i].Show(FBFriends.myFriends[i]);
        }

        if (!isInitSelectAll) {
            isInitSelectAll = true;
            OnSelectAllBtn(null);
        }
    }

    void OnSelect(FriendData item, bool isSelect) {
        if (isSelect && !item.select) {
            string coinStr = CoinValue.text;
            if (coinStr.Length == 0)
                coinStr = "0";
            // Example: "+30" becomes 40, and once the sum reaches InviteFriendsMaxReward it stays
            // at that value.
            int addCoin = int.Parse(coinStr.Replace("+", string.Empty)) + 10;
            if(addCoin >= GameConfig.InviteFriendsMaxReward) {
                addCoin = GameConfig.InviteFriendsMaxReward;
            }
            CoinValue.text = "+" + addCoin;
            CoinIcon.SetActive(true);
            item.select = isSelect;
            // The unselect-all button is shown once every visible friend is selected.
            if (isSelectAll()) {
                UnSelectAllBtn.SetActive(true);
            }
        }
        else if (!isSelect && item.select) {
            // Deselecting leaves 10 for each other visible friend still selected, capped at 400
            // as when selecting. At zero, the label is cleared and the icon is hidden.
            int addCoin = -10;
            // The friend being removed still has select set here, which the starting -10 offsets:
            // with three visible friends selected including it, the sum is -10 + 30 = 20, shown as
            // "+20".
            for (int i = 0; i < FBFriends.myFriends.Count; i++) {
                if (_itemList[i].isShow && FBFriends.myFriends[i].select) {
                    addCoin += 10;
                }
            }
            addCoin = Mathf.Min(addCoin, GameConfig.InviteFriendsMaxReward);
            if(addCoin > 0) {
                CoinValue.text = "+" + addCoin;
                CoinIcon.SetActive(true);
            }
            else {
                CoinIcon.SetActive(false);
                CoinValue.text = string.Empty;
            }
            item.select = isSelect;
            if (!isSelectAll()) {
                UnSelectAllBtn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// True when every visible friend is selected, and also true when no row is visible.
    /// </summary>
    bool isSelectAll() {
        for (int i=0;i<FBFriends.myFriends.Count;i++) {
            if (_itemList[i].isShow&&!FBFriends.myFriends[i].select) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Called with null after a successful send as well as by the close button.
    /// </summary>
    void OnClose(GameObject go) {
        Hide();
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);
        AnalyzeLogic.LogEvent("ChallengeScreen", "ClickClose", null, null);
    }
}
