/// <summary>
/// Which leaderboard is meant: global, weekly or daily.
/// </summary>
public enum LeaderboardType
{
    Global,
    Weekly,
    Daily
}
