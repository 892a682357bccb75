/*
 * Checks three helpers with no game loop behind them: corner modifiers that turn a Rect into four
 * corner radii, the cached one-pixel empty sprite, and creation of a delegate bound to an
 * instance. The modifier test adds its components to one bare GameObject and ends with
 * EngineLoop.Unload, as the pool test does.
 */
using System;
using PlayFab.UI;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HelperTests
{
    [Fact]
    public void CornerModifiersComputeRadiiForARect()
    {
        var go = new GameObject();
        var rect = new Rect(0, 0, 200, 80);
        // FreeModifier and UniformModifier ignore the rect here: the first returns its Vector4
        // unchanged, and the second copies its single value into all four components.
        var free = go.AddComponent<FreeModifier>();
        free.Radius = new Vector4(1, 2, 3, 4);
        Assert.True(free.CalculateRadius(rect) == new Vector4(1, 2, 3, 4));
        var uniform = go.AddComponent<UniformModifier>();
        uniform.Radius = 7;
        Assert.True(uniform.CalculateRadius(rect) == new Vector4(7, 7, 7, 7));
        // For this 200 by 80 rect a RoundModifier is expected to give 40 in every corner, which
        // equals half the shorter side (80 / 2).
        Assert.True(go.AddComponent<RoundModifier>().CalculateRadius(rect) == new Vector4(40, 40, 40, 40));
        var edge = go.AddComponent<OnlyOneEdgeModifier>();
        edge.Radius = 5;
        // Each edge sets the two components next to it to Radius and the other two to 0. Top gives
        // the first and second, Right the second and third, Bottom the third and fourth, and Left
        // wraps round to the fourth and first.
        edge.Side = OnlyOneEdgeModifier.ProceduralImageEdge.Top;
        Assert.True(edge.CalculateRadius(rect) == new Vector4(5, 5, 0, 0));
        edge.Side = OnlyOneEdgeModifier.ProceduralImageEdge.Right;
        Assert.True(edge.CalculateRadius(rect) == new Vector4(0, 5, 5, 0));
        edge.Side = OnlyOneEdgeModifier.ProceduralImageEdge.Bottom;
        Assert.True(edge.CalculateRadius(rect) == new Vector4(0, 0, 5, 5));
        edge.Side = OnlyOneEdgeModifier.ProceduralImageEdge.Left;
        Assert.True(edge.CalculateRadius(rect) == new Vector4(5, 0, 0, 5));
        EngineLoop.Unload();
    }

    [Fact]
    public void EmptySpriteIsOneCachedWhitePixelRebuiltWhenDestroyed()
    {
        var sprite = EmptySprite.Get();
        // While the sprite is alive, Get keeps returning the same object instead of building a new
        // one.
        Assert.Same(sprite, EmptySprite.Get());
        Assert.Equal(1, sprite.rect.width * sprite.rect.height);
        Assert.True(sprite.texture.GetPixel(0, 0) == Color.white);
        // No frame is run after Destroy, so the next Get must see the destroyed sprite at once and
        // build a fresh one.
        UnityEngine.Object.Destroy(sprite);
        Assert.NotSame(sprite, EmptySprite.Get());
    }

    class Greeter
    {
        public string who = "pool";
        public string Greet() => "hello " + who;
    }

    [Fact]
    public void WsaReflectionExtensionsBindTheInstanceAndNameTheDelegate()
    {
        var method = typeof(Greeter).GetMethod("Greet");
        // The instance is given "tiles" instead of the field's default "pool". The result "hello
        // tiles" therefore proves the delegate is bound to that object, and its name is the
        // method's own.
        var greet = (Func<string>)WsaReflectionExtensions.CreateDelegate(method, typeof(Func<string>), new Greeter { who = "tiles" });
        Assert.Equal("hello tiles", greet());
        Assert.Equal("Greet", greet.GetDelegateName());
    }
}
