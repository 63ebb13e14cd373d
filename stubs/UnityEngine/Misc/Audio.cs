// Stands in for UnityEngine.AudioSource: keeps clip, volume, loop, mute and playing state; nothing is heard.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        float m_Volume = 1f;

        public float volume
        {
            get => m_Volume;
            set => m_Volume = Math.Clamp(value, 0f, 1f);
        }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void Pause() => isPlaying = false;

        public void UnPause() => isPlaying = true;

        public void PlayOneShot(AudioClip clip) { }
    }
}
