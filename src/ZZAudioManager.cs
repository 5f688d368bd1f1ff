/*
 * Keeps a list of audio sources, each tagged as a sound effect or as music, and applies the game's
 * sound settings to them. Sources register through AddAudioSource, which applies the current
 * effects or music setting from the cached game logic at once. They leave through
 * RemoveAudioSource. Effects are muted and unmuted, while music is paused and played. Awake
 * publishes the instance to ZZCache and creates the list, so registration has to come after Awake.
 */
using UnityEngine;
using System.Collections;

public class ZZAudioManager : MonoBehaviour {
    /// <summary>
    /// Entries are stored by value in the ArrayList, and removal finds them by comparing the source
    /// field.
    /// </summary>
    public struct AudioSourceEntry
    {
        public AudioSource source;
        public bool sfx;
    }
    ArrayList audioSources;

    ZZGameLogic gamelogic;
	// Use this for initialization
	void Awake () {
        ZZCache.audioManager = this;
        audioSources = new ArrayList();

	}
	void Start()
	{
        gamelogic = ZZCache.gameLogic;
	}

    
    public void RemoveAudioSource(AudioSource source)
    {
        // Only the first matching entry is removed, so a source registered twice leaves one entry
        // behind. A source that is not in the list leaves it unchanged.
        int removal = -1;
        for (int i = 0; i < audioSources.Count; i++)
        {
            if (((AudioSourceEntry)audioSources[i]).source == source)
            {
                removal = i;
                break;
            }
        }
        if (removal >= 0)
        {
            audioSources.RemoveAt(removal);
        }
    }

	public void AddAudioSource(AudioSource source, bool sfx)
    {
        // Another object's Start can register a source before this object's Start has run, so the
        // game logic reference is fetched here when it is still missing.
        if (gamelogic == null)
        {
            gamelogic = ZZCache.gameLogic;

        }
        AudioSourceEntry entry;
        entry.source = source;
        entry.sfx = sfx;


        if (sfx)
        {
            if (gamelogic.isSFXEnabled)
            {
                EnableSFX(entry.source);
            }
            else
            {
                DisableSFX(entry.source);
            }
        }
        else
        {
            if (gamelogic.isMusicEnabled)
            {
                EnableMusic(entry.source);
            }
            else
            {
                DisableMusic(entry.source);
            }
        }

        audioSources.Add(entry);
    }

    public void DisableMusic()
    {
        
        // Only music entries are paused. Effect entries are left as they are.
        foreach (AudioSourceEntry entry in audioSources)
        {
            if (!entry.sfx)
            {
                DisableMusic(entry.source);
            }
        }
    }

    public void DisableSFX()
    {
        // Destroyed sources compare equal to null and are skipped, so they are never touched.
        foreach (AudioSourceEntry entry in audioSources)
        {
            if (entry.source == null)
            {
                continue;
            }
            if (entry.sfx)
            {
                DisableSFX(entry.source);
            }
        }
    }

    /// <summary>
    /// Every live entry gets its setting back: music entries get Play and effect entries are
    /// unmuted.
    /// </summary>
    public void EnableAll()
    {
        foreach (AudioSourceEntry entry in audioSources)
        {
            AudioSource aSource = entry.source;
            if (aSource == null)
            {
                continue;
            }
            if (!entry.sfx)
            {
                EnableMusic(aSource);
            }
            else
            {
                EnableSFX(aSource);
            }
        }
    }
    void EnableSFX(AudioSource source)
    {
        source.mute = false;
    }
    void DisableSFX(AudioSource source)
    {
        source.mute = true;
    }
    void EnableMusic(AudioSource source)
    {
        source.Play();
    }
    void DisableMusic(AudioSource source)
    {
        source.Pause();
    }
}
