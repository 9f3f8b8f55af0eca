/*
 * Relays UI sound requests from any object to the UISoundManager singleton, which must already
 * have awakened; each method forwards one call unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Obdeto
{
    public class UISound : MonoBehaviour
    {
        public void PlayButtonHoverSound()
        {
            UISoundManager.instance.PlayButtonHoverSound();
        }

        public void PlayButtonClickSound()
        {
            UISoundManager.instance.PlayButtonClickSound();
        }

        /// <summary>
        /// The slider is passed through so the manager can set pitch and volume from its position.
        /// </summary>
        public void PlaySliderMoveSound(Slider slider)
        {
            UISoundManager.instance.PlaySliderMoveSound(slider);
        }

        public void PlayScrollbarMoveSound(Scrollbar scrollbar)
        {
            UISoundManager.instance.PlayScrollbarMoveSound(scrollbar);
        }

        public void PlayOpenMenuSound()
        {
            UISoundManager.instance.PlayMenuOpenSound();
        }

        public void PlayCloseMenuSound()
        {
            UISoundManager.instance.PlayMenuCloseSound();
        }

        /// <summary>
        /// Confirm forwards to PlaySelectSound, the manager's name for the same sound.
        /// </summary>
        public void PlayConfirmSound()
        {
            UISoundManager.instance.PlaySelectSound();
        }

        public void PlayCancelSound()
        {
            UISoundManager.instance.PlayCancelSound();
        }
    }
}
