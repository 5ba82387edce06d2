/*
 * Runs the countdown for the limited-time mode on an AppMgr coroutine. LimitTimeGameBegin carries
 * the total seconds and starts it. Each tick queues LimitTimeGameTimeChange with the seconds left,
 * and reaching zero queues LimitTimeGameEnd. PlayerForceExitLimitTimeGame stops the countdown
 * without sending the end event.
 */
using UnityEngine;
using System.Collections;

public static class LimitTimeGameLogic {
    static bool _isStart;
    static Coroutine _countDownCoroutine;
    static WaitForSeconds _waitOneSecond;
    static int _leftTime;

    public static void Init()
    {
        _waitOneSecond = new WaitForSeconds(1f);
        _isStart = false;
        _leftTime = 0;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LimitTimeGameBegin, OnTimeBegin);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayerForceExitLimitTimeGame, OnForceEnd);
    }


    static void OnForceEnd(IEventData obj)
    {
        if (!_isStart)
            return;

        if(_countDownCoroutine != null)
        {
            AppMgr.Instance.StopCoroutine(_countDownCoroutine);
            _countDownCoroutine = null;
        }
        _isStart = false;
    }

    static void OnTimeBegin(IEventData obj)
    {
        // A begin event is ignored while a countdown is running, so a duplicate cannot restart the
        // clock.
        if (_isStart)
            return;

        if (_countDownCoroutine != null)
        {
            AppMgr.Instance.StopCoroutine(_countDownCoroutine);
            _countDownCoroutine = null;
        }
        ParamEvent<int> pEvent = obj as ParamEvent<int>;
        _isStart = true;
        int totalTime = pEvent.GetParam();
        _countDownCoroutine = AppMgr.Instance.StartCoroutine(CountDownProcess(totalTime));
    }


    static void SetLeftTime(int leftTime)
    {
        _leftTime = leftTime;
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<int>(EventEnums.LimitTimeGameTimeChange, leftTime));
    }

    static IEnumerator CountDownProcess(int totalTime)
    {
        // A time-change event goes out for every value from totalTime down to 0: a total of 3
        // sends 3, 2, 1 and 0 over three seconds, then the end event. A total of 0 ends at once
        // without waiting.
        SetLeftTime(totalTime);
        while(_leftTime > 0)
        {
            yield return _waitOneSecond;
            SetLeftTime(_leftTime - 1);
        }

        StopLimitGame();
    }

    static void StopLimitGame()
    {
        _isStart = false;
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.LimitTimeGameEnd);
        _countDownCoroutine = null;
    }

}
