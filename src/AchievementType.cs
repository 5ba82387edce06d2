/// <summary>
/// Implicit values run from 0 through 7; GetSkinNum is 7.
/// </summary>
public enum AchievementType
{
    /// <summary>
    /// 无限模式，最高记录
    /// </summary>
    InfiniteScore,
    /// <summary>
    /// 时间模式，最高记录
    /// </summary>
    LimitTimeScore,
    /// <summary>
    /// 道具模式，最高记录
    /// </summary>
    ItemScore,

    InfiniteKill,
    LimitTimeKill,
    ItemKill,

    TotalWinCoin,

    GetSkinNum,
}
