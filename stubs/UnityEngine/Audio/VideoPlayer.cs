// Stand-in for Unity: VideoPlayer and VideoClip (no picture; a clip plays for its length in game time). Not Unity's code; a plain replacement so the game runs here.
using System;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        // For the host: a blank clip of the given length in seconds.
        public VideoClip(string name, double length)
        {
            this.name = name;
            this.length = length;
        }

        public double length { get; }
    }

    // Raises loopPointReached once when the clip has played through, and stops.
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        [NonSerialized] bool playing;
        [NonSerialized] double time;

        public event EventHandler loopPointReached;

        public VideoClip clip { get; set; }
        public bool isPlaying => playing;

        public void Play()
        {
            if (clip != null)
                playing = true;
        }

        void Update()
        {
            if (!playing || clip == null)
                return;
            time += Time.deltaTime;
            if (time >= clip.length)
            {
                playing = false;
                time = 0;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
