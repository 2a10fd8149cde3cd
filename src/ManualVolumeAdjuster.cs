using UnityEngine;

public class ManualVolumeAdjuster : MonoBehaviour
{
    public bool playOnStart;
    private AudioSource audioSource;

    // Get and adjust volume using audio manager settings
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // Always uses the sound factor, even for looping audio. The volume is scaled once, so
        // later volume changes do not reach this source unless VolumeController has tracked it.
        audioSource.volume = audioSource.volume * VolumeController.masterVolume * VolumeController.soundVolume;
    }

    // Deals with silent music
    void Start()
    {
        if (playOnStart)
        {
            audioSource.Play();
        }
    }
}
