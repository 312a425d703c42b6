/*
 * Uses each SoundNames value, as an integer, as an index into soundStructure and returns that
 * entry's soundNameString. A missing name is logged and still returned, and an out-of-range index
 * is caught, logged, and returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SoundsStructure {
  public string soundName;
  public string soundNameString;
  public AudioClip soundNameAudioClip;
}

public class AllSounds : MonoBehaviour {
  [HideInInspector] public List<SoundsStructure> soundStructure = null;

  public string GetSoundName(SoundNames soundName) {
    try {
      if (string.IsNullOrEmpty(soundStructure[(int)soundName].soundNameString)) {
        Debug.LogError("Please assign sound for " + soundName);
      }
      return soundStructure[(int)soundName].soundNameString;
    } catch {
      Debug.LogError("NU GASESC SUNETU IN LISTA");
      return null;
    }
  }
}
