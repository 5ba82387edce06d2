/*
 * Skin picker that builds one SkinItem per avatar, tracks unlocked skins, and lets the player
 * select skins or buy them with coins. Unlocked ids come from GameData.UnlockedAvatorsString, a
 * comma-separated list that Awake parses and UnlockSkin rewrites. UpdateDisplay redraws every item
 * and the extra photo item (id -1), and OnChooseItem is the click callback for all of them. After
 * a Facebook login, a profile photo is downloaded and composited into the photo item, and Show
 * retries that load until it succeeds.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

/// <summary>
/// skin 选择页面
/// </summary>
public class SkinMenu : BaseUiView
{
    public GameObject fbPhotoItem;
    public Texture2D photoBg;
    public Image photoImage;
    public GridLayoutGroup ContentGroup;
    /// <summary>
    /// Index i holds the item for skin id i, as created in Awake.
    /// </summary>
    private List<SkinItem> _skinItems;
    /// <summary>
    /// Used as a set of unlocked skin ids, with the key and value always the same id.
    /// </summary>
    private Dictionary<int, int> _unlockSkinIds;
    /// <summary>
    /// Set only after a photo loads successfully, so Show keeps retrying until then.
    /// </summary>
    private bool isLoadedFbInfo;

    void Awake()
    {
        LoadMyFBInfo();

        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowSkinMenu, ShowMenu);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.HideSkinMenu, OnHide);
        Hide();
        _skinItems = new List<SkinItem>();

        var item = Resources.Load("SkinItem");
        var parentTrans = ContentGroup.transform;
        for (var i = 0; i < Settings.AvatorsCount; i++)
        {
            var obj = Instantiate(item, parentTrans, false) as GameObject;
            var skinItem = obj.transform.GetComponent<SkinItem>();
            _skinItems.Add(skinItem);
        }
        var unlockStr = GameData.UnlockedAvatorsString;
        _unlockSkinIds = new Dictionary<int, int>();
        // With no saved list the set is empty rather than null, so UpdateDisplay can still query
        // it.
        if (string.IsNullOrEmpty(unlockStr))
        {
            return;
        }
        var strs = unlockStr.Split(',');
        for (int i = 0, amount = strs.Length; i < amount; i++)
        {
            // Empty segments, as in "1,,3", are skipped. A repeated id makes Add throw, and a
            // non-number makes int.Parse throw.
            if (string.IsNullOrEmpty(strs[i]))
            {
                continue;
            }
            var unlockId = int.Parse(strs[i]);
            _unlockSkinIds.Add(unlockId, unlockId);
        }

    }

    void LoadMyFBInfo()
    {
        Debug.Log("[FBFriends] SkinMenu LoadMyFBInfo");
        if (!GameData.IsFBLogin)
        {
            return;
        }

        StartCoroutine(LoadMyFBImage());
    }

    IEnumerator LoadMyFBImage()
    {
        Debug.Log("[FBFriends] SkinMenu LoadMyFBImage: " + GameData.MyFBImage);
        // LoadImageIntoTexture replaces this placeholder size with the size of the downloaded
        // image.
        Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
        WWW www = new WWW(GameData.MyFBImage);
        yield return www;
        Debug.Log("[FBFriends] SkinMenu LoadImageIntoTexture");
        www.LoadImageIntoTexture(texture);
        // The texture is used only if it loaded with no download error. Otherwise the photo item
        // stays as it was and the flag stays false.
        if (texture && string.IsNullOrEmpty(www.error))
        {
            Debug.Log("[FBFriends] SkinMenu CreateMyPhotoTexture");
            Texture2D finalTexture = CreateMyPhotoTexture(photoBg, texture);

            Debug.Log("[FBFriends] SkinMenu Create Sprite");
            Sprite sprite = Sprite.Create(finalTexture, new Rect(0, 0, finalTexture.width, finalTexture.height), new Vector2(0.5f, 0.5f));
            Debug.Log("[FBFriends] SkinMenu set photo");
            photoImage.sprite = sprite;
            Debug.Log("[FBFriends] SkinMenu show FaceBookInfoBtn");
            fbPhotoItem.SetActive(true);


            isLoadedFbInfo = true;
        }
        www.Dispose();
    }

    /// <summary>
    /// Draws top centred on background, shifted right by 2 pixels, and only where the background
    /// pixel is exactly black. For example, a background 100 wide and a top 50 wide give
    /// x = 25 + 2 = 27. Integer division rounds odd widths down.
    /// </summary>
    public Texture2D CreateMyPhotoTexture(Texture2D background, Texture2D top)
    {
        int bgWidth = background.width;
        int bgHeight = background.height;
        int topWidth = top.width;
        int topHeight = top.height;
        int x = (bgWidth / 2) - (topWidth / 2) + 2;
        var y = (bgHeight / 2) - (topHeight / 2);
        Debug.Log(x + ":" + y);
        Texture2D finalTexture = new Texture2D(bgWidth, bgHeight);
        for (int i = 0; i < bgWidth; i++)
        {
            for (int j = 0; j < bgHeight; j++)
            {
                Color bgColor = background.GetPixel(i, j);
                Color topColor = Color.clear;

                if (i >= x && i < topWidth + x && j >= y && j < topHeight + y && bgColor == Color.black)
                {
                    topColor = top.GetPixel(i - x, j - y);
                }


                // Where topColor stays clear its alpha is 0, so the background pixel is kept. An
                // opaque top pixel fully replaces a black background pixel.
                Color finalColor = Color.Lerp(bgColor, topColor, topColor.a / 1.0f);

                finalTexture.SetPixel(i, j, finalColor);
            }
        }
        finalTexture.Apply();
        return finalTexture;
    }

    void OnHide(IEventData obj)
    {
        Hide();
    }
    void ShowMenu(IEventData obj)
    {
        Show();
    }

    protected override void Show()
    {
        if (!isLoadedFbInfo)
        {
            LoadMyFBInfo();
        }
        UpdateDisplay();
        base.Show();
    }

    private void UpdateDisplay()
    {
        var id = GameData.LocalPlayerAvatorId;
        var skinCount = 0;
        for (var i = 0; i < Settings.AvatorsCount; i++)
        {
            var skinId = i;

            // Cost map keys are one higher than skin ids, so skin 2 looks up key 3. A skin with no
            // cost entry counts as unlocked.
            bool isNeedCost = GameConfig.SkinCostMap.ContainsKey(skinId + 1);
            bool unlocked = _unlockSkinIds.ContainsKey(i) || !isNeedCost;
            if (unlocked)
            {
                skinCount++;
            }
            var cost = 0;
            if (isNeedCost)
            {
                cost = GameConfig.SkinCostMap[skinId + 1];
            }
            _skinItems[i].UpdateDisplay(skinId, skinId == id, unlocked, cost, OnChooseItem);
        }
        // The photo item uses id -1, so it is marked in use when LocalPlayerAvatorId is -1. It is
        // always unlocked and free, and it is not counted in GameData.SkinNum.
        fbPhotoItem.GetComponent<SkinItem>().UpdateDisplay(-1, -1 == id, true, 0, OnChooseItem);
        GameData.SkinNum = skinCount;
    }

    void OnChooseItem(int id)
    {
        if (id == GameData.LocalPlayerAvatorId)
        {
            return;
        }

        bool isNeedCost = GameConfig.SkinCostMap.ContainsKey(id + 1);
        bool unlocked = _unlockSkinIds.ContainsKey(id) || !isNeedCost;
        // Id -1 is the photo item, which never needs buying.
        if (-1 == id)
        {
            unlocked = true;
        }
        if (unlocked)
        {
            GameData.LocalPlayerAvatorId = id;
            UpdateDisplay();
            return;
        }

        var cost = GameConfig.SkinCostMap[id + 1];
        var goldNum = GameData.Coins;
        // Example: 120 coins and a cost of 100 unlock the skin and leave 20 coins. Buying only
        // unlocks the skin; the selected avatar stays the same until the item is clicked again.
        if (goldNum >= cost)
        {
            UnlockSkin(id);
            GameData.Coins = goldNum - cost;
            GameData.Save();
            AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<int>(EventEnums.BuySkinSuccess, id));
            UpdateDisplay();
        }
        else
        {
            AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<string>(EventEnums.ShowTip, GameData.LangNotEnoughGold));
        }
    }

    /// <summary>
    /// Unlocking an id that is already unlocked returns early. Otherwise the whole set is written
    /// back as comma-separated ids; ids 1 and 4 give "1,4" once the trailing comma is removed.
    /// </summary>
    void UnlockSkin(int id)
    {
        if (_unlockSkinIds.ContainsKey(id))
        {
            return;
        }
        _unlockSkinIds.Add(id, id);
        //save to gamedata
        var sb = new StringBuilder();
        foreach (var kv in _unlockSkinIds)
        {
            sb.Append(kv.Key);
            sb.Append(",");
        }
        var str = sb.ToString();
        str = str.Remove(str.Length - 1);
        Debug.Log(str);
        GameData.UnlockedAvatorsString = str;
    }

    void OnClose(GameObject go)
    {
        Hide();
    }
}
