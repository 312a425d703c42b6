// Stand-in for UnityEngine's audio (AudioSource, AudioClip, AudioListener): plain holders of the values
// set on them; nothing is heard. A source is playing from Play (or play-on-awake) until Stop or Pause;
// UnPause resumes a paused one.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public bool playOnAwake = true;
        private float volumeValue = 1f, pitchValue = 1f;
        [NonSerialized] private bool playing, paused;

        /// <summary>0..1, clamped like Unity.</summary>
        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
        /// <summary>-3..3, clamped like Unity.</summary>
        public float pitch { get { return pitchValue; } set { pitchValue = Mathf.Clamp(value, -3f, 3f); } }
        public bool isPlaying { get { return playing; } }

        private void OnEnable() { if (playOnAwake && clip != null) playing = true; }
        private void OnDisable() { playing = false; }

        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = playing; playing = false; }
        public void UnPause() { if (paused) playing = true; paused = false; }
        /// <summary>Fire and forget: does not change what the source itself is playing.</summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        /// <summary>Master volume, 0..1.</summary>
        public static float volume = 1f;
        public static bool pause;
    }
}
