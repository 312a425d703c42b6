using System.Linq;
using UnityEngine;

/// <summary>
/// Class used to store a specific type of sound for every entity in game
/// </summary>
[System.Serializable]
public class SoundEffectProps
{
    public SoundEffectType type;
    public AudioClip audioClip;
    public float minVolume = 0.2f;
    public float maxVolume = 0.5f;
}

/// <summary>
/// Class used to store a specific type of sound for every entity in game
/// </summary>
[CreateAssetMenuAttribute(fileName = "SoundEffectProperties", menuName = "Properties/SoundEffectProperties", order = 1)]
public class SoundEffectProperties : ScriptableObject
{
    public SoundEffectProps[] soundEffectPops;

    /// <summary>
    /// Method that returns the sound properties of a specific type
    /// </summary>
    public SoundEffectProps GetSoundCategory(SoundEffectType _type)
    {
        // First throws when the type is missing, so each SoundEffectType used in game needs an
        // entry here. With duplicates, the earliest entry wins.
        return soundEffectPops.First(cond => cond.type == _type);
    }
}
