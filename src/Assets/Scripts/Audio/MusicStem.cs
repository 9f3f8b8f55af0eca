/*
 * Plays one looping layer of a MusicNode and fades it by game state. SetupStem, called by the
 * node, gives every AudioSource on the object the clip and derives the loop length. After
 * PlayStem, each Update queues the next loop one second ahead on the DSP clock, alternating
 * between two sources so one can start while the other still plays. Fade moves the volume toward
 * zero or the ceiling according to MusicManager's progress and intensity.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Obdeto
{
    public class MusicStem : MonoBehaviour
    {
        protected MusicNode myNode;
        protected AudioSource[] sources;
        public AudioClip clip;

        public int activationMoodMin;
        public int activationMoodMax;

        public bool playing;

        public float baseVolume;
        public float fadeInTime;
        public float fadeOutTime;
        private float fadeTimer;

        protected int fadeDirection; // 1 = fade in, -1 fade out
        private double loopLength; // time of one loop in seconds, calculated from beatsPerMinute & lengthInBeats that are read from the node
        private double nextEventTime; // the time of the next scheduled looping event
        /// <summary>
        /// Index of the source that takes the next scheduled loop; it alternates between 0 and 1,
        /// so the object needs at least two AudioSources.
        /// </summary>
        private int toggle;

        protected float musicVolume;

        private MusicManager musicManager;

        private void Awake()
        {
            musicManager = FindObjectOfType<MusicManager>();
        }

        void TogglePause(bool toggle)
        {
            foreach (AudioSource source in sources)
            {
                if (toggle)
                {
                    source.Pause();
                }
                else
                {
                    source.UnPause();
                }
            }
        }

        void AdjustVolumeScale()
        {
            musicVolume = 1;
        }

        private void AdjustVolumeScaleTemp()
        {

        }

        public void SetupStem()
        {
            AdjustVolumeScale();

            sources = GetComponents<AudioSource>();

            myNode = GetComponentInParent<MusicNode>();

            // Example: 120 beats per minute and 16 beats give 0.5 s per beat times 16, an 8 second
            // loop.
            loopLength = (60.0 / myNode.beatsPerMinute) * myNode.lengthInBeats;
            foreach (AudioSource source in sources)
            {
                source.clip = clip;
                source.volume = baseVolume;
            }
        }

        public void PlayStem()
        {
            if (playing)
            {
                return;
            }
            toggle = 0;
            // A first event one second ahead makes the Update check pass almost at once, so the
            // first loop is queued with about a second of lead.
            nextEventTime = AudioSettings.dspTime + 1.0f;
            playing = true;
        }

        public void Update()
        {
            // hasPlayed lives on the node and is shared by all its stems, so once it is set every
            // stem of a dontLoop node stops scheduling.
            if (myNode != null && myNode.dontLoop && myNode.hasPlayed)
            {
                playing = false;
                return;
            }

            if (playing)
            {
                if (AudioSettings.dspTime > nextEventTime - 1.0f)
                {
                    sources[toggle].PlayScheduled(nextEventTime);
                    nextEventTime += loopLength;

                    toggle = 1 - toggle;

                    if (myNode.dontLoop)
                    {
                        myNode.hasPlayed = true;
                    }
                }
                Fade();
            }
        }

        public void FadeInStem()
        {
            fadeDirection = 1;
        }

        public void FadeOutStem()
        {
            fadeDirection = -1;
        }

        protected virtual void Fade()
        {
            if (musicManager.progress == myNode.activationProgress)
            {
                if (musicManager.intensity >= activationMoodMin && musicManager.intensity <= activationMoodMax)
                {
                    fadeDirection = 1;
                    fadeTimer = fadeInTime;
                }
                else
                {
                    fadeDirection = -1;
                    fadeTimer = fadeOutTime;
                }
            }
            else if (musicManager.progress != myNode.activationProgress)
            {
                // fadeTimer is not updated here, so the fade-out uses whichever duration was
                // chosen last.
                fadeDirection = -1;
            }

            if (fadeDirection != 0)
            {
                for (int i = 0; i < sources.Length; i++)
                {
                    if (Time.timeScale != 0)
                    {
                        // Volume moves by deltaTime / fadeTimer per frame, a full 0 to 1 range in
                        // fadeTimer seconds. With fadeInTime 2 and baseVolume 0.5, it reaches 0.5
                        // after 1 second and is clamped there.
                        sources[i].volume += (Time.deltaTime / fadeTimer) * fadeDirection;
                        sources[i].volume = Mathf.Clamp(sources[i].volume, 0f, baseVolume * musicVolume);
                    }
                    else
                    {
                        // With timeScale 0, deltaTime is 0, so unscaled time keeps fades moving
                        // while the game is paused.
                        sources[i].volume += (Time.unscaledDeltaTime / fadeTimer) * fadeDirection;
                        sources[i].volume = Mathf.Clamp(sources[i].volume, 0f, baseVolume * musicVolume);
                    }
                }
            }
        }
    }
}
