/*
 * Stores a clip and volume range for each GenericSound type in a ScriptableObject asset and looks
 * one entry up by type.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class SoundProps
{
    public GenericSound type;
    public AudioClip audioClip;
    public float minVolume = 0.2f;
    public float maxVolume = 0.5f;
}

[CreateAssetMenu(fileName = "GenericBoatSound", menuName = "Properties/GenericBoatSound", order = 1)]
public class GenericSoundProperties : ScriptableObject
{
    public SoundProps[] soundPops;

    public SoundProps GetSoundCategory(GenericSound _type)
    {
        // First throws if no entry has this type; if several match, the earliest one wins.
        return soundPops.First(cond => cond.type == _type);
    }
}
