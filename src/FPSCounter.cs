using UnityEngine;

/// <summary>
/// Frames per second of the last frame, from unscaled time so slow motion does not change it.
/// </summary>
public class FPSCounter : Singleton<FPSCounter>
{
    public float FPS;

    void Update()
    {
        FPS = 1f / Time.unscaledDeltaTime;
    }
}
