/// <summary>
/// Collects string identifiers for 49 achievements and 3 leaderboards as constants, each named by
/// its goal. The goals are reaching a score or a kill count in endless, time or props mode, gaining
/// coins from kills or score, or unlocking skins, plus one best-score board per mode. The constants
/// are in no particular order, so the tiers of one goal are scattered through the class. Being
/// const, each value is copied into the code that uses it at compile time, so a changed id only
/// takes effect once the assemblies that use it are recompiled.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Time-mode kill tiers are 5, 10, 15, 20, 30 and 50, and the 30 tier is listed first here.
    /// Code that chooses a tier by count must pick the matching constant by name, because nothing
    /// in this class orders them.
    /// </summary>
    public const string achievement_kill_30_other_players_in_time_mode = "YOUR_GPGS_ID_KILL_30_TIME";
    /// <summary>
    /// 累积获得200金币
    /// </summary>
    public const string achievement_get_200_coins_from_kill_or_score = "YOUR_GPGS_ID_COINS_200";
    /// <summary>
    /// 倒计时模式下得到30分
    /// </summary>
    public const string achievement_got_30_score_in_time_mode = "YOUR_GPGS_ID_SCORE_30_TIME";
    /// <summary>
    /// 无尽模式50分
    /// </summary>
    public const string achievement_got_50_score_in_endless_mode = "YOUR_GPGS_ID_SCORE_50_ENDLESS";
    /// <summary>
    /// 解锁8个皮肤
    /// </summary>
    public const string achievement_get_8_skins = "YOUR_GPGS_ID_SKINS_8";
    /// <summary>
    /// Every mode has six kill tiers (5, 10, 15, 20, 30, 50) but seven score tiers (5, 10, 20, 30,
    /// 40, 50, 60). Kill and score thresholds therefore do not line up one to one, and this
    /// props-mode 10-kill goal has no score twin at 15.
    /// </summary>
    public const string achievement_kill_10_other_players_in_props_mode = "YOUR_GPGS_ID_KILL_10_PROPS";
    /// <summary>
    /// 道具模式下得到30分
    /// </summary>
    public const string achievement_got_30_score_in_props_mode = "YOUR_GPGS_ID_SCORE_30_PROPS";
    /// <summary>
    /// Five kills is the lowest props-mode tier, matching the lowest kill tier in the endless and
    /// time modes.
    /// </summary>
    public const string achievement_kill_5_other_players_in_props_mode = "YOUR_GPGS_ID_KILL_5_PROPS";
    /// <summary>
    /// Kill tiers rise by 5 up to 20, then jump to 30 and 50, so this 15-kill goal is one of the
    /// closely spaced lower steps.
    /// </summary>
    public const string achievement_kill_15_other_players_in_props_mode = "YOUR_GPGS_ID_KILL_15_PROPS";
    /// <summary>
    /// 无尽模式60分
    /// </summary>
    public const string achievement_got_60_score_in_endless_mode = "YOUR_GPGS_ID_SCORE_60_ENDLESS";
    /// <summary>
    /// 累积获得100金币
    /// </summary>
    public const string achievement_get_100_coins_from_kill_or_score = "YOUR_GPGS_ID_COINS_100";
    /// <summary>
    /// 倒计时模式下得到40分
    /// </summary>
    public const string achievement_got_40_score_in_time_mode = "YOUR_GPGS_ID_SCORE_40_TIME";
    /// <summary>
    /// 道具模式下得到40分
    /// </summary>
    public const string achievement_got_40_score_in_props_mode = "YOUR_GPGS_ID_SCORE_40_PROPS";
    /// <summary>
    /// 无尽模式下击杀10个对手
    /// </summary>
    public const string achievement_kill_10_other_players_in_endless_mode = "YOUR_GPGS_ID_KILL_10_ENDLESS";
    /// <summary>
    /// 道具模式下得到60分
    /// </summary>
    public const string achievement_got_60_score_in_props_mode = "YOUR_GPGS_ID_SCORE_60_PROPS";
    /// <summary>
    /// 30 and 50 are the two highest props-mode kill tiers. The names say endless, time and props,
    /// while GameType and AchievementType say Infinite, LimitTime and Item, and nothing in this
    /// class links the two naming schemes.
    /// </summary>
    public const string achievement_kill_30_other_players_in_props_mode = "YOUR_GPGS_ID_KILL_30_PROPS";
    /// <summary>
    /// 倒计时模式下得到50分
    /// </summary>
    public const string achievement_got_50_score_in_time_mode = "YOUR_GPGS_ID_SCORE_50_TIME";
    /// <summary>
    /// 无尽模式10分
    /// </summary>
    public const string achievement_got_10_score_in_endless_mode = "YOUR_GPGS_ID_SCORE_10_ENDLESS";
    /// <summary>
    /// 道具模式下得到20分
    /// </summary>
    public const string achievement_got_20_score_in_props_mode = "YOUR_GPGS_ID_SCORE_20_PROPS";
    /// <summary>
    /// 倒计时模式下击杀50个对手
    /// </summary>
    public const string achievement_kill_50_other_players_in_time_mode = "YOUR_GPGS_ID_KILL_50_TIME";
    /// <summary>
    /// 道具模式下的最高得分
    /// </summary>
    public const string leaderboard_best_score_in_props_mode = "YOUR_GPGS_ID_LEADERBOARD_PROPS";
    /// <summary>
    /// 累积获得500金币
    /// </summary>
    public const string achievement_get_500_coins_from_kill_or_score = "YOUR_GPGS_ID_COINS_500";
    /// <summary>
    /// 累积获得400金币
    /// </summary>
    public const string achievement_get_400_coins_from_kill_or_score = "YOUR_GPGS_ID_COINS_400";
    /// <summary>
    /// 累积获得300金币
    /// </summary>
    public const string achievement_get_300_coins_from_kill_or_score = "YOUR_GPGS_ID_COINS_300";
    /// <summary>
    /// This is the 20-kill tier in props mode. The same tier exists for the endless and time modes
    /// under matching names that differ only in the mode suffix.
    /// </summary>
    public const string achievement_kill_20_other_players_in_props_mode = "YOUR_GPGS_ID_KILL_20_PROPS";
    /// <summary>
    /// 无尽模式20分
    /// </summary>
    public const string achievement_got_20_score_in_endless_mode = "YOUR_GPGS_ID_SCORE_20_ENDLESS";
    /// <summary>
    /// 无尽模式下击杀20个对手
    /// </summary>
    public const string achievement_kill_20_other_players_in_endless_mode = "YOUR_GPGS_ID_KILL_20_ENDLESS";
    /// <summary>
    /// 倒计时模式下10分
    /// </summary>
    public const string achievement_got_10_score_in_time_mode = "YOUR_GPGS_ID_SCORE_10_TIME";
    /// <summary>
    /// 倒计时模式下得到60分
    /// </summary>
    public const string achievement_got_60_score_in_time_mode = "YOUR_GPGS_ID_SCORE_60_TIME";
    /// <summary>
    /// 无尽模式下击杀5个对手
    /// </summary>
    public const string achievement_kill_5_other_players_in_endless_mode = "YOUR_GPGS_ID_KILL_5_ENDLESS";
    /// <summary>
    /// 倒计时模式下击杀10个对手
    /// </summary>
    public const string achievement_kill_10_other_players_in_time_mode = "YOUR_GPGS_ID_KILL_10_TIME";
    /// <summary>
    /// 无尽模式下的最高得分
    /// </summary>
    public const string leaderboard_best_score_in_endless_mode = "YOUR_GPGS_ID_LEADERBOARD_ENDLESS";
    /// <summary>
    /// 无尽模式5分
    /// </summary>
    public const string achievement_got_5_score_in_endless_mode = "YOUR_GPGS_ID_SCORE_5_ENDLESS";
    /// <summary>
    /// 倒计时模式下击杀5个对手
    /// </summary>
    public const string achievement_kill_5_other_players_in_time_mode = "YOUR_GPGS_ID_KILL_5_TIME";
    /// <summary>
    /// 解锁3个皮肤
    /// </summary>
    public const string achievement_get_3_skins = "YOUR_GPGS_ID_SKINS_3";
    /// <summary>
    /// 道具模式下得到10分
    /// </summary>
    public const string achievement_got_10_score_in_props_mode = "YOUR_GPGS_ID_SCORE_10_PROPS";
    /// <summary>
    /// 无尽模式下得到30分
    /// </summary>
    public const string achievement_got_30_score_in_endless_mode = "YOUR_GPGS_ID_SCORE_30_ENDLESS";
    /// <summary>
    /// 无尽模式下击杀50个对手
    /// </summary>
    public const string achievement_kill_50_other_players_in_endless_mode = "YOUR_GPGS_ID_KILL_50_ENDLESS";
    /// <summary>
    /// 累积获得50金币
    /// </summary>
    public const string achievement_get_50_coins_from_kill_or_score = "YOUR_GPGS_ID_COINS_50";
    /// <summary>
    /// 道具模式下击杀50个对手
    /// </summary>
    public const string achievement_kill_50_other_players_in_props_mode = "YOUR_GPGS_ID_KILL_50_PROPS";
    /// <summary>
    /// 无尽模式下击杀30个对手
    /// </summary>
    public const string achievement_kill_30_other_players_in_endless_mode = "YOUR_GPGS_ID_KILL_30_ENDLESS";
    /// <summary>
    /// 倒计时模式下20分
    /// </summary>
    public const string achievement_got_20_score_in_time_mode = "YOUR_GPGS_ID_SCORE_20_TIME";
    /// <summary>
    /// 无尽模式下击杀15个对手
    /// </summary>
    public const string achievement_kill_15_other_players_in_endless_mode = "YOUR_GPGS_ID_KILL_15_ENDLESS";
    /// <summary>
    /// 倒计时模式下击杀20个对手
    /// </summary>
    public const string achievement_kill_20_other_players_in_time_mode = "YOUR_GPGS_ID_KILL_20_TIME";
    /// <summary>
    /// 解锁10个皮肤
    /// </summary>
    public const string achievement_get_10_skins = "YOUR_GPGS_ID_SKINS_10";
    /// <summary>
    /// 无尽模式40分
    /// </summary>
    public const string achievement_got_40_score_in_endless_mode = "YOUR_GPGS_ID_SCORE_40_ENDLESS";
    /// <summary>
    /// 倒计时模式下击杀15个对手
    /// </summary>
    public const string achievement_kill_15_other_players_in_time_mode = "YOUR_GPGS_ID_KILL_15_TIME";
    /// <summary>
    /// 倒计时模式下的最高分
    /// </summary>
    public const string leaderboard_best_score_in_time_mode = "YOUR_GPGS_ID_LEADERBOARD_TIME";
    /// <summary>
    /// 解锁5个皮肤
    /// </summary>
    public const string achievement_get_5_skins = "YOUR_GPGS_ID_SKINS_5";
    /// <summary>
    /// 道具模式下得到5分
    /// </summary>
    public const string achievement_got_5_score_in_props_mode = "YOUR_GPGS_ID_SCORE_5_PROPS";
    /// <summary>
    /// 倒计时模式下得到5分
    /// </summary>
    public const string achievement_got_5_score_in_time_mode = "YOUR_GPGS_ID_SCORE_5_TIME";
    /// <summary>
    /// 道具模式下得到50分
    /// </summary>
    public const string achievement_got_50_score_in_props_mode = "YOUR_GPGS_ID_SCORE_50_PROPS";
}
