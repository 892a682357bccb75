/*
 * Plays the falling clip once through the assigned audio source.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    public AudioSource audioSource;
    public AudioClip fallingClip;

    public void playFallingSound()
    {
        audioSource.PlayOneShot(fallingClip);
    }
}
