/*
 * Asset holding boat effect clips plus a list of SoundCategory entries. Each entry maps a
 * SoundType to a clip with volume and pitch ranges.
 */
using System;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "BoatSound", menuName = "Properties/BoatSound", order = 1)]
public class BoatSoundsProperties : ScriptableObject
{
    public SoundCategory[] soundCategory;
    public AudioClip hornSound;
    public AudioClip anchorChainSound;
    public AudioClip anchorSplashSound;
    public AudioClip crashShallowWatterSound;
    public AudioClip damageHitSound;
    public AudioClip damageHitAlarm;

    public SoundCategory GetSoundCategory(SoundType _type)
    {
        // First returns the earliest match, so later duplicates are ignored. If no entry matches,
        // First throws InvalidOperationException.
        return soundCategory.First(cond => cond.type == _type);
    }
}

[Serializable]
public class SoundCategory
{
    public SoundType type;
    public AudioClip audioClip;
    /// <summary>
    /// Unless set in the asset, pitch is fixed at 0.8 and volume spans 0.6 to 1.
    /// </summary>
    public float minPitch = 0.8f;
    public float maxPitch = 0.8f;
    public float minVolume = 0.6f;
    public float maxVolume = 1f;
}
