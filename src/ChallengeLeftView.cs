/*
 * Shows a challenge teaser on the main menu, visible only when GameData.Invite is set: three
 * friend photos and three random percentages. A click on the teaser or its PK button queues
 * ChallengeFriends. Photos come from three distinct random friends when the player is logged in
 * with more than five friends, and otherwise from three distinct local sprites. The teaser
 * refreshes in Awake and on every ShowMainMenu, but new photos are picked at most once per 60
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChallengeLeftView : BaseUiView {

    public GameObject WrapView;
    public GameObject PKBtn;
    public Image photoOne;
    public Image photoTwo;
    public Image photoThree;
    public Text percentOne;
    public Text percentTwo;
    public Text percentThree;
    /// <summary>
    /// Seconds of the last photo pick, starting at 0 so the first call picks photos.
    /// </summary>
    long lastUpdatePhotoTime = 0;

    void Awake() {
        UpdateDiplay();
        UGUIEventListener.Get(WrapView).onClick += OnPKClick;
        UGUIEventListener.Get(PKBtn).onClick += OnPKClick;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowMainMenu, OnShow);
    }

    void OnPKClick(GameObject go) {
        // Tags the click with whether the player is logged in.
        AnalyzeLogic.LogEvent(GameConfig.AnalyzeCategory_HomeScreen, "ClickPK", GameData.IsFBLogin ? "login" : "unlogin", null);

        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ChallengeFriends);
    }

    void LoadFriend() {
        // A pick made within the last 60 seconds leaves the current photos in place.
        if ((DateUtils.GetSecondsByCurrentTime() - lastUpdatePhotoTime) > 60) {
            lastUpdatePhotoTime = DateUtils.GetSecondsByCurrentTime();
            int[] randomIndex = new int[3];
            List<int> indexs = new List<int>();
            int random;
            if (GameData.IsFBLogin && FBFriends.myFriends.Count > 5) {
                randomIndex[0] = Random.Range(0, FBFriends.myFriends.Count);
                indexs.Add(randomIndex[0]);
                random = Random.Range(0, FBFriends.myFriends.Count);
                // Redraws until the index is new, so the three photos show different friends.
                while (indexs.Contains(random)) {
                    random = Random.Range(0, FBFriends.myFriends.Count);
                }
                randomIndex[1] = random;
                indexs.Add(random);

                random = Random.Range(0, FBFriends.myFriends.Count);
                while (indexs.Contains(random)) {
                    random = Random.Range(0, FBFriends.myFriends.Count);
                }
                randomIndex[2] = random;
                indexs.Add(random);
                LoadFBPhoto(randomIndex);
            }
            else {
                // Local sprites are drawn from f0 to f33, since Random.Range with ints excludes
                // the upper bound.
                var count = 34;
                randomIndex[0] = Random.Range(0, count);
                indexs.Add(randomIndex[0]);
                random = Random.Range(0, count);
                while (indexs.Contains(random)) {
                    random = Random.Range(0, count);
                }
                randomIndex[1] = random;
                indexs.Add(random);

                random = Random.Range(0, count);
                while (indexs.Contains(random)) {
                    random = Random.Range(0, count);
                }
                randomIndex[2] = random;
                indexs.Add(random);

                LoadLocalPhoto(randomIndex);
            }
        }
    }

    void LoadLocalPhoto(int[] randomIndex) {
        photoOne.sprite = Resources.Load<Sprite>("f" + randomIndex[0]);
        photoTwo.sprite = Resources.Load<Sprite>("f" + randomIndex[1]);
        photoThree.sprite = Resources.Load<Sprite>("f" + randomIndex[2]);
    }

    void LoadFBPhoto(int[] randomIndex) {
        // Each photo downloads in its own coroutine, so the photos may appear in any order.
        StartCoroutine(LoadFriendImage(photoOne,FBFriends.myFriends[randomIndex[0]].url));
        StartCoroutine(LoadFriendImage(photoTwo,FBFriends.myFriends[randomIndex[1]].url));
        StartCoroutine(LoadFriendImage(photoThree,FBFriends.myFriends[randomIndex[2]].url));
    }

    private IEnumerator LoadFriendImage(Image img,string url) {
        // The placeholder texture takes on the downloaded image's size and content.
        Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
        WWW www = new WWW(url);
        yield return www;
        www.LoadImageIntoTexture(texture);
        if (texture) {
            img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }

    void OnShow(IEventData obj) {
        UpdateDiplay();
    }

    void UpdateDiplay() {
        // GameData.Invite comes from the remote config flag, and it is set to true when that
        // config fails to parse.
        if(GameData.Invite) {
            Show();
        } else {
            Hide();
        }
        // Runs on every ShowMainMenu; photos are still limited by the 60-second check above.
        LoadFriend();
        int[] nums = new int[3];
        // The upper bounds are excluded, giving 30–39, 25–29 and 20–24, so the first value is
        // always the largest and the third the smallest.
        nums[0] = Random.Range(30, 40);
        nums[1] = Random.Range(25, 30);
        nums[2] = Random.Range(20, 25);
        percentOne.text = nums[0] + "%";
        percentTwo.text = nums[1] + "%";
        percentThree.text = nums[2] + "%";
    }
}
