// Stand-in for Unity: AudioSource, AudioClip and AudioSettings (silent; playing is timed on the dsp clock). Not Unity's code; a plain replacement so the game runs here.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        AudioClip()
        {
        }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public static class AudioSettings
    {
        public static double dspTime => Time.unscaledTime;
    }

    // Plays from its start (now, or a scheduled dspTime) for the clip's length, or until stopped when looping; pitch does not change the length.
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing, paused;
        [NonSerialized] double start, pausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;

        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null)
                    return false;
                double now = AudioSettings.dspTime;
                return now >= start && (loop || now < start + clip.length);
            }
        }

        public void Play() => PlayScheduled(AudioSettings.dspTime);

        public void PlayScheduled(double time)
        {
            playing = true;
            paused = false;
            start = time;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (playing && !paused)
            {
                paused = true;
                pausedAt = AudioSettings.dspTime;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                start += AudioSettings.dspTime - pausedAt;
            }
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null)
                Play();
        }

        void OnDisable() => Stop();
    }
}
