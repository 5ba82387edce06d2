/// <summary>
/// Holds one leaderboard row: name, score, rank, and whether it is the local player.
/// </summary>
public struct LeaderboardData
{
    public string UserName
    {
        get; set;
    }

    public float UserScore
    {
        get; set;
    }

    public int Rank
    {
        get; set;
    }

    public bool IsLocal
    {
        get; set;
    }
}
