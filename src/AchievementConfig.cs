/*
 * Plain data holder for an achievement's id, requirement, coin reward and step.
 */
using UnityEngine;

public class AchievementConfig
{
    public AchievementConfig() { }
    public int Require { get; set; }
    public int RewardCoin { get; set; }
    public string AchievementId { get; set; }
    public int Step { get; set; }
}
