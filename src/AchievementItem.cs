/*
 * One row of the achievement list: it shows an achievement's description and a localized reward
 * label, and enables the reward button only when the achievement is finished. A click passes the
 * stored id to the callback given to Init, so Init must run before a click can do anything.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AchievementItem : MonoBehaviour {

    public Text DescText;
    public Text RewardText;
    public GameObject GetRewardBtn;

    private System.Action<string> _onGetReward;
    private string _curAcId;

    public void Init(System.Action<string> onGetReward) {
        RewardText.text = Lang.getReward[GameData.CurrentLang];
        _onGetReward = onGetReward;
        UGUIEventListener.Get(GetRewardBtn).onClick += OnGetRewardBtn;
    }

    void OnGetRewardBtn(GameObject go) {
        if (string.IsNullOrEmpty(_curAcId) || _onGetReward == null)
            return;
        _onGetReward(_curAcId);
    }

    public void UpdateDisplay(AchievementData data, AchievementConfig config) {
        RewardText.text = Lang.getReward[GameData.CurrentLang];
        _curAcId = data.AchievementId;
        DescText.text = data.Desc;
        GetRewardBtn.SetActive(data.IsFinsh);
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
