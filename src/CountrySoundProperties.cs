/*
 * An asset created from the editor menu that holds one clip and a volume range per country;
 * GetSoundCategory returns the first entry for a country and throws when none matches.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "CountrySoundProperties", menuName = "Properties/CountrySoundProperties", order = 1)]
public class CountrySoundProperties : ScriptableObject
{
    public CountrySoundEffectProps[] soundEffectPops;

    public CountrySoundEffectProps GetSoundCategory(CountryName _type)
    {
        return soundEffectPops.First(cond => cond.type == _type);
    }
}

[System.Serializable]
public class CountrySoundEffectProps
{
    public CountryName type;
    public AudioClip audioClip;
    public float minVolume = 0.2f;
    public float maxVolume = 0.5f;
}
