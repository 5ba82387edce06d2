/*
 * Shows the result popup after the local player dies: last score, kill count, a score bar, exit
 * and respawn buttons and the auto-spawn countdown. OnLocalPlayerDead stores the score and game
 * type. With ads it runs ResultProcess, a fake loading bar followed by an animated score; with ads
 * off it shows everything at once. Exit, respawn, a countdown reaching zero and LimitTimeGameEnd
 * all close through the Hide override, which raises LimitGameResultViewClosed first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LimitTimeGameResultView : BaseUiView
{
    public Text LastScoreText;
    public FilledProgressBar ScoreProgress;

    public Text LastKillText;
    public Text AutoSpawnTimeText;
    public GameObject ExitBtn;
    public GameObject RespawnBtn;
    public Transform KillTrans;
    public Vector3 KillObjAdPos;
    public Vector3 KillObjAdScale;
    public Vector3 KillObjAdmobPos;

    public Vector3 KillObjNoAdPos;
    public Vector3 KillObjNoAdScale;

    public GameObject LoadDataObj;
    public FilledProgressBar LoadDataProgressBar;
    public Text LoadDataText;
    public Text LoadDataProgressText;
    public float LoadTime;
    public float ProgressTime;
    public UITweener[] ProgressTweeners;

    /// <summary>
    /// Cycled in order every fifth tick of the loading loop, wrapping back to the first after the
    /// last.
    /// </summary>
    readonly string[] LoadTexts = { "Settling now", "Settling now.", "Settling now..", "Settling now..." };

    GameType _curGameType;
    float _lastScore;

    void Awake()
    {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LocalPlayerDead, OnLocalPlayerDead);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LimitTimeGameEnd, OnGameEnd);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.LocalPlayerAutoSpawnTime, OnAutoSpawanTime);

        UGUIEventListener.Get(ExitBtn).onClick += OnExit;
        UGUIEventListener.Get(RespawnBtn).onClick += OnRespawn;

        // base.Hide, because the override also queues LimitGameResultViewClosed, which must not
        // fire at startup.
        base.Hide();
    }

    void OnRespawn(GameObject go)
    {
        // _curGameType comes from the last LocalPlayerDead event, so the respawn or exit request
        // names the mode that just ended.
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<GameType>(EventEnums.PlayerImmediateSpawn,_curGameType));
        Hide();
    }

    void OnExit(GameObject go)
    {
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<GameType>(EventEnums.PlayerForceExitLimitTimeGame,_curGameType));
        Hide();
    }

    /// <summary>
    /// Every close path (exit, respawn, game end) queues LimitGameResultViewClosed before hiding.
    /// </summary>
    protected override void Hide()
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.LimitGameResultViewClosed);
        base.Hide();
    }

    void OnAutoSpawanTime(IEventData obj)
    {
        var msgObj = obj as ParamEvent<int>;
        var time = msgObj.GetParam();

        //update ui.
        AutoSpawnTimeText.text = time.ToString();

        // A countdown at or below zero closes the view by itself, which also raises
        // LimitGameResultViewClosed through the Hide override.
        if (time <= 0)
        {
            Hide();
        }
    }

    void OnGameEnd(IEventData obj)
    {
        Hide();
    }

    void OnLocalPlayerDead(IEventData obj)
    {
        //显示玩家死掉的UI

        var paramList = obj as ParamListEvent;

        float lastScore = paramList.GetParam<float>(0);
        // Rounds to one decimal before display and storage, e.g. 12.34 becomes 12.3 and the bar
        // gets 12.3 * 3 = 36.9; a score of 5 gives 15 and clamps up to 30, a score of 40 gives 120
        // and clamps down to 90.
        lastScore = (float)( System.Math.Round(lastScore, 1));
        LastScoreText.text = lastScore + "%";
        ScoreProgress.Value = Mathf.Clamp(lastScore * 3, 30, 90);
        int lastKill = paramList.GetParam<int>(1);
        LastKillText.text = lastKill.ToString();
        _curGameType = paramList.GetParam<GameType>(2);

        _lastScore = lastScore;

        // With ads, the score, kills and buttons stay hidden until ResultProcess ends; without ads
        // they show at once in the no-ad layout.
        if (GameData.NoAds == false)
        {
            KillTrans.localPosition = KillObjAdPos;
            KillTrans.localScale = KillObjAdScale;

            //显示前，要支付模拟加载的广告的时间。
            StartCoroutine(ResultProcess());
        }
        else
        {
            LoadDataObj.SetActive(false);
            ScoreProgress.gameObject.SetActive(true);
            KillTrans.gameObject.SetActive(true);

            KillTrans.localPosition = KillObjNoAdPos;
            KillTrans.localScale = KillObjNoAdScale;

            ShowChooseBtns();
        }

        Show();
    }

    void ShowChooseBtns()
    {
        ExitBtn.SetActive(true);
        RespawnBtn.SetActive(true);
    }

    IEnumerator ResultProcess()
    {
        LastScoreText.enabled = false;

        ExitBtn.SetActive(false);
        RespawnBtn.SetActive(false);
        KillTrans.gameObject.SetActive(false);
        ScoreProgress.gameObject.SetActive(false);
        LoadDataObj.SetActive(true);

        float loadLeftTime = LoadTime;

        // This shortens the fake load by one second, but the bar still divides by the full
        // LoadTime, so it starts at 1/LoadTime of full (50 for a LoadTime of 2) instead of at 0.
        if(_lastScore <= 2)
        {
            //如果小于2%，则不需要那么长时间。
            loadLeftTime -= 1;
        }

        float interval = 0.03f;
        var waitInterval = new WaitForSeconds(interval);
        int textIndex = 0;

        int intervalCnt = 0;

        // Each tick is 0.03 s, so a LoadTime of 2 runs about 67 ticks (2 / 0.03 is about 66.7, and
        // the > 0 test adds the partial one).
        while(loadLeftTime>0)
        {
            float value = (LoadTime - loadLeftTime) / LoadTime * 100;
            LoadDataProgressBar.Value = value;
            loadLeftTime -= interval;

            // The text animation runs only when the language is "en"; other languages keep
            // whatever LoadDataText already shows.
            if (GameData.CurrentLang == "en" && (intervalCnt % 5) == 0)
            {
                LoadDataText.text = LoadTexts[textIndex];
                textIndex++;

                if (textIndex >= LoadTexts.Length)
                {
                    textIndex = 0;
                }
            }

            yield return waitInterval;

            intervalCnt++;

            LoadDataProgressBar.Value = 1;
        }

        LoadDataObj.SetActive(false);
        ScoreProgress.gameObject.SetActive(true);
        LastScoreText.enabled = true;

        //展示得分
        //作出变化。

        float progressScore = _lastScore*3;
        progressScore = Mathf.Clamp(progressScore, 30, 90);

        float progressValue = 0;
        float textValue = 0;
        
        // Both counters advance once per 0.03 s tick so they finish together in about
        // ProgressTime: with ProgressTime 1.5 there are 50 steps, so a score of 12.3 moves the bar
        // 36.9 / 50, about 0.74, and the text 0.246 per step.
        float speed = progressScore / (ProgressTime / interval);
        float textSpeed = _lastScore / (ProgressTime / interval);
        intervalCnt = 0;
        LastScoreText.text =  progressValue + "%";

        // On the last tick the bar can overshoot its target by less than one step; the text value
        // is clamped to _lastScore instead.
        while(progressValue<progressScore)
        {
            textValue +=textSpeed;

            if(textValue>= _lastScore)
            {
                textValue = _lastScore;
            }

            LastScoreText.text =  string.Format("{0:f1}%", textValue);
            

            progressValue += speed;

            ScoreProgress.Value = progressValue;

            yield return waitInterval;

            intervalCnt++;
        }

        // Writes the exact stored score, so the final text does not depend on the rounding of the
        // stepped loop value.
        LastScoreText.text = _lastScore + "%";

        KillTrans.gameObject.SetActive(true);
        //tween动起来。
        int tweenCnt = ProgressTweeners.Length;
        float duration = 0.5f;

        for (int i = 0; i < tweenCnt; i++)
        {
            ProgressTweeners[i].ResetToBeginning();
            ProgressTweeners[i].PlayForward();
        }

        // The buttons appear only after this fixed half-second wait for the tweens, so exit and
        // respawn are unavailable for the whole sequence.
        yield return new WaitForSeconds(duration);

        ShowChooseBtns();
    }
}
