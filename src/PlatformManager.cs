/*
 * Holds an intro Text and an object array; its Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformManager : MonoBehaviour
{
    public Text introText;
    public GameObject[] macOnly;

    void Start()
    {
    }

    void Update()
    {
    }
}
