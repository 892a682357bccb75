/*
 * Builds the game's object tree in code and fills each component's references, so the scripts
 * under src find the objects, materials and buttons they read. The constructor first reloads the
 * title server's content and the default Config, then creates the world objects, the ball, a UI
 * canvas and one Managers object that carries the singleton components. Small static helpers each
 * create one named object under a parent, active or not, and add the parts a component needs.
 * Click lets a host press UI elements by object name.
 */
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the engine would load it: the objects of src/ that have a job, with their
/// inspector references, parents and button targets. Building it unloads the previous scene and
/// starts the PlayFab stand-in anew.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Public so the host can read the ball's position and turn on its Rigidbody gravity for the
    /// fall command.
    /// </summary>
    public PlayerController Ball;
    public MaterialManager Themes;
    public MeshRenderer Gem;

    public GameScene()
    {
        EngineLoop.Unload();
        // Rereads the content file, drops the logged-in session and clears answers still queued,
        // so this device's account from an earlier scene is gone and the next login creates it
        // anew.
        TitleServer.Load();
        // Set anew so that a config loaded by an earlier scene does not carry over.
        DynamicData.Config = new Config();
        QualitySettings.SetQualityLevel(5);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        Make("Main Camera").AddComponent<Camera>();
        Make("Light").AddComponent<Light>();
        // One material per MaterialManager list below, so full colour, fog only and inverted
        // updates each land on a renderer of their own.
        var track = new Material { name = "Track" };
        var sky = new Material { name = "Sky" };
        var strip = new Material { name = "Strip" };
        Make("Track").AddComponent<MeshRenderer>().materials = new[] { track };
        Make("Sky").AddComponent<MeshRenderer>().materials = new[] { sky };
        Make("Strip").AddComponent<MeshRenderer>().materials = new[] { strip };
        Gem = Make("Gem").AddComponent<MeshRenderer>();
        Gem.materials = new[] { new Material { name = "Gem" } };
        var gemUpdater = Gem.gameObject.AddComponent<MaterialUpdater>();
        gemUpdater.MeshRenderer = Gem;

        var ball = Make("Ball");
        // Gravity off keeps the ball up until the host's fall command switches it on.
        ball.AddComponent<Rigidbody>().useGravity = false;
        Ball = ball.AddComponent<PlayerController>();

        var ui = Make("Canvas");
        var title = Make("Title", ui).AddComponent<TextMesh>();
        title.text = "TAP TO PLAY";
        var background = Make("Background", ui).AddComponent<Image>();
        var credits = Make("Credits", ui).AddComponent<TextMeshProUGUI>();
        credits.text = "Read our <link=\"https://example.com/privacy\">privacy policy</link>.";
        credits.gameObject.AddComponent<OpenHyperlinks>();

        // All singleton managers sit on this one object; Singleton finds each by type, so the
        // scene must hold only one of each.
        var managers = Make("Managers");
        var game = managers.AddComponent<GameManager>();
        game.player = Ball;
        // GameManager.Start writes the best distance into this label, so it must be set before the
        // first frame.
        game.bestScoreText = Label("BestScore", ui);
        managers.AddComponent<DataManager>().playerSpeed = 2;
        managers.AddComponent<AnalyticsManager>();
        managers.AddComponent<NotificationManager>();
        managers.AddComponent<PlayFabAuthService>();
        managers.AddComponent<DataSyncManager>();
        managers.AddComponent<FPSCounter>();
        var sound = managers.AddComponent<SoundManager>();
        sound.audioSource = managers.AddComponent<AudioSource>();
        sound.fallingClip = new AudioClip { name = "falling" };
        managers.AddComponent<QualityManager>().qualityUIText = Label("Quality", ui);

        Themes = managers.AddComponent<MaterialManager>();
        // 23 themes with t = i / 22 running from 0 to 1: theme 0 has main colour (0, 1, 0.5), fog
        // (1, 0.5, 0) and strip (1, 1, 1); theme 22 has (1, 0, 0.5), (0, 0.5, 1) and (1, 0.5,
        // 0.5).
        Themes.colors = Enumerable.Range(0, 23).Select(i => i / 22f).Select(t => new GradientColor
        {
            MainColor = new Color(t, 1 - t, 0.5f),
            FogColor = new Color(1 - t, 0.5f, t),
            WhiteStrip = new Color(1, 1 - t / 2, 1 - t / 2)
        }).ToList();
        Themes.targetMaterials = new List<Material> { track };
        Themes.targetMaterialsFogOnly = new List<Material> { sky };
        Themes.targetMaterialsInvert = new List<Material> { strip };
        // The title is a TextMesh, so it goes in TextMeshes, and the TextMeshPro credits go in
        // TextMeshesUI.
        Themes.TextMeshes = new List<TextMesh> { title };
        Themes.TextMeshesUI = new List<TMP_Text> { credits };
        Themes.Images = new List<Image> { background };

        var pool = managers.AddComponent<ObjectPooling>();
        pool.isPoolGrow = true;
        pool.maxGrowAmount = 20;
        // Templates are made inactive and without a parent, so they are not drawn, updated or
        // found by GameObject.Find themselves.
        pool.tileStraight = Make("TileStraight", null, false);
        pool.tileTurn = Make("TileTurn", null, false);
        pool.gem = Make("GemPickup", null, false);
        pool.particleEffect = Make("Particles", null, false);
        pool.tileParent = Make("Tiles");
        pool.gemParent = Make("Gems");
        pool.particleParent = Make("ParticleEffects");
        pool.pooledStraightBlockList = new List<GameObject>();
        pool.pooledTurnedBlockList = new List<GameObject>();
        pool.pooledGemList = new List<GameObject>();
        pool.pooledParticleList = new List<GameObject>();

        var board = managers.AddComponent<LeaderboardManager>();
        var rows = managers.AddComponent<LeaderboardDataController>();
        Button(board.ShowLeaderboard, "LeaderboardButton", ui);
        // Set before the rows are built, since it gives their count: Row1 to Row5 under ListView.
        board.LeaderboardCount = 5;
        // Starts hidden; GameManager.preGameOver shows it.
        board.LeaderboardPanel = Make("LeaderboardPanel", ui, false);
        board.LeaderboardTopDataHolder = Make("Header", board.LeaderboardPanel);
        board.LeaderboardTopDataHolder_Alternative = Make("HeaderFromMenu", board.LeaderboardPanel);
        board.LeaderboardRetryButton = Button(null, "RetryButton", board.LeaderboardPanel);
        Label("RetryLabel", board.LeaderboardRetryButton.gameObject);
        board.LeaderboardPanelLoadingView = Make("LoadingView", board.LeaderboardPanel);
        board.ProgressBar = ProgressBar("LoadingBar", board.LeaderboardPanelLoadingView);
        board.GlobalLeaderboardButton = Button(board.ShowGlobalLeaderboard, "GlobalTab", board.LeaderboardPanel).gameObject;
        board.GlobalLeaderboardActiveButton = Make("GlobalTabActive", board.LeaderboardPanel);
        board.WeeklyLeaderboardButton = Button(board.ShowWeeklyLeaderboard, "WeeklyTab", board.LeaderboardPanel).gameObject;
        board.WeeklyLeaderboardActiveButton = Make("WeeklyTabActive", board.LeaderboardPanel);
        board.DailyLeaderboardButton = Button(board.ShowDailyLeaderboard, "DailyTab", board.LeaderboardPanel).gameObject;
        board.DailyLeaderboardActiveButton = Make("DailyTabActive", board.LeaderboardPanel);
        board.LeaderboardPanelListView = Make("ListView", board.LeaderboardPanel);
        // LeaderboardDataController fills these rows by index and hides the unused ones, so at
        // most five entries show.
        rows.rows = Enumerable.Range(1, board.LeaderboardCount).Select(i => Row("Row" + i, board.LeaderboardPanelListView)).ToList();
        board.MasterPayerTop = Row("PlayerRowTop", board.LeaderboardPanel).gameObject;
        board.MasterPayerBottom = Row("PlayerRowBottom", board.LeaderboardPanel).gameObject;
        board.LoginViewPanel = Make("LoginPanel", ui, false);
        board.UpdateUsernamePanel = Make("UpdateUsernamePanel", ui, false);
        board.SetUsernamePanel = Make("SetUsernamePanel", ui, false);
        board.UsernameField = Make("UsernameField", board.SetUsernamePanel).AddComponent<InputField>();
        board.SetUsernamePanelCanelButton = Button(board.SkipUsernameSave, "SkipUsernameButton", board.SetUsernamePanel).gameObject;

        var rewards = managers.AddComponent<RewardsManager>();
        // When REWARDS_URL is set it replaces the component's url; when it is unset, the field
        // keeps its own value.
        rewards.url = System.Environment.GetEnvironmentVariable("REWARDS_URL") ?? rewards.url;
        rewards.RewardPanel = Make("RewardPanel", ui, false);
        rewards.panel = rewards.RewardPanel.AddComponent<RectTransform>();
        rewards.panel.rect = new Rect(0, 0, 640, 960);
        rewards.webViewGameObject = Make("WebView", rewards.RewardPanel);
        rewards.ProgressBar = ProgressBar("RewardBar", rewards.RewardPanel);
        rewards.RewardsButton = Button(() => rewards.RewardPanel.SetActive(true), "RewardsButton", ui).gameObject;
        // Added after the listener that activates the panel, so ShowRewardView runs with
        // RewardPanel already active.
        rewards.RewardsButton.GetComponent<Button>().onClick.AddListener(rewards.ShowRewardView);
        rewards.RewardsMessage = Make("RewardsMessage", ui).AddComponent<TextMeshProUGUI>();
        Button(rewards.HideWebView, "CloseRewardsButton", rewards.RewardPanel).onClick.AddListener(() => rewards.RewardPanel.SetActive(false));
        Button(rewards.ReloadWebView, "ReloadRewardsButton", rewards.RewardPanel);
    }

    /// <summary>Clicks the active object of that name at (x, y): its Button or other click handler.</summary>
    public bool Click(string name, float x = 0, float y = 0)
    {
        // GameObject.Find sees only active objects, so buttons on a hidden panel cannot be clicked
        // until it is shown, and with two objects of one name it returns one of them.
        var target = GameObject.Find(name);
        if (target == null) return false;
        // Every click handler on the object gets the event at (x, y); an object with none still
        // returns true.
        foreach (var handler in target.GetComponents<IPointerClickHandler>())
            handler.OnPointerClick(new PointerEventData { position = new Vector2(x, y) });
        return true;
    }

    /// <summary>
    /// Every object of the scene is made here: a null parent makes a root, and active false keeps
    /// the object and its children out of play until something activates it.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent != null ? parent.transform : null;
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    /// <summary>
    /// A null onClick adds no listener, for buttons whose listeners are added later or by other
    /// code.
    /// </summary>
    static Button Button(UnityAction onClick, string name, GameObject parent)
    {
        var button = Make(name, parent).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static ProgressBarView ProgressBar(string name, GameObject parent)
    {
        var bar = Make(name, parent).AddComponent<ProgressBarView>();
        bar.label = Label(name + "Label", bar.gameObject);
        bar.fill = Make(name + "Fill", bar.gameObject).AddComponent<Image>();
        return bar;
    }

    /// <summary>
    /// Row1 gets the texts Row1Rank, Row1Name and Row1Score and an inactive Row1You highlight,
    /// which LeaderboardDataController turns on for the player's own row.
    /// </summary>
    static ListViewItem Row(string name, GameObject parent)
    {
        var row = Make(name, parent).AddComponent<ListViewItem>();
        row.rankText = Label(name + "Rank", row.gameObject);
        row.nameText = Label(name + "Name", row.gameObject);
        row.scoreText = Label(name + "Score", row.gameObject);
        row.highlight = Make(name + "You", row.gameObject, false);
        return row;
    }
}
