/*
 * One friend row in the challenge list. Show hides the row and sets isShow to false when the
 * friend was invited within the last day. Otherwise it fills in the name, the localized button
 * labels and the photo, and sets the select or remove button from the friend's select flag. Button
 * clicks swap the buttons and report the friend and the new state through the callback given to
 * Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeFriendsItem : BaseUiView {

    public Image PhotoImage;
    public Text NameText;
    public Text SelectText;
    public Text RemoveText;
    public GameObject SelectBtn;
    public GameObject RemoveBtn;
    public GameObject CoinTip;
    public GameObject CoinIcon;

    /// <summary>
    /// Clicks change nothing until Init has set this, so the buttons never swap without the list
    /// being told.
    /// </summary>
    public event System.Action<FriendData, bool> OnSelectFriend;

    FriendData friendData;
    /// <summary>
    /// Read by the list view to skip friends still in their invite cooldown when selecting,
    /// counting or inviting.
    /// </summary>
    public bool isShow = true;

    void Awake() {
        UGUIEventListener.Get(SelectBtn).onClick += OnSelect;
        UGUIEventListener.Get(RemoveBtn).onClick += OnRemove;
    }

    void OnSelect(GameObject go) {
        if (OnSelectFriend != null) {
            SelectBtn.SetActive(false);
            RemoveBtn.SetActive(true);
            CoinTip.SetActive(false);
            CoinIcon.SetActive(false);
            OnSelectFriend(friendData, true);
        }
    }

    void OnRemove(GameObject go) {
        if (OnSelectFriend != null) {
            SelectBtn.SetActive(true);
            RemoveBtn.SetActive(false);
            CoinTip.SetActive(true);
            CoinIcon.SetActive(true);
            OnSelectFriend(friendData, false);
        }
    }

    public void Init(System.Action<FriendData, bool> onSelectFriend) {
        OnSelectFriend = onSelectFriend;
    }

    public void Show(FriendData itemData) {

        long time = GameData.GetFriendInviteTime(itemData.id);
        long interval = DateUtils.GetSecondsByCurrentTime() - time;
        // 86400 seconds is one day; an invite exactly one day old still hides the row.
        if (interval > 86400) {
            isShow = true;
            Show();
        } else {
            isShow = false;
            Hide();
            return;
        }

        // A hidden row returns before this line, so friendData keeps whatever friend it held
        // before.
        friendData = itemData;
        NameText.text = friendData.name;
        SelectText.text = Lang.select[GameData.CurrentLang];
        RemoveText.text = Lang.remove[GameData.CurrentLang];
        StartCoroutine(LoadPhoto(friendData.url));
        if (itemData.select) {
            SelectBtn.SetActive(false);
            RemoveBtn.SetActive(true);
            CoinTip.SetActive(false);
            CoinIcon.SetActive(false);
        }
        else {
            SelectBtn.SetActive(true);
            RemoveBtn.SetActive(false);
            CoinTip.SetActive(true);
            CoinIcon.SetActive(true);
        }
    }

    private IEnumerator LoadPhoto(string url) {
        Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
        WWW www = new WWW(url);
        yield return www;
        www.LoadImageIntoTexture(texture);
        if (texture) {
            PhotoImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        www.Dispose();
    }
}
