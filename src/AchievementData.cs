/// <summary>
/// Plain data record for one achievement as read from the platform: its id, completion flag, title
/// and description, filled in by SdkLogic.
/// </summary>
public class AchievementData
{
    public AchievementData() { }

    /// <summary>
    /// 成就ID
    /// </summary>
    public string AchievementId { get; set; }

    /// <summary>
    /// 是否完成
    /// </summary>
    public bool IsFinsh { get; set; }

    /// <summary>
    /// 成就名
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 成就描述
    /// </summary>
    public string Desc { get; set; }
}
