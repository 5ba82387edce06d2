/*
 * Shows a tip about props: a countdown before they appear, then a blinking notice when they do,
 * with the text visible at game start only in the Item game type.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ItemTipView : BaseUiView
{
    public Text TipText;

    private Coroutine _blinkProcess;

    private const int _BlinkCnt = 5;
    private WaitForSeconds _waitHalf;

    private const string OccureText = "Props has occured!!!";
    

    private void Awake()
    {
        _waitHalf = new WaitForSeconds(0.5f);
        TipText.text = OccureText;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ItemOccured, OnItemOccured);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ItemOccurTimeLeft, OnItemTimeLeft);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.StartGame, OnGameStart);
        Hide();
    }

    private void OnGameStart(IEventData obj)
    {
        var e = obj as ParamEvent<GameType>;
        // The StartGame event must carry a GameType parameter; any other mode hides the tip text.
        TipText.enabled = (e.GetParam() == GameType.Item);
    }

    private void OnItemTimeLeft(IEventData obj)
    {
        var left = (obj as ParamEvent<int> ).GetParam();
        TipText.text = string.Format("props will occur in {0}", left);
        TipText.enabled = true;
        Show();
    }

    private void OnItemOccured(IEventData obj)
    {
        TipText.text = OccureText;
        Show();
        // A running blink is stopped first so two loops don't toggle the text at once.
        if (_blinkProcess != null)
        {
            StopCoroutine(_blinkProcess);
            _blinkProcess = null;
        }
        // A coroutine can't start on an inactive object, so the blink is skipped when this view
        // isn't active in the hierarchy.
        if (gameObject.activeInHierarchy)
        {
            _blinkProcess = StartCoroutine(BlinkProcess());
        }
        
    }
    

    private IEnumerator BlinkProcess()
    {
        // Five on/off cycles of 0.5 s each way, about 5 seconds in all, and the text ends hidden.
        var leftCnt = _BlinkCnt;
        while (leftCnt > 0)
        {
            TipText.enabled = true;
            yield return _waitHalf;
            TipText.enabled = false;
            yield return _waitHalf;
            leftCnt--;
        }
    }
}
