/// <summary>
/// Named events numbered from zero in declaration order, so Launched is 0 and Feedback 15.
/// </summary>
public enum Events
{
    Launched,
    StartLevel,
    Died,
    ExitLevel,
    Nickname,
    Purchased,
    RewardShown,
    RewardClosed,
    Rewarded,
    InterstitialShown,
    InterstitialClosed,
    RateYes,
    RateNever,
    RateLater,
    ChangeControl,
    Feedback
}
