/*
 * Runs the whole scene and checks play, themes and quality settings: the speed and turns of a run,
 * the slow-motion game over and saved best distance, theme fades and night mode, and stepping
 * quality down or applying a saved level. The constructor runs before each test, so each one
 * starts with empty PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
    public SceneTests()
    {
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void TapStartsARunThatTurnsSpeedsUpAndEndsAfterTheFall()
    {
        var scene = new GameScene();
        EngineLoop.Run(0.5f);
        Assert.True(GameManager.Instance.inMenu());
        Play.Tap();
        Assert.True(GameManager.Instance.inGame());
        EngineLoop.Run(1);
        // One second into the run the speed is between 1.15 and 1.25 and the ball has moved along
        // negative x.
        Assert.InRange(DataManager.Instance.actualSpeed, 1.15f, 1.25f);
        float x = scene.Ball.transform.position.x;
        Assert.True(x < -1);
        // The tap counts as one turn. For the next six seconds x stays within 0.05 while z grows
        // past 6, and the speed reaches 2 to 2.03.
        Play.Tap();
        Assert.Equal(1, DataManager.Instance.tapCounter);
        EngineLoop.Run(6);
        Assert.Equal(x, scene.Ball.transform.position.x, 0.05f);
        Assert.True(scene.Ball.transform.position.z > 6);
        Assert.InRange(DataManager.Instance.actualSpeed, 2f, 2.03f);

        // Turning gravity on makes the ball fall. Pre-game-over runs at timeScale 0.6, and the
        // over state restores 1, hides the ball and saves a best of 10 to 12 as MaxDistance.
        scene.Ball.GetComponent<Rigidbody>().useGravity = true;
        Play.Until(() => GameManager.Instance.gameState == GameManager.GameState.preGameOver);
        Assert.Equal(0.6f, Time.timeScale);
        Play.Until(() => GameManager.Instance.gameState == GameManager.GameState.over);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(scene.Ball.gameObject.activeSelf);
        Assert.InRange(DataManager.Instance.maxDistance, 10, 12);
        Assert.Equal(DataManager.Instance.maxDistance, PlayerPrefs.GetInt("MaxDistance"));
    }

    [Fact]
    public void NextThemeFadesInOverMaterialsAndUpdatersAfterTheInterval()
    {
        var scene = new GameScene();
        EngineLoop.Run(0.1f);
        Play.Tap();
        // After the tap, colors[1] becomes active once changeInterval plus nine seconds pass.
        // Faded materials are only close to the target, while the gem's material matches it
        // exactly.
        var next = scene.Themes.colors[1];
        EngineLoop.Run(scene.Themes.changeInterval + 9);
        Assert.Same(next, scene.Themes.activeGradientColor);
        Assert.True(Play.Near(next.MainColor, scene.Themes.targetMaterials[0].color));
        Assert.True(Play.Near(next.FogColor, scene.Themes.targetMaterialsFogOnly[0].GetColor("_FogColor")));
        Assert.True(scene.Gem.materials[0].color == next.MainColor);
    }

    [Fact]
    public void NightModePinsTheLastThemeAndSwapsTheTints()
    {
        // With NightMode set, the theme starts and stays at index 22. Text meshes take that
        // theme's WhiteStrip while images take the WhiteStrip of theme 0.
        PlayerPrefs.SetInt("NightMode", 1);
        var scene = new GameScene();
        EngineLoop.Run(0.1f);
        Assert.True(scene.Themes.targetMaterials[0].color == scene.Themes.colors[22].MainColor);
        Play.Tap();
        EngineLoop.Run(scene.Themes.changeInterval + 1);
        Assert.Equal(22, scene.Themes.colorIndex);
        Assert.True(scene.Themes.TextMeshes[0].color == scene.Themes.colors[22].WhiteStrip);
        Assert.True(scene.Themes.Images[0].color == scene.Themes.colors[0].WhiteStrip);
    }

    [Fact]
    public void LowFrameRateStepsQualityDownUntilFastEnoughAndSavesIt()
    {
        new GameScene();
        // Just over five seconds run with the second argument at 15 drops quality to level 4, and
        // five more seconds later that level is stored as QualityIndex.
        EngineLoop.Run(5.1f, 15);
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        EngineLoop.Run(5);
        Assert.Equal(4, PlayerPrefs.GetInt("QualityIndex", -1));
    }

    [Fact]
    public void SavedQualityLevelIsAppliedAtStart()
    {
        // A stored QualityIndex of 1 takes effect in the first frame, with a 30 frame target and
        // shadows off on the scene light.
        PlayerPrefs.SetInt("QualityIndex", 1);
        new GameScene();
        EngineLoop.Frame(1f / 60);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(LightShadows.None, Object.FindObjectOfType<Light>().shadows);
    }
}
