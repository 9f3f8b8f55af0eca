/*
 * Plays a SoundEffect chosen by index when an animation calls it, except that the first call only
 * clears firstPlay and plays nothing.
 */
using UnityEngine;

namespace Obdeto {
    public class AnimationSoundEvent : MonoBehaviour
    {
        private bool firstPlay = true;
        [SerializeField] private SoundEffect[] soundEffects;
        public void PlaySoundFromAnimation(int effect)
        {
            if (!firstPlay)
            {
                soundEffects[effect].PlaySoundEffect();
            }
            else if (firstPlay)
            {
                firstPlay = false;
            }
        }
    }
}
