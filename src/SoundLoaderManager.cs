using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the interface sounds on sources of its own object: one source for the one-shot effects
/// and one for the single background loop. The master volume (0..1) applies to both and to every
/// special sound registered here. A missing clip or AllSounds never throws: the clip is then a blank
/// one named after the SoundNames value.
/// </summary>
public class SoundLoaderManager : MonoBehaviour
{
    private const float loopFadeTime = 1f;

    private float volume = 1;
    private AudioSource fxSource;
    private AudioSource loopSource;
    private Coroutine loopFade;
    private readonly List<SpecialSounds> specialSounds = new List<SpecialSounds>();
    private readonly Dictionary<SoundNames, AudioClip> clips = new Dictionary<SoundNames, AudioClip>();

    public void InitializeSoundManager(float _volume)
    {
        CreateSources();
        SetSoundVolume(_volume);
    }

    /// <summary>
    /// Registered special sounds keep their level relative to the master volume; one that sits at 0
    /// stays there until its owner sets it again.
    /// </summary>
    public void SetSoundVolume(float _volume)
    {
        float previous = volume;
        volume = Mathf.Clamp01(_volume);
        CreateSources();
        fxSource.volume = volume;
        if (loopFade == null)
        {
            loopSource.volume = volume;
        }

        specialSounds.RemoveAll(sound => !sound.isInitialized);
        foreach (SpecialSounds sound in specialSounds)
        {
            if (previous > 0)
            {
                sound.audioSource.volume = sound.audioSource.volume / previous * volume;
            }
        }
    }

    public float GetFxVolume()
    {
        return volume;
    }

    /// <summary>
    /// Every caller passes false for the second argument; true stops the effects still playing first.
    /// </summary>
    public void AddFxSound(SoundNames soundName, bool stopPrevious = false)
    {
        AddFxSound(GetClip(soundName), stopPrevious);
    }

    public void AddFxSound(AudioClip clip, bool stopPrevious)
    {
        if (clip == null)
        {
            return;
        }
        CreateSources();
        if (stopPrevious)
        {
            fxSource.Stop();
        }
        fxSource.volume = volume;
        fxSource.PlayOneShot(clip);
    }

    /// <summary>
    /// The one background loop. The same clip already playing is left running (the harbour sound is
    /// asked for again on each return to the harbour); with fadeIn it rises from silence.
    /// </summary>
    public void AddLoopSound(SoundNames soundName, bool loop, bool fadeIn)
    {
        CreateSources();
        AudioClip clip = GetClip(soundName);
        StopLoopFade();
        if (loopSource.isPlaying && loopSource.clip == clip)
        {
            loopSource.volume = volume;
            return;
        }

        loopSource.clip = clip;
        loopSource.loop = loop;
        loopSource.Play();
        if (fadeIn)
        {
            loopFade = StartCoroutine(FadeLoop(true));
        }
        else
        {
            loopSource.volume = volume;
        }
    }

    public void FadeOutLoop()
    {
        CreateSources();
        StopLoopFade();
        if (loopSource.isPlaying)
        {
            loopFade = StartCoroutine(FadeLoop(false));
        }
    }

    public void StopFxSounds()
    {
        CreateSources();
        fxSource.Stop();
    }

    /// <summary>
    /// Gives the sound's source its clip and loop flag (the SpecialSounds constructor sets neither)
    /// and keeps it for later volume changes; the caller then sets its volume and plays or stops it.
    /// </summary>
    public void AddSpecialSound(SpecialSounds sound, bool loop = true)
    {
        if (sound == null || !sound.isInitialized)
        {
            return;
        }
        sound.audioSource.clip = sound.audioClip;
        sound.audioSource.loop = loop;
        sound.audioSource.playOnAwake = false;
        sound.audioSource.volume = sound.maxVolume * volume;
        if (!specialSounds.Contains(sound))
        {
            specialSounds.Add(sound);
        }
    }

    private void CreateSources()
    {
        if (fxSource == null)
        {
            fxSource = gameObject.AddComponent<AudioSource>();
            fxSource.playOnAwake = false;
            fxSource.volume = volume;
        }
        if (loopSource == null)
        {
            loopSource = gameObject.AddComponent<AudioSource>();
            loopSource.playOnAwake = false;
            loopSource.volume = volume;
        }
    }

    /// <summary>
    /// The clip set in AllSounds for this name, else the clip at the path AllSounds names, else a
    /// blank clip named after the SoundNames value.
    /// </summary>
    private AudioClip GetClip(SoundNames soundName)
    {
        AudioClip clip;
        if (clips.TryGetValue(soundName, out clip) && clip != null)
        {
            return clip;
        }

        string path = null;
        AllSounds allSounds = Singleton<GameManager>.Instance != null ? Singleton<GameManager>.Instance.AllGameSounds : null;
        if (allSounds != null && allSounds.soundStructure != null && (int)soundName < allSounds.soundStructure.Count)
        {
            SoundsStructure structure = allSounds.soundStructure[(int)soundName];
            if (structure != null && structure.soundNameAudioClip != null)
            {
                clip = structure.soundNameAudioClip;
            }
            else
            {
                path = allSounds.GetSoundName(soundName);
            }
        }
        if (clip == null && !string.IsNullOrEmpty(path))
        {
            clip = Resources.Load<AudioClip>(path);
        }
        if (clip == null)
        {
            clip = Resources.Load<AudioClip>(soundName.ToString());
        }
        if (clip != null)
        {
            clips[soundName] = clip;
        }
        return clip;
    }

    private void StopLoopFade()
    {
        if (loopFade != null)
        {
            StopCoroutine(loopFade);
            loopFade = null;
        }
    }

    /// <summary>
    /// Real time, so a paused game (time scale 0) still fades. A fade in ends at the master volume
    /// of the moment; a fade out stops the loop.
    /// </summary>
    private IEnumerator FadeLoop(bool fadeIn)
    {
        float elapsed = 0;
        float start = fadeIn ? 0 : loopSource.volume;
        loopSource.volume = start;
        while (elapsed < loopFadeTime)
        {
            yield return null;
            elapsed += Time.unscaledDeltaTime;
            loopSource.volume = Mathf.Lerp(start, fadeIn ? volume : 0, elapsed / loopFadeTime);
        }
        if (!fadeIn)
        {
            loopSource.Stop();
            loopSource.volume = volume;
        }
        loopFade = null;
    }
}
