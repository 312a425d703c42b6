/*
 * Controls a set of special sounds picked by SoundEffectType. Start builds one SpecialSounds per
 * configured entry, registers it with the loader and leaves it silent and stopped. PlaySound and
 * StopSound queue a target volume rather than setting it, and Update moves each queued sound
 * toward its target every frame, stopping the sound when a fade to zero ends. Both lists are
 * created in Start, so the play and stop calls rely on Start having run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SoundsEffects : Singleton<SoundsEffects>
{
	private SoundLoaderManager soundLoader;

	[SerializeField]
	private SoundEffectProperties soundsEffect;


	private List<SoundEffectProp> soundEffectProperties;

	private List<SoundFadeEffects> soundFadeEffects;

	/// <summary>
	/// Fetched from GameManager on first use, then cached.
	/// </summary>
	public SoundLoaderManager SoundLoader
	{
		get
		{
			if (soundLoader == null)
			{
				soundLoader = Singleton<GameManager>.Instance.SoundLoader;
			}
			return soundLoader;
		}
	}

	// Use this for initialization
	void Start ()
	{
		CreateSpecialSounds();
		soundFadeEffects = new List<SoundFadeEffects>();
	}

	void CreateSpecialSounds()
	{
		soundEffectProperties = new List<SoundEffectProp>();
		//For each special sound
		for (int i = 0; i < soundsEffect.soundEffectPops.Length; i++)
		{
			// Each entry's clip goes on this object's transform with its own min and max volume;
			// maxVolume is later the fade-in target.
			SpecialSounds specialSound = new SpecialSounds(soundsEffect.soundEffectPops[i].audioClip, this.transform, soundsEffect.soundEffectPops[i].minVolume, soundsEffect.soundEffectPops[i].maxVolume);
			SoundLoader.AddSpecialSound(specialSound);
			specialSound.SetVolume(0);
			specialSound.StopSound();
			soundEffectProperties.Add(new SoundEffectProp(soundsEffect.soundEffectPops[i].type, specialSound));
		}
	}

	public void PauseAllSounds()
	{
		for (int i = 0; i < soundEffectProperties.Count; i++)
		{
			soundEffectProperties[i].sound.PauseSound();
		}
	}

	internal void ResumeAllSounds()
	{
		for (int i = 0; i < soundEffectProperties.Count; i++)
		{
			soundEffectProperties[i].sound.ResumeSound();
		}
	}

	public void PlaySound(SoundEffectType type, float volume = 1f)
	{
		// Takes the first entry with the type, so with duplicate types only that sound is played
		// or stopped, while pause and resume reach every entry.
		var effect = soundEffectProperties.FirstOrDefault(cond => cond.effectType == type);
		// A sound already playing, including one that is fading out, is left alone.
		if (effect != null && !effect.sound.IsPlaying())
		{
			SoundFadeEffects fade = new SoundFadeEffects(effect.sound.maxVolume, effect);
			effect.sound.PlaySound();
			soundFadeEffects.Add(fade);

		}
	}

	public void StopSound(SoundEffectType type)
	{
		var effect = soundEffectProperties.FirstOrDefault(cond => cond.effectType == type);
		if (effect != null && effect.sound.IsPlaying())
		{
			// Fading to zero; Update stops the sound once the volume reaches 0. A fade-in still
			// running for this sound is dropped first.
			soundFadeEffects.RemoveAll(cond => cond.sound == effect);
			SoundFadeEffects fade = new SoundFadeEffects(0, effect);
			soundFadeEffects.Add(fade);

		}
	}

	public void StopSoundInstant(SoundEffectType type)
	{
		var effect = soundEffectProperties.FirstOrDefault(cond => cond.effectType == type);
		if (effect != null && effect.sound.IsPlaying())
		{
			// Zeroing the volume means a later PlaySound fades in from silence, since fades start
			// from the current volume.
			effect.sound.SetVolume(0);
			effect.sound.StopSound();

		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (soundFadeEffects.Count < 1)
		{
			return;
		}
		// Walks backwards so RemoveAt(i) does not shift entries not yet visited.
		for (int i = soundFadeEffects.Count - 1; i >= 0; i--)
		{
			float volume = soundFadeEffects[i].sound.sound.GetVolume();
			// Moves at 0.5 volume units per second, so a fade from 0 to a max of 1 takes about two
			// seconds.
			volume = Mathf.MoveTowards(volume, soundFadeEffects[i].volume, Time.deltaTime / 2f);
			soundFadeEffects[i].sound.sound.SetVolume(volume);
			if (soundFadeEffects[i].volume == 0 && volume == 0)
			{
				soundFadeEffects[i].sound.sound.StopSound();
			}
			// MoveTowards lands exactly on the target, so this equality ends the fade on arrival.
			if (soundFadeEffects[i].volume == volume)
			{
				soundFadeEffects.RemoveAt(i);
			}
		}
	}


	[System.Serializable]
	public class SoundEffectProp
	{
		public SoundEffectType effectType;
		public SpecialSounds sound;
		public SoundEffectProp(SoundEffectType _type, SpecialSounds _sound)
		{
			effectType = _type;
			sound = _sound;
		}
	}

	[System.Serializable]
	public class SoundFadeEffects
	{
		public float volume;
		public SoundEffectProp sound;
		public SoundFadeEffects(float _vol, SoundEffectProp _sound)
		{
			volume = _vol;
			sound = _sound;
		}
	}

	[System.Serializable]
	public struct SoundEffectClips
	{
		public SoundEffectType effectType;
		public AudioClip audioClip;
	}
}
