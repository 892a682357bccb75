/*
 * ScriptableObject asset for a vehicle: a name, a model prefab, and inspector-set speed and cost
 * exposed read-only. Unlocked always returns false.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Player", menuName = "Data/Player", order = 1)]
public class PlayerData : ScriptableObject
{
    [SerializeField]
    public string vehicleName;

    [SerializeField]
    public GameObject model;

    public int speed {
        get { return _speed; }
    }

    [SerializeField] 
    private int _speed;

    public int cost {
        get { return _cost; }
    }

    [SerializeField]
    private int _cost;

    public bool Unlocked() {
        return false;
    }
}
