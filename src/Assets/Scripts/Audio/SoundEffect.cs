/*
 * Plays layered, randomized one-shot sounds described by a SoundEffectPreset asset. The component
 * keeps one AudioSource per preset layer and rebuilds them when a preset with a different layer
 * count is played. Each play picks a random clip, volume, pitch and delay for every layer and
 * schedules it on the DSP clock. Awake loads the default preset, and other presets can be passed
 * per call.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace Obdeto
{
    public class SoundEffect : MonoBehaviour
    {
        public SoundEffectPreset preset;

        private AudioSource[] sources;

        private void Awake()
        {
            Initialize(preset);
        }

        void Initialize(SoundEffectPreset effect)
        {
            // A matching layer count reuses the sources as they are, so spatial settings from the
            // earlier preset are kept.
            if (sources != null && sources.Length == effect.layers.Length)
            {
                return;
            }
            sources = new AudioSource[effect.layers.Length];
            AudioSource[] oldSources = GetComponents<AudioSource>();
            // Every AudioSource on the object is removed, not just the ones created here.
            foreach (AudioSource oldSource in oldSources)
            {
                Destroy(oldSource);
            }
            oldSources.Initialize();

            for (int i = 0; i < sources.Length; i++)
            {
                sources[i] = gameObject.AddComponent<AudioSource>();
                sources[i].playOnAwake = false;
                sources[i].dopplerLevel = 0;
                sources[i].spatialBlend = effect.layers[i].spatialBlend;
                sources[i].minDistance = effect.layers[i].minDistance;
                sources[i].maxDistance = effect.layers[i].maxDistance;
            }
        }

        [ContextMenu("PlaySound")]
        public void PlaySoundEffect(SoundEffectPreset effect = null, float baseDelay = 0, float pitchOffset = 0, float volumeMultiplier = 1)
        {
            if (effect == null)
            {
                effect = preset;
            }

            if (sources == null || sources.Length != effect.layers.Length)
            {
                Initialize(effect);
            }

            if (effect.waitIfPlaying && IsPlaying())
            {
                return;
            }

            for (int i = 0; i < effect.layers.Length; i++)
            {
                sources[i].priority = effect.layers[i].priority;
                // The int overload of Random.Range excludes the upper bound, so any clip can be
                // picked; each layer needs at least one clip.
                sources[i].clip = effect.layers[i].clips[Random.Range(0, effect.layers[i].clips.Length)];
                // Example: a layer range of 0.8 to 1.0 with masterVolume 0.5 and multiplier 1
                // gives a volume between 0.4 and 0.5.
                sources[i].volume = Random.Range(effect.layers[i].minVolume, effect.layers[i].maxVolume) * effect.masterVolume * volumeMultiplier;
                // pitchOffset is added, not multiplied: an offset of 0.1 on a 0.9 to 1.1 range
                // gives 1.0 to 1.2.
                sources[i].pitch = pitchOffset + Random.Range(effect.layers[i].minPitch, effect.layers[i].maxPitch);
                // The start time adds the caller's baseDelay and the layer's random delay to the
                // current DSP time.
                double timeToStart = AudioSettings.dspTime + baseDelay + Random.Range(effect.layers[i].minDelay, effect.layers[i].maxDelay);
                sources[i].PlayScheduled(timeToStart);
            }
        }

        public bool IsPlaying()
        {
            bool playing = false;

            for (int i = 0; i < sources.Length; i++)
            {
                if (sources[i].isPlaying)
                {
                    playing = true;
                    break;
                }
            }
            return playing;
        }

        public void StopSoundEffect()
        {
            foreach (AudioSource source in sources)
            {
                source.Stop();
            }
        }
    }

    [CreateAssetMenu(fileName = "New Sound effect preset", menuName = "Audio/Sound effect preset")]
    public class SoundEffectPreset : ScriptableObject
    {
        [System.Serializable]
        public class SoundLayer
        {
            public AudioClip[] clips;

            [Space]
            public float minVolume;
            public float maxVolume;

            [Space]
            public float minPitch;
            public float maxPitch;

            [Space]
            public float minDelay;
            public float maxDelay;

            [Space]
            public int priority;
            public float spatialBlend = 1;
            public float minDistance = 1;
            public float maxDistance = 100;
        }

        public float masterVolume = 1;
        public bool waitIfPlaying;

        public SoundLayer[] layers;
    }
}
