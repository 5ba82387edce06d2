/*
 * On GameOver, waits one second, stores the mode's best score, fills in the score and kill coin
 * rewards and shows the result panel; without NoAds, a timed loading bar and a counting progress
 * animation run before the buttons appear. Confirm returns to the main menu and flies coins toward
 * FlyTarget, crediting them when the last coin lands. Restart either restarts at once or, when a
 * reward ad is loaded, plays the ad and restarts after it closes, crediting the coins first. A
 * RewardAdDouble ad seen while the panel is visible doubles the pending total once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class ResultView : BaseUiView
{
    /// <summary>
    /// Cycled on every fifth 0.03 second tick of the loading loop, so the dots change about every
    /// 0.15 seconds.
    /// </summary>
    private readonly string[] LoadTexts = new string[4]
    {
        "Settling now",
        "Settling now.",
        "Settling now..",
        "Settling now..."
    };
    public GameObject ConfirmBtn;
    public GameObject AdBtn;
    public GameObject RestartBtn;
    public GameObject RestartVideoWrap;
    public GameObject RestartTxt;
    public Vector3 FlyTarget;
    public FilledProgressBar LastProgress;
    public Text LastScore;
    public Text LastScoreProgressScore;
    public Text LastKill;
    public Text ScoreCoin;
    public Text KillCoin;
    public Text TotalCoin;
    public Text DoubleTotalCoin;
    public GameObject LoadDataObj;
    public FilledProgressBar LoadDataProgressBar;
    public Text LoadDataText;
    public Text LoadDataProgressText;
    public float LoadTime;
    public float ProgressTime;
    public UITweener[] ProgressTweeners;
    public Transform ScoreTrans;
    public Vector3 ScoreObjNoAdPos;
    public Vector3 ScoreObjNoAdScale;
    public Vector3 ScoreObjAdPos;
    public Vector3 ScoreObjAdScale;
    public Vector3 ScoreObjAdmobPos;
    public Transform KillTrans;
    public Vector3 KillObjNoAdPos;
    public Vector3 KillObjNoAdScale;
    public Vector3 KillObjAdPos;
    public Vector3 KillObjAdScale;
    public Vector3 KillObjAdmobPos;
    public GameObject TweenGoldObj;
    public GameObject FacebookNativeView;
    /// <summary>
    /// Set when Restart launches a reward ad, so that the ad's closing triggers the restart.
    /// </summary>
    private bool _isRestartClicked;
    /// <summary>
    /// True from RewardAdLoaded until RewardAdClosed; decides whether Restart goes through an ad
    /// and whether the ad button shows.
    /// </summary>
    private bool _isAdLoaded;
    private Coroutine _loadImageCo1;
    private Coroutine _loadImageCo2;
    private Coroutine _loadImageCo3;
    private float _lastScore;
    /// <summary>
    /// Coins awarded by the last result; OnGoldTweenFinished credits them and then zeroes this.
    /// </summary>
    private int _totalGetNum;
    private Transform[] _flyCoins;
    /// <summary>
    /// One three-point path per entry of _flyCoins, at the same index.
    /// </summary>
    private List<Vector3[]> _flyPaths;
    /// <summary>
    /// Guards OnRewardAdShowed so that the total doubles at most once per Show.
    /// </summary>
    private bool _doubled = false;

    private void Awake()
    {
        UGUIEventListener.Get(ConfirmBtn).onClick += OnConfirm;
        UGUIEventListener.Get(AdBtn).onClick += OnAdBtn;
        UGUIEventListener.Get(RestartBtn).onClick += OnRestartBtn;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.RewardAdLoaded, OnAdLoaded);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.RewardAdClosed, OnAdClosed);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.GameOver, OnShowResult);
        var childCount = TweenGoldObj.transform.childCount;
        _flyPaths = new List<Vector3[]>();
        _flyCoins = new Transform[childCount];
        // The middle point is a random spot within 100 units of the coin's start. It is chosen
        // once here, so each coin follows the same curve on every confirm.
        const float Offset = 100;
        for (int i = 0; i < childCount; i++)
        {
            var coin = TweenGoldObj.transform.GetChild(i);
            _flyCoins[i] = coin;
            var path = new Vector3[3];
            path[0] = coin.localPosition;
            var offset = UnityEngine.Random.insideUnitCircle;
            path[1] = coin.localPosition + new Vector3(offset.x * Offset, offset.y * Offset, 0);
            path[2] = FlyTarget;
            _flyPaths.Add(path);
        }
        TweenGoldObj.SetActive(false);
        Hide();
    }
    private void OnAdClosed(IEventData obj)
    {
        Debug.Log("RestartGame OnAdClosed");
        // A shown ad is used up, so the next restart needs a new RewardAdLoaded.
        _isAdLoaded = false;
        if (_isRestartClicked)
        {
            // Credits and saves the pending coins before the restart.
            OnGoldTweenFinished();
            Debug.Log("RestartGame OnAdClosed restart");
            RestartGame();
        }
    }

    private void RestartGame()
    {
        _isRestartClicked = false;
        // Every mode except Classic gets a 180 countdown, fired before StartGame.
        if (Game.Instance._curGameType != GameType.Infinite)
        {
            AppMgr.Instance.EventMgr.TriggerEvent(new ParamEvent<int>(EventEnums.LimitTimeGameBegin, 180));
        }
        // StartGame carries the current mode; Item mode also gets ItemGameStart queued after it.
        AppMgr.Instance.EventMgr.TriggerEvent(new ParamEvent<GameType>(EventEnums.StartGame, Game.Instance._curGameType));
        if (Game.Instance._curGameType == GameType.Item)
        {
            AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ItemGameStart);
        }
        Hide();
    }

    private void OnAdLoaded(IEventData obj)
    {
        Debug.Log("RestartGame OnAdLoaded");
        _isAdLoaded = true;
    }
    private void OnRestartBtn(GameObject go)
    {
        if (_isAdLoaded)
        {
            Debug.Log("RestartGame OnRestartBtn showAd");
            _isRestartClicked = true;
            // Uses the same stage that OnRewardAdShowed accepts, so this ad doubles the pending
            // total while the panel is open.
            AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<int>(EventEnums.ShowRewardAd, GameConfig.RewardAdDouble));
        }
        else
        {
            Debug.Log("RestartGame OnRestartBtn restart");
            RestartGame();
        }
    }
    private void OnAdBtn(GameObject go)
    {
        // OnRewardAdShowed ignores this stage, so this ad does not double _totalGetNum.
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<int>(EventEnums.ShowRewardAd, GameConfig.RewardAdCoin));
    }

    IEnumerator Test_AdLoaded()
    {
        yield return new WaitForSeconds(2);
        OnAdLoaded(null);
    }
    IEnumerator Test_AdClosed()
    {
        yield return new WaitForSeconds(1f);
        OnAdClosed(null);
    }
    private void OnShowResult(IEventData obj)
    {
        LogUtils.Log("game over");
        // The interstitial request goes out at once; the panel itself fills in one second later.
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowInterstitialAd);
        StartCoroutine(ShowResultView(obj));
    }
    IEnumerator ShowResultView(IEventData obj)
    {
        yield return new WaitForSeconds(1f);
        // The GameOver event must carry the mode as a ParamEvent<GameType>.
        var gameType = ((obj as ParamEvent<GameType>).GetParam());
        bool doubleReward = gameType == GameType.LimitTime || gameType == GameType.Item;
        // In LimitTime and Item modes, both coin rates are multiplied by LimitTimeGameCoinAdd.
        int scoreCoinParam = doubleReward ? GameConfig.ScoreCoinParam * GameConfig.LimitTimeGameCoinAdd : GameConfig.ScoreCoinParam;

        // The last score is read from LastScoreClassic for every mode and compared with that
        // mode's own best score.
        float lastScore = GameData.LastScoreClassic;
        switch (gameType)
        {
            case GameType.Infinite:
                if (GameData.InfiniteBestScore < lastScore)
                {
                    Debug.Log("new infinite best score");
                    GameData.InfiniteBestScore = lastScore;
                }
                break;
            case GameType.LimitTime:
                if (GameData.LimitTimeBestScore < lastScore)
                {
                    Debug.Log("new limit best score");
                    GameData.LimitTimeBestScore = lastScore;
                }
                break;
            case GameType.Item:
                if (GameData.ItemGameBestScore < lastScore)
                {
                    Debug.Log("new item best score");
                    GameData.ItemGameBestScore = lastScore;
                }
                break;
        }

        LastScore.text = lastScore + "%   x   " + scoreCoinParam;
        _lastScore = lastScore;
        // The bar shows three times the score, clamped to 30..90: a score of 12 fills 36, a score
        // of 5 fills 30 and a score of 40 fills 90.
        float progressValue = lastScore * 3;
        progressValue = Mathf.Clamp(progressValue, 30, 90);
        LastProgress.Value = progressValue;
        LastScoreProgressScore.text = lastScore + "%";

        int killCoinParam = doubleReward ? GameConfig.KillCoinParam * GameConfig.LimitTimeGameCoinAdd : GameConfig.KillCoinParam;
        int lastKill = GameData.LastKills;
        LastKill.text = lastKill + "   x   " + killCoinParam;
        // The score is rounded to one decimal and converted to decimal so the product carries no
        // float error. For example, 12.34 at rate 2 gives 12.3 × 2 = 24.6, which rounds to 25;
        // decimal Math.Round rounds halves to even, so 24.5 would give 24.
        decimal preciseScore = (decimal)System.Math.Round(lastScore, 1);
        int scoreCoinNum = (int)System.Math.Round(preciseScore * scoreCoinParam);
        ScoreCoin.text = scoreCoinNum.ToString();
        int killCoinNum = lastKill * killCoinParam;
        KillCoin.text = killCoinNum.ToString();

        _totalGetNum = scoreCoinNum + killCoinNum;
        TotalCoin.text = "+" + _totalGetNum;
        // Matches the 50 coin floor in OnRewardAdShowed: a total of 30 advertises +60, and a total
        // of 20 advertises +50.
        if (_totalGetNum >= 25)
        {
            DoubleTotalCoin.text = "+" + _totalGetNum * 2;
        }
        else
        {
            DoubleTotalCoin.text = "+50";
        }

        var currTime = DateUtils.GetSecondsByCurrentTime();
        // Without ads, the score and kill rows appear at once in the no-ad layout; otherwise the
        // ad layout is set and ResultProcess reveals the rows later.
        if (GameData.NoAds)
        {
            LastProgress.gameObject.SetActive(true);
            LoadDataObj.SetActive(false);
            ScoreTrans.gameObject.SetActive(true);
            ScoreTrans.localPosition = ScoreObjNoAdPos;
            ScoreTrans.localScale = ScoreObjNoAdScale;
            KillTrans.gameObject.SetActive(true);
            KillTrans.localPosition = KillObjNoAdPos;
            KillTrans.localScale = KillObjNoAdScale;
            ShowChooseBtns();
        }
        else
        {
            ScoreTrans.localPosition = ScoreObjAdPos;
            ScoreTrans.localScale = ScoreObjAdScale;
            KillTrans.localPosition = KillObjAdPos;
            KillTrans.localScale = KillObjAdScale;
            StartCoroutine(ResultProcess());
        }
        Show();
    }

    private void ShowChooseBtns()
    {
        Debug.Log("RestartGame ShowChooseBtns isAdLoaded:" + _isAdLoaded);
        RestartBtn.SetActive(true);
        ConfirmBtn.SetActive(true);
        // With an ad ready, the restart label moves right to make room for RestartVideoWrap, and
        // the ad button shows.
        if (_isAdLoaded)
        {
            RestartTxt.GetComponent<RectTransform>().localPosition = new Vector3(1.5f, 1.52f, 0);
            RestartVideoWrap.SetActive(true);
            AdBtn.SetActive(true);
        }
        else
        {
            RestartTxt.GetComponent<RectTransform>().localPosition = new Vector3(-30, 1.52f, 0);
            RestartVideoWrap.SetActive(false);
            AdBtn.SetActive(false);
        }
    }

    IEnumerator ResultProcess()
    {
        // Everything except the loading block stays hidden until the animations finish.
        LastScoreProgressScore.enabled = false;

        AdBtn.SetActive(false);
        RestartBtn.SetActive(false);
        ConfirmBtn.SetActive(false);

        ScoreTrans.gameObject.SetActive(false);
        KillTrans.gameObject.SetActive(false);
        LastProgress.gameObject.SetActive(false);
        LoadDataObj.SetActive(true);

        var loadLeftTime = LoadTime;
        // Scores of 2 or less cut one second from the loading time.
        if (_lastScore <= 2)
        {
            loadLeftTime -= 1;
        }
        var interval = 0.03f;

        WaitForSeconds waitInterval = new WaitForSeconds(interval);
        var textIndex = 0;
        var intervalCnt = 0;
        while (loadLeftTime > 0)
        {
            // Elapsed share of LoadTime in percent; with a LoadTime of 2, the loop runs about 67
            // ticks of 0.03 seconds.
            var value = ((LoadTime - loadLeftTime) / LoadTime) * 100f;
            LoadDataProgressBar.Value = value;
            loadLeftTime -= interval;
            if (intervalCnt % 5 == 0)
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
        LastProgress.gameObject.SetActive(true);
        LastScoreProgressScore.enabled = true;
        float progressScore = _lastScore * 3;
        progressScore = Mathf.Clamp(progressScore, 30, 90);
        float progressValue = 0;
        float textValue = 0;
        // Step sizes are chosen so the bar and the number both finish in about ProgressTime/0.03
        // ticks. A score of 12 with a ProgressTime of 1.5 gives 50 ticks, with the bar rising 0.72
        // and the number 0.24 per tick.
        var speed = (progressScore / (ProgressTime / interval));
        var textSpeed = (_lastScore / (ProgressTime / interval));
        intervalCnt = 0;
        LastScoreProgressScore.text = progressValue + "%";
        // progressScore is at least 30, so this loop runs at least once; the line after it
        // replaces the one-decimal display with the exact score.
        while (progressValue < progressScore)
        {
            textValue += textSpeed;
            // The number is capped so that overshoot on the last tick never shows above the score.
            if (textValue >= _lastScore)
            {
                textValue = _lastScore;
            }
            LastScoreProgressScore.text = string.Format("{0:f1}%", textValue);
            progressValue += speed;
            LastProgress.Value = progressValue;
            yield return waitInterval;
            intervalCnt++;
        }
        LastScoreProgressScore.text = _lastScore + "%";

        ScoreTrans.gameObject.SetActive(true);
        KillTrans.gameObject.SetActive(true);
        var tweenCnt = ProgressTweeners.Length;
        var duration = 0.5f;
        for (int i = 0; i < tweenCnt; i++)
        {
            ProgressTweeners[i].ResetToBeginning();
            ProgressTweeners[i].PlayForward();
        }
        // A fixed half-second pause for the row tweens before the buttons appear.
        yield return new WaitForSeconds(duration);
        ShowChooseBtns();
    }

    private void OnGoldTweenFinished()
    {
        Debug.Log("RestartGame OnGoldTweenFinished " + _totalGetNum);
        // Adds to both balances and saves; zeroing the total afterwards means a second call adds
        // nothing.
        GameData.Coins += _totalGetNum;
        GameData.GameWinTotalCoin += _totalGetNum;
        GameData.Save();
        _totalGetNum = 0;
        var cnt = _flyCoins.Length;
        for (int i = 0; i < cnt; i++)
        {
            // The coins are parked at the parent's origin and the group is hidden once they have
            // flown.
            _flyCoins[i].transform.localPosition = Vector3.zero;
        }
        TweenGoldObj.SetActive(false);
    }
    private void OnConfirm(GameObject go)
    {
        // Hide leaves _totalGetNum untouched, so the flight and credit below still use it.
        Hide();
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);

        // With nothing earned, no coins fly and nothing is credited.
        if (_totalGetNum <= 0)
        {
            return;
        }
        TweenGoldObj.SetActive(true);
        PlayFlyTween();
    }

    private void PlayFlyTween()
    {
        var cnt = _flyCoins.Length;
        for (int i = 0; i < cnt; i++)
        {
            // Every coin flies its own Catmull-Rom path in one second with the same ease, so the
            // last coin's completion marks the end of the whole flight and is the only one that
            // credits.
            var tw = _flyCoins[i].DOLocalPath(_flyPaths[i], 1, PathType.CatmullRom, PathMode.TopDown2D);
            tw.SetEase(Ease.InFlash);
            if (i == cnt - 1)
            {
                tw.OnComplete(OnGoldTweenFinished);
            }
        }
    }

    protected override void Show()
    {
        // Each Show reopens the chance to double and listens for RewardAdShowed; Hide removes the
        // listener, so doubling happens only while the panel is visible.
        _doubled = false;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.RewardAdShowed, OnRewardAdShowed);
        base.Show();
    }
    protected override void Hide()
    {
        // Every Hide queues ResultViewClosed, including the one in Awake and the one on restart.
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ResultViewClosed);
        AppMgr.Instance.EventMgr.RemoveListener(EventEnums.RewardAdShowed, OnRewardAdShowed);
        base.Hide();
    }


    private void OnRewardAdShowed(IEventData obj)
    {
        // The event must carry the ad stage as a ParamEvent<int>.
        var stage = ((obj as ParamEvent<int>).GetParam());
        if (stage != GameConfig.RewardAdDouble)
        {
            return;
        }
        if (_doubled)
        {
            return;
        }
        // Lays out the buttons again from the current _isAdLoaded.
        ShowChooseBtns();
        _totalGetNum *= 2;
        // Doubling has a 50 floor: 30 becomes 60 and 20 becomes 50, matching the text set in
        // ShowResultView.
        if (_totalGetNum < 50)
        {
            _totalGetNum = 50;
        }
        DoubleTotalCoin.text = "+" + _totalGetNum;
        _doubled = true;
        Debug.Log("RestartGame OnRewardAdShowed " + _totalGetNum);
    }
}
