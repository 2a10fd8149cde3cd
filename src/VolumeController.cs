/*
 * Stores the master, music and sound levels as statics and applies them to the AudioSources found
 * when Start runs. The volume each source has when it is found becomes its base, and every setter
 * rescales all bases.
 */
using System.Collections.Generic;
using UnityEngine;

public class VolumeController : MonoBehaviour
{
    public static float masterVolume;
    public static float musicVolume;
    public static float soundVolume;
    public static bool initialized;

    protected static Dictionary<AudioSource, float> audioSources;

    void Start()
    {
        // Default menu volume values
        if (!initialized)
        {
            // Defaults apply once per run; the static flag persists, so a later scene keeps the
            // chosen levels.
            initialized = true;
            masterVolume = .5f;
            musicVolume = 1f;
            soundVolume = 1f;
        }
        
        // Rebuilt on each Start, so sources from an earlier scene are dropped.
        audioSources = new Dictionary<AudioSource, float>();
        FindAudioSources();

    }

    void FindAudioSources()
    {
        var allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (var audioSource in allAudioSources)
        {
            audioSources.Add(audioSource, audioSource.volume);
        }

        UpdateAudioVolume();
    }

    protected static void UpdateAudioVolume()
    {
        var toBeRemoved = new List<AudioSource>();
        foreach (AudioSource audioSource in audioSources.Keys)
        {
            try
            {
                // Looping sources count as music, the rest as sound: base 0.8, master 0.5 and
                // music 1 give 0.4.
                if (audioSource.loop)
                audioSource.volume = (audioSources[audioSource])*masterVolume*musicVolume;
                else
                audioSource.volume = (audioSources[audioSource])*masterVolume*soundVolume;
            }
            catch
            {
                // Sources that throw, such as destroyed objects, are removed after the loop,
                // because the keys cannot change while they are enumerated.
                toBeRemoved.Add(audioSource);
            }
        }
        foreach (var audioSource in toBeRemoved)
        {
            audioSources.Remove(audioSource);
        }
    }

    public void SetMasterVolume(float volume)
    {
        masterVolume = volume;
        UpdateAudioVolume();
    }
    public void SetMusicVolume(float volume)
    {
        musicVolume = volume;
        UpdateAudioVolume();
    }
    public void SetSoundVolume(float volume)
    {
        soundVolume = volume;
        UpdateAudioVolume();
    }
}
