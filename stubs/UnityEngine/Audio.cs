// Stand-in for UnityEngine.Audio: the mixer types, as empty holders (no sound is mixed).
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
    public class AudioMixerGroup : Object
    {
    }
}
