/*
 * Builds an ObjectPooling by hand, with an inactive tile template, a parent, empty lists and
 * growth capped at 2, then walks one free/taken cycle. An object counts as free while inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ObjectPoolingTests
{
    [Fact]
    public void PoolHandsOutFreeObjectsGrowsToItsCapAndTakesThemBack()
    {
        var pool = new GameObject("Pool").AddComponent<ObjectPooling>();
        var tile = new GameObject("Tile");
        tile.SetActive(false);
        pool.tileStraight = tile;
        pool.tileParent = new GameObject("Tiles");
        pool.isPoolGrow = true;
        pool.maxGrowAmount = 2;
        pool.pooledStraightBlockList = new List<GameObject>();
        pool.pooledTurnedBlockList = new List<GameObject>();

        // The first call grows the pool from empty. The same object comes back until it is
        // activated, and only then does a second one get made under tileParent.
        var first = pool.GetPooledStraightBlock();
        Assert.Same(first, pool.GetPooledStraightBlock());
        first.SetActive(true);
        var second = pool.GetPooledStraightBlock();
        Assert.NotSame(first, second);
        Assert.Same(pool.tileParent.transform, second.transform.parent);
        second.SetActive(true);
        // With both objects active and the cap of 2 reached, the pool returns null instead of
        // growing.
        Assert.Null(pool.GetPooledStraightBlock());

        // DestroyPooledObject makes the second object free again, and HideTiles deactivates every
        // pooled tile.
        pool.DestroyPooledObject(second);
        Assert.Same(second, pool.GetPooledStraightBlock());
        second.SetActive(true);
        pool.HideTiles();
        Assert.False(first.activeSelf || second.activeSelf);
        EngineLoop.Unload();
    }
}
