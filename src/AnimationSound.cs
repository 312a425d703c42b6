/*
 * Forwards a SoundNames value to GameManager's SoundLoader.AddFxSound, passing false.
 */
using UnityEngine;

public class AnimationSound : MonoBehaviour
{
    public void PlaySound(SoundNames sound)
    {
        GameManager.Instance.SoundLoader.AddFxSound(sound, false);
    }
}
