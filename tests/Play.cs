using System;
using UnityEngine;
using Xunit;

/// <summary>What a player does to the scene: tap, and wait for the game to reach a state.</summary>
static class Play
{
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
