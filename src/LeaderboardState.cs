/// <summary>
/// The four views a leaderboard screen can be in.
/// </summary>
public enum LeaderboardState
{
    LoginView,
    NewUserNameView,
    UpdateUserNameView,
    LeaderboardView
}
