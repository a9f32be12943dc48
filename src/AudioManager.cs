/*
 * Keeps a static reference to itself, set in Awake, so other code can start background music or
 * play the solved clip on two separate AudioSources.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public GameObject soundManager;
    public GameObject musicManager;

    public AudioClip solvedClip;

    void Awake()
    {
        instance = this;
    }

    public void PlayBackgroundMusic()
    {
        musicManager.GetComponent<AudioSource>().Play();
    }

    public void PlaySolvedClip()
    {
        soundManager.GetComponent<AudioSource>().PlayOneShot(solvedClip);
    }
}
