// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource (playing is logged).
using System;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        /// <summary>
        /// Stays true until Stop is called, unlike Unity, where it turns false once a non-looping
        /// clip finishes playing.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Host.Write(FormattableString.Invariant($"Audio play {(clip ? clip.name : "null")} loop={loop} volume={volume}"));
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (!clip) Debug.LogError("PlayOneShot was called with a null AudioClip.");
            else Host.Write("Audio one shot " + clip.name);
        }
    }
}
