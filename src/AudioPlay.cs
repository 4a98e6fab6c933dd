/*
 * Starts and stops the AudioSource it is given.
 */
using UnityEngine;

public class AudioPlay : MonoBehaviour
{
    public AudioSource audioSource;

    public void PlayAudio()
    {
        audioSource.Play();
    }

    public void StopAudio()
    {
        audioSource.Stop();
    }
}
