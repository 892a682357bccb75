using UnityEngine;

/// <summary>
/// Short names for the engine's log levels: debug and info, warning, error.
/// </summary>
public static class Log
{
    public static void d(string message)
    {
        Debug.Log(message);
    }

    public static void i(string message)
    {
        Debug.Log(message);
    }

    public static void w(string message)
    {
        Debug.LogWarning(message);
    }

    public static void e(string message)
    {
        Debug.LogError(message);
    }
}
