using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What a player does to the scene: tap, and wait for the game to reach a state.</summary>
static class Play
{
    public static readonly List<string> Log = new List<string>();

    static Play()
    {
        Application.logMessageReceived += (text, stack, type) => Log.Add(text);
    }

    /// <summary>A new install: no preferences, nothing logged yet, the scene loaded and started.</summary>
    public static GameScene NewInstall()
    {
        PlayerPrefs.DeleteAll();
        return Start();
    }

    public static GameScene Start()
    {
        Log.Clear();
        var scene = new GameScene();
        EngineLoop.Run(0.5f);
        return scene;
    }

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>Taps to start a run, rolls a second and lets the ball fall off.</summary>
    public static void RunAndFall(GameScene scene)
    {
        Tap();
        EngineLoop.Run(1);
        scene.Ball.GetComponent<Rigidbody>().useGravity = true;
        Until(() => GameManager.Instance.gameState == GameManager.GameState.preGameOver);
    }

    public static void Tap()
    {
        Input.PressMouseButton(0);
        EngineLoop.Frame(1f / 60);
    }

    public static void Until(Func<bool> condition, float seconds = 20)
    {
        for (int frames = 0; !condition(); frames++)
        {
            Assert.True(frames < seconds * 60, "timed out");
            EngineLoop.Frame(1f / 60);
        }
    }

    public static bool Near(Color a, Color b) => Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b) < 0.01f;
}
