/*
 * Plays a clip once, at a given volume, through its object's AudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public void PlaySound(AudioClip clip, float volume)
    {
        GetComponent<AudioSource>().PlayOneShot(clip, volume);
    }
}
