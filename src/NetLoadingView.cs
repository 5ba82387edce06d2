/*
 * Shows a loading overlay while a NetLoading event with true is pending and hides it on false.
 * Each show also starts a coroutine that hides the overlay after 8 seconds and queues a timeout
 * tip.
 */
using UnityEngine;
using System.Collections;

public class NetLoadingView : BaseUiView
{
    public LoopFillImage LoadingImage;
    private const int _TimeOutTime = 8;
    private WaitForSeconds _timeWait;
    private Coroutine _showCoroutine;
    private void Awake()
    {
        // One WaitForSeconds is cached here and reused by every timeout run.
        _timeWait = new WaitForSeconds(_TimeOutTime);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.NetLoading, OnNetLoading);
        Hide();
    }
    private void OnNetLoading(IEventData obj)
    {
        var paramEvent = obj as ParamEvent<bool>;
        bool show = paramEvent.GetParam();
        // Any earlier timeout is stopped first, so a new show restarts the full 8 second wait and
        // a hide cancels it.
        if (_showCoroutine != null)
        {
            StopCoroutine(_showCoroutine);
            _showCoroutine = null;
        }
        if (show)
        {
            _showCoroutine = StartCoroutine(ShowWait());
            Show();
        }
        else
        {
            Hide();
        }
    }
    IEnumerator ShowWait()
    {
        yield return _timeWait;
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<string>(EventEnums.ShowTip, "Network connection timeout"));
        Hide();
    }
}
