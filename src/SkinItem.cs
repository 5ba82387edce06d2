/*
 * One entry in the skin grid that shows a skin image and one of three states: in use, selectable,
 * or locked with a price. SkinMenu fills it through UpdateDisplay and gets clicks back through the
 * stored callback with the stored skin id.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class SkinItem : MonoBehaviour, IPointerClickHandler
{

    public Image SkinImage;

    public GameObject UsingObj;

    public GameObject ChooseObj;

    public GameObject UnlockObj;
    
    public Text usingTxt;
    public Text chooseTxt;
    public Text CostText;

    private Action<int> _onChooseAction;
    private int _skinId;
	private UITweener[] _tweeners;
	
    private void Awake()
    {
        usingTxt.text = Lang.use[GameData.CurrentLang];
        chooseTxt.text = Lang.choose[GameData.CurrentLang];
        _tweeners = GetComponents<UITweener>();
    }
	
    /// <summary>
    /// The texts are refreshed on each call, so a language change shows up. A negative skinId skips
    /// the sprite load and keeps the current image; skin 0 loads "skin1".
    /// </summary>
    public void UpdateDisplay(int skinId, bool isUsing,bool unlocked, int cost,  Action<int> onChooseAction)
    {
        usingTxt.text = Lang.use[GameData.CurrentLang];
        chooseTxt.text = Lang.choose[GameData.CurrentLang];
        
        if (skinId >= 0)
        {
            SkinImage.overrideSprite = Resources.Load<Sprite>("skin" + (skinId + 1));
        }
        // Unlocked items show either the in-use or the choose marker; locked items show only the
        // unlock marker and the price.
        if (unlocked)
        {
            ChooseObj.SetActive(!isUsing);
            UnlockObj.SetActive(false);
            UsingObj.SetActive(isUsing);
        }
        else
        {
            UsingObj.SetActive(false);
            ChooseObj.SetActive(false);
            UnlockObj.SetActive(true);
            CostText.text = cost.ToString();
        }
        _skinId = skinId;
        _onChooseAction = onChooseAction;
    }

    /// <summary>
    /// Restarts every UITweener on this object, then reports the id. Before the first UpdateDisplay
    /// the callback is null, so only the tweens run.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
		if(_tweeners != null &&  _tweeners.Length>0){
			int amount = _tweeners.Length;
			for(int i=0;i<amount;i++){
				_tweeners[i].ResetToBeginning();
				_tweeners[i].PlayForward();
			}
		}
        if (_onChooseAction != null)
        {
            _onChooseAction(_skinId);
        }
    }
}
