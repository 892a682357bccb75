/*
 * Checks the title config values and the rewards manager. This covers rotating messages on
 * RewardsMessage, a notification that holds one slot, the reward web page opening, reloading and
 * closing, error and offline text on RewardBarLabel, and clicks on links in the Credits text.
 */
using System.IO;
using PlayFab;
using TMPro;
using UnityEngine;
using Xunit;

public class RewardsTests
{
    static string Message() => RewardsManager.Instance.RewardsMessage.text;

    static string Page(string html)
    {
        // Every call writes to the same temp file, so a later call replaces the page and a reload
        // then reads the new content.
        var path = Path.Combine(Path.GetTempPath(), "rewards-test.html");
        File.WriteAllText(path, html);
        return "file://" + path;
    }

    [Fact]
    public void RemoteConfigTakesTheTitleValuesAndKeepsDefaultsForAbsentKeys()
    {
        // The half second that NewInstall runs is enough for the title config to be applied before
        // these values are read.
        Play.NewInstall();
        Assert.Equal("Pick a username in Settings to show on the boards", DynamicData.Config.ui_displayname_toastmessage);
        Assert.Equal(6, DynamicData.Config.ad.interstitial_interval);
        Assert.True(DynamicData.Config.ui_displayname_showtoast);
        Assert.Equal(500, DynamicData.Config.ad.max_gameend_score);
    }

    [Fact]
    public void ActiveRewardsRotateCommonThenAndroidMessagesAndANotificationHoldsOneInterval()
    {
        Play.NewInstall();
        Assert.True(Play.Shown("RewardsButton"));
        // Messages change every five seconds. The two common ones come first, then the Android
        // one.
        Assert.Equal("Weekly rewards are live!", Message());
        EngineLoop.Run(5);
        Assert.Equal("Top 3 win gem packs", Message());
        EngineLoop.Run(5);
        Assert.Equal("Android: double gems today", Message());
        // The notification holds the label for one five-second slot. At 5.1 seconds rotation
        // resumes from the first message rather than the next one.
        RewardsManager.Instance.ShowNotification("Gift unlocked");
        EngineLoop.Run(4.9f);
        Assert.Equal("Gift unlocked", Message());
        EngineLoop.Run(0.2f);
        Assert.Equal("Weekly rewards are live!", Message());
    }

    [Fact]
    public void InactiveRewardsHideTheButtonAndClearTheMessage()
    {
        PlayerPrefs.DeleteAll();
        new GameScene();
        // The rewards entry is set after the scene is built but before any engine time runs, so
        // the first load already sees it inactive.
        TitleServer.TitleData["rewards"] = "{\"active\": false}";
        EngineLoop.Run(0.5f);
        Assert.False(Play.Shown("RewardsButton"));
        Assert.Equal("", Message());
    }

    [Fact]
    public void RewardPageOpensSizedToThePanelAndTheBackKeyClosesIt()
    {
        var scene = Play.NewInstall();
        RewardsManager.Instance.url = Page("<p>Prizes</p>");
        scene.Click("RewardsButton");
        // One frame after the click the page is loaded, shown, logged, and sized to a 960-high
        // frame.
        EngineLoop.Frame(1f / 60);
        var view = GameObject.Find("WebView").GetComponent<UniWebView>();
        Assert.Equal("<p>Prizes</p>", view.Page);
        Assert.True(view.Shown);
        Assert.Equal(960, view.Frame.height);
        Assert.Contains("WebView Loaded", Play.Log);
        RewardsManager.Instance.url = Page("<p>New prizes</p>");
        scene.Click("ReloadRewardsButton");
        EngineLoop.Frame(1f / 60);
        Assert.Equal("<p>New prizes</p>", view.Page);

        Input.PressKey(KeyCode.Escape);
        EngineLoop.Frame(1f / 60);
        Assert.False(Play.Shown("RewardPanel"));
        // view == null uses Unity's overloaded equality, which is true once the component has been
        // destroyed with the panel.
        Assert.True(view == null);
    }

    [Fact]
    public void PageErrorsAndBeingOfflineShowOnTheLabel()
    {
        var scene = Play.NewInstall();
        RewardsManager.Instance.url = "file:///nonexistent/rewards.html";
        scene.Click("RewardsButton");
        EngineLoop.Frame(1f / 60);
        // A missing file leaves an error on the label that contains the file name.
        Assert.Contains("rewards.html", Play.Text("RewardBarLabel"));
        scene.Click("CloseRewardsButton");
        Assert.False(Play.Shown("RewardPanel"));

        Application.internetReachability = NetworkReachability.NotReachable;
        scene.Click("RewardsButton");
        Assert.Equal("Internet connection is required to load Reward Page!", Play.Text("RewardBarLabel"));
        // While offline no web view component is created. Reload and Close still work and the
        // panel closes.
        Assert.Null(GameObject.Find("WebView").GetComponent<UniWebView>());
        scene.Click("ReloadRewardsButton");
        scene.Click("CloseRewardsButton");
        Assert.False(Play.Shown("RewardPanel"));
    }

    [Fact]
    public void ClickOnALinkOpensItsUrlAndAClickBesideItOpensNothing()
    {
        var scene = Play.NewInstall();
        // The coordinates choose where on the Credits text the click lands. One point is over a
        // link and opens its URL, and the other hits plain text and opens nothing.
        scene.Click("Credits", 200, 10);
        Assert.Contains("Application.OpenURL: https://example.com/privacy", Play.Log);
        Play.Log.Clear();
        scene.Click("Credits", 20, 10);
        Assert.DoesNotContain(Play.Log, line => line.StartsWith("Application.OpenURL"));
    }
}
