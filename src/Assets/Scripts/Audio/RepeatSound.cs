/*
 * Replays a SoundEffect at randomized intervals after an initial wait, until ToggleRepeat is
 * called with false.
 */
using UnityEngine;

namespace Obdeto
{
    public class RepeatSound : MonoBehaviour
    {
        [SerializeField] private float initialInterval = 10;
        [SerializeField] private float repeatInterval = 10;
        [SerializeField] private float maxIntervalRandomization = 4;

        private float interval;

        SoundEffectPreset preset;
        SoundEffect sound;

        public void ToggleRepeat(bool toggle, SoundEffect s = null, SoundEffectPreset p = null)
        {
            if (toggle)
            {
                sound = s;
                preset = p;
                // The interval spreads by half of maxIntervalRandomization each way: a repeat
                // interval of 10 with 4 gives 8 to 12 seconds.
                interval = repeatInterval + Random.Range(-maxIntervalRandomization / 2, maxIntervalRandomization / 2);
                InvokeRepeating("Repeat", initialInterval, interval);
            }
            else
            {
                CancelInvoke("Repeat");
            }
        }

        private void Repeat()
        {
            if (sound == null)
            {
                return;
            }
            sound.PlaySoundEffect(preset);
            interval = repeatInterval + Random.Range(-maxIntervalRandomization / 2, maxIntervalRandomization / 2);
            // Cancelling and re-invoking with a fresh interval makes every gap random, instead of
            // repeating the first interval.
            CancelInvoke("Repeat");
            InvokeRepeating("Repeat", interval, interval);
        }
    }
}
