/*
 * Hands out reusable tile, gem and particle objects kept in four lists, treating any object not
 * active in the hierarchy as free. Each getter returns the first free object in its list. If there
 * is none, it instantiates a new one from the matching prefab under its parent, but only when
 * isPoolGrow is set and the list holds fewer than maxGrowAmount objects; otherwise it returns
 * null. Objects go back to the pool by being deactivated, singly through DestroyPooledObject or in
 * bulk through the Hide methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooling : Singleton<ObjectPooling>
{
    [Header("Pooled Objects")]
    public int pooledAmount;
    public bool isPoolGrow;
    public int maxGrowAmount;
    public GameObject tileStraight;
    public GameObject tileTurn;
    public GameObject gem;
    public GameObject particleEffect;

    public List<GameObject> pooledStraightBlockList;
    public List<GameObject> pooledTurnedBlockList;
    public List<GameObject> pooledGemList;
    public List<GameObject> pooledParticleList;

    /// <summary>
    /// Scratch field shared by the getters; it only carries the newest instance between the lines
    /// that create and store it.
    /// </summary>
    GameObject tempGameObject;

    public GameObject gemParent;
    public GameObject tileParent;
    public GameObject particleParent;

    private int tileCounter;
    private int gemCounter;
    private int particleCounter;

    void Awake()
    {
    }

    /// <summary>
    /// Counts objects currently in use, that is, those active in the hierarchy.
    /// </summary>
    private int GetCount(List<GameObject> list)
    {
        var counter = 0;
        foreach (var go in list)
        {
            if (go.activeInHierarchy)
            {
                counter++;
            }
        }
        return counter;
    }

    public GameObject GetPooledStraightBlock()
    {
        // The getter does not activate the object, so until the caller does, the same object is
        // returned again on the next call. An object under an inactive parent also counts as free.
        for (int i = 0; i < pooledStraightBlockList.Count; i++)
        {
            if (!pooledStraightBlockList[i].activeInHierarchy)
                return pooledStraightBlockList[i];
        }

        // maxGrowAmount caps the list's total size, not the number of additions: with
        // maxGrowAmount 50 and 40 prefilled objects, at most 10 more are created.
        if (isPoolGrow && pooledStraightBlockList.Count < maxGrowAmount)
        {
            tempGameObject = Instantiate(tileStraight);
            tempGameObject.transform.parent = tileParent.transform;
            pooledStraightBlockList.Add(tempGameObject);
            return tempGameObject;
        }
        return null;
    }

    public GameObject GetPooledGem()
    {
        for (int i = 0; i < pooledGemList.Count; i++)
        {
            if (!pooledGemList[i].activeInHierarchy)
                return pooledGemList[i];
        }
         
        if (isPoolGrow && pooledGemList.Count < maxGrowAmount)
        {
            tempGameObject = Instantiate(gem);
            tempGameObject.transform.parent = gemParent.transform;
            pooledGemList.Add(tempGameObject);
            return tempGameObject;
        }
        return null;
    }

    public GameObject GetPooledParticle()
    {
        for (int i = 0; i < pooledParticleList.Count; i++)
        {
            if (!pooledParticleList[i].activeInHierarchy)
                return pooledParticleList[i];
        }

        if (isPoolGrow && pooledParticleList.Count < maxGrowAmount)
        {
            tempGameObject = Instantiate(particleEffect);
            tempGameObject.transform.parent = particleParent.transform;
            pooledParticleList.Add(tempGameObject);
            return tempGameObject;
        }
        return null;
    }

    public void HideGems()
    {
        foreach (var n in pooledGemList)
        {
            n.SetActive(false);
        }
    }

    public void HideParticles()
    {
        foreach (var n in pooledParticleList)
        {
            n.SetActive(false);
        }
    }

    /// <summary>
    /// Clears both tile lists, straight and turned, which share tileParent.
    /// </summary>
    public void HideTiles()
    {
        foreach (var n in pooledStraightBlockList)
        {
            n.SetActive(false);
        }
        foreach (var n in pooledTurnedBlockList)
        {
            n.SetActive(false);
        }
    }

    public GameObject GetPooledTurnBlock()
    {
        for (int i = 0; i < pooledTurnedBlockList.Count; i++)
        {
            if (!pooledTurnedBlockList[i].activeInHierarchy)
                return pooledTurnedBlockList[i];
        }

        if (isPoolGrow && pooledTurnedBlockList.Count < maxGrowAmount)
        {
            tempGameObject = Instantiate(tileTurn);
            tempGameObject.transform.parent = tileParent.transform;
            pooledTurnedBlockList.Add(tempGameObject);
            return tempGameObject;
        }
        return null;
    }

    /// <summary>
    /// Deactivating is what returns the object to its pool; a null argument is logged and ignored.
    /// </summary>
    public void DestroyPooledObject(GameObject go)
    {
        if (go == null)
        {
            Log.e("Object is null");
            return;

        }
        go.SetActive(false);
    }
}
