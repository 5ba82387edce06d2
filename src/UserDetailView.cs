/*
 * Profile view that shows the player's name and, after a Facebook login, the downloaded profile
 * picture as the icon. It opens on ShowUserDetail, fills in the name from GameData on every Show,
 * and follows PlayerNameChange whether it is open or closed. Closing returns to the main menu, and
 * Show retries the photo download until one succeeds.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UserDetailView : BaseUiView
{
    public GameObject ChangeNameBtn;//change 改变
    public GameObject ChangeIconBtn;
    public GameObject CloseBtn;
    public Image Icon;
    public Text UserNameText;
    /// <summary>
    /// Becomes true only after a photo has loaded, which stops further downloads.
    /// </summary>
    private bool isLoadFbInfo;

    void Awake()
    {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayerNameChange, OnNameChange);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowUserDetail, OnShow);
        UGUIEventListener.Get(ChangeNameBtn).onClick += OnChangeNameBtn;
        UGUIEventListener.Get(ChangeIconBtn).onClick += OnChangeIconBtn;
        UGUIEventListener.Get(CloseBtn).onClick += OnCloseBtn;
        Hide();
        if (!isLoadFbInfo)
        {
            LoadMyFBInfo();
        }
    }
    void LoadMyFBInfo()
    {
        Debug.Log("[FBFriends] UserDetailView LoadMyFBInfo");
        if (!GameData.IsFBLogin)
        {
            return;
        }
        StartCoroutine(LoadMyFBImage());
    }

    IEnumerator LoadMyFBImage()
    {
        Debug.Log("[FBFriends] UserDetailView LoadMyFBImage: "+GameData.MyFBImage);
        Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
        WWW www = new WWW(GameData.MyFBImage);
        yield return www;
        Debug.Log("[FBFriends] UserDetailView LoadImageIntoTexture");
        www.LoadImageIntoTexture(texture);
        // The downloaded texture is used as it is, with no background compositing.
        if (texture && string.IsNullOrEmpty(www.error))
        {
            Icon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            isLoadFbInfo = true;
        }
        www.Dispose();
    }

    void OnCloseBtn(GameObject go)
    {
        Hide();
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);

    }

    void OnChangeIconBtn(GameObject go)
    {
     
    }

    void OnShow(IEventData obj)
    {
        Show();
    }

    /// <summary>
    /// Hides itself before the name input opens. The new name comes back through PlayerNameChange.
    /// </summary>
    void OnChangeNameBtn(GameObject go)
    {
        Hide();
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowChangeName);
    }

    void OnNameChange(IEventData obj)
    {
        // Expects a ParamEvent<string> that carries the new name.
        UserNameText.text = (obj as ParamEvent<string>).GetParam();
    }

    protected override void Show()
    {
        if (!isLoadFbInfo)
        {
            LoadMyFBInfo();
        }
        // Read from GameData on each Show, so a name changed while the view was hidden appears.
        UserNameText.text = GameData.LocalPlayerName;
        base.Show();
    }
}
