/*
 * Plays the game through the Play helpers against the title server and checks the leaderboard
 * flow. It covers saving the score at game over, the daily and global tabs, and syncing the best
 * distance between PlayerPrefs "MaxDistance" and the server statistic "distance". It also checks
 * login retry, offline and failed-call messages, and the username prompt. Each test resets
 * preferences itself, either through NewInstall or DeleteAll, because results depend on the stored
 * best and skip flags.
 */
using System.Linq;
using PlayFab;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
    /// <summary>
    /// The player under test is the last entry of TitleServer.Players. Tests read and change its
    /// statistics, data and country.
    /// </summary>
    static TitleServer.Player Me => TitleServer.Players.Last();

    /// <summary>
    /// Play.Shown only checks that GameObject.Find returns an object, so the daily board counts as
    /// loaded once DailyTabActive exists.
    /// </summary>
    static bool DailyShown() => Play.Shown("DailyTabActive");

    [Fact]
    public void GameOverSavesTheScoreThenShowsTheDailyBoardFirstAndTabsSwitchLists()
    {
        var scene = Play.NewInstall();
        Play.RunAndFall(scene);
        // The label is read straight after the fall, before any waiting, while the score save is
        // still in progress.
        Assert.Equal("Saving Score...", Play.Text("LoadingBarLabel"));
        Play.Until(DailyShown);
        // The top three daily rows hold fixed server players, so the new player lands at rank 4
        // with the "you" marker on that row and its own daily statistic as the score.
        Assert.Equal(new[] { "Chloe", "Aiko", "Bruno" }, new[] { "Row1Name", "Row2Name", "Row3Name" }.Select(Play.Text));
        Assert.Equal("4", Play.Text("Row4Rank"));
        Assert.True(Play.Shown("Row4You"));
        Assert.Equal(Me.Statistics["distance_daily"].ToString(), Play.Text("Row4Score"));
        // The rank update runs as a cloud script for the player's id and is only logged after some
        // more engine time.
        EngineLoop.Run(0.1f);
        Assert.Contains("PlayFab: cloud script UpdateRank called for " + Me.Id, Play.Log);

        // On the global board the player is outside the listed rows: no row has the "you" marker,
        // and the rank 6 appears in the bottom player row instead.
        Assert.True(scene.Click("GlobalTab"));
        Assert.True(Play.Shown("GlobalTabActive"));
        Assert.Equal("Aiko", Play.Text("Row1Name"));
        Assert.Equal("412", Play.Text("Row1Score"));
        Assert.False(Play.Shown("Row5You"));
        Assert.Equal("6", Play.Text("PlayerRowBottomRank"));
    }

    [Fact]
    public void LargerCloudBestReplacesTheLocalOneAndItsText()
    {
        PlayerPrefs.DeleteAll();
        // The local best of 100 is smaller than the cloud value of 900, which is set after start
        // but before the board opens.
        PlayerPrefs.SetInt("MaxDistance", 100);
        var scene = Play.Start();
        Me.Statistics["distance"] = 900;
        scene.Click("LeaderboardButton");
        // The wait ends when the global tab exists and its Button is interactable, so the
        // comparison with the cloud best has finished before the stored value is checked.
        Play.Until(() => Play.Shown("GlobalTab") && GameObject.Find("GlobalTab").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Equal(900, PlayerPrefs.GetInt("MaxDistance"));
        Assert.Equal("900", Play.Text("BestScore"));
    }

    [Fact]
    public void LargerLocalBestIsPushedToTheCloud()
    {
        PlayerPrefs.DeleteAll();
        // With no cloud value raised, the local 500 wins: it is written to the server statistic
        // and the stored preference stays unchanged.
        PlayerPrefs.SetInt("MaxDistance", 500);
        var scene = Play.Start();
        scene.Click("LeaderboardButton");
        Play.Until(DailyShown);
        Assert.Equal(500, Me.Statistics["distance"]);
        Assert.Equal(500, PlayerPrefs.GetInt("MaxDistance"));
    }

    [Fact]
    public void MenuLeaderboardShowsItsHeaderAndCloseAndKeepsThePreviousRank()
    {
        var scene = Play.NewInstall();
        scene.Click("LeaderboardButton");
        // Opening from the menu swaps in the menu header and relabels the retry button "Close".
        Assert.True(Play.Shown("HeaderFromMenu"));
        Assert.False(Play.Shown("Header"));
        Assert.Equal("Close", Play.Text("RetryLabel"));
        Play.Until(DailyShown);
        Assert.Equal("4", Play.Text("PlayerRowBottomRank"));
        // The first open has no earlier rank, so previousDailyRank is -1. After the second open it
        // holds 3 while the row shows rank 4.
        Assert.Equal(-1, LeaderboardManager.Instance.previousDailyRank);

        scene.Click("LeaderboardButton");
        Play.Until(DailyShown);
        Assert.Equal(3, LeaderboardManager.Instance.previousDailyRank);

        // With the player's country cleared, the board must still reach the daily tab.
        Me.Country = null;
        scene.Click("LeaderboardButton");
        Play.Until(DailyShown);
    }

    [Fact]
    public void MenuLeaderboardLogsInWhenNotLoggedInAndRetries()
    {
        PlayerPrefs.DeleteAll();
        Play.Log.Clear();
        var scene = new GameScene();
        // Half a second offline at start leaves the client logged out, so the click logs the retry
        // message. Within five seconds the board then logs in and loads.
        Application.internetReachability = NetworkReachability.NotReachable;
        EngineLoop.Run(0.5f);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.False(PlayFabClientAPI.IsClientLoggedIn());
        scene.Click("LeaderboardButton");
        Assert.Contains("!!!!! Player is not logged in!. Retrying in 2 Seconds", Play.Log);
        Play.Until(DailyShown, 5);
        Assert.True(PlayFabClientAPI.IsClientLoggedIn());
    }

    [Fact]
    public void OfflineOrAFailedCallShowsTheErrorOnTheLabel()
    {
        var scene = Play.NewInstall();
        // When offline at the moment of the click, the error appears at once without any engine
        // time.
        Application.internetReachability = NetworkReachability.NotReachable;
        scene.Click("LeaderboardButton");
        Assert.Equal("Internet connection is required to load leaderboard!", Play.Text("LoadingBarLabel"));

        scene = Play.Start();
        Play.RunAndFall(scene);
        // Going offline after the fall makes the score save and load fail. After five seconds the
        // failure text shows and no daily tab appears.
        Application.internetReachability = NetworkReachability.NotReachable;
        EngineLoop.Run(5);
        Assert.Equal("Failed to load leaderboard!.. Please try again", Play.Text("LoadingBarLabel"));
        Assert.False(DailyShown());
    }

    [Fact]
    public void NamelessPlayerIsAskedForANameAtGameOverUntilTheySkip()
    {
        var scene = Play.NewInstall();
        Play.RunAndFall(scene);
        // A new player without a name gets the username panel at game over. Skipping it opens the
        // board, stores SkipUserName as 1, logs the configured toast, and a second later the
        // server data holds skip_username "true".
        Assert.True(Play.Shown("SetUsernamePanel"));
        Assert.True(scene.Click("SkipUsernameButton"));
        Assert.False(Play.Shown("SetUsernamePanel"));
        Assert.True(Play.Shown("LeaderboardPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("SkipUserName"));
        Assert.Contains("Toast: " + DynamicData.Config.ui_displayname_toastmessage, Play.Log);
        EngineLoop.Run(1);
        Assert.Equal("true", Me.Data["skip_username"]);

        // On the next run the stored skip flag keeps the panel hidden, but the toast is still
        // logged.
        scene = Play.Start();
        Play.RunAndFall(scene);
        Assert.False(Play.Shown("SetUsernamePanel"));
        Assert.Contains("Toast: " + DynamicData.Config.ui_displayname_toastmessage, Play.Log);
    }
}
