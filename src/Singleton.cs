using UnityEngine;

/// <summary>
/// Gives each manager a static Instance: the scene's T, found on first use and kept while it lives.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
