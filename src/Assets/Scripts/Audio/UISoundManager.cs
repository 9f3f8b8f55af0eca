/*
 * Singleton that plays menu, feedback and object-handling sounds on a few shared AudioSources and
 * persists across scenes. All menu sounds use commonUISource, so each new one cuts off the current
 * one; slider and scrollbar sounds only start once that source is idle. Feedback clips share
 * playerFeedbackSource. Dragging uses a handling source for grab and release, plus a loop source
 * whose pitch Update maps from dragSpeed between PlayStartDragSound and PlayStopDragSound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Obdeto
{
    public class UISoundManager : MonoBehaviour
    {
        public static UISoundManager instance;

        [Header("Common UI sounds")]
        [SerializeField] private AudioSource commonUISource;
        [Space]
        [SerializeField] private AudioClip buttonHover;
        [SerializeField] private float buttonHoverVolume;

        [Space]
        [SerializeField] private AudioClip buttonClick;
        [SerializeField] private float buttonClickVolume;

        [Space]
        [SerializeField] private AudioClip sliderMove;
        [SerializeField] private float sliderVolume;
        [SerializeField] private AnimationCurve sliderPitchCurve;
        [SerializeField] private AnimationCurve sliderVolumeCurve;

        [Space]
        [SerializeField] private AudioClip menuOpen;
        [SerializeField] private float menuOpenVolume;

        [Space]
        [SerializeField] private AudioClip menuClose;
        [SerializeField] private float menuCloseVolume;

        [Space]
        [SerializeField] private AudioClip confirm;
        [SerializeField] private float confirmVolume;

        [Space]
        [SerializeField] private AudioClip cancel;
        [SerializeField] private float cancelVolume;

        [Space]
        [SerializeField] private bool randomizeButtonsPitch;

        [Space]
        [Header("UI sounds for player feedback")]
        [SerializeField] private AudioSource playerFeedbackSource;
        [SerializeField] private AudioClip feedbackHint;
        [SerializeField] private AudioClip feedbackQuestion;
        [SerializeField] private AudioClip feedbackCorrect;
        [SerializeField] private AudioClip feedbackWrong;

        [Space]
        [SerializeField] private AudioSource progressBarFillSource;

        [Space]
        [SerializeField] private AudioClip scoreScreenAppear;

        [Space]
        [Header("Sounds for player actions")]
        [SerializeField] private AudioSource playerObjectHandlingSource;
        [SerializeField] private AudioSource playerObjectDragLoopSource;
        public SoundEffect shovelCursorSound;
        [SerializeField] private AudioClip playerObjectGrab;
        [SerializeField] private AudioClip playerObjectRelease;
        /// <summary>
        /// Set between PlayStartDragSound and PlayStopDragSound; Update changes the loop pitch only
        /// while it is true.
        /// </summary>
        [HideInInspector] public bool dragSoundPlaying;
        /// <summary>
        /// Nothing here sets it except the reset to 0 on stop; its value is mapped to loop pitch
        /// through dragSpeedToPitchCurve.
        /// </summary>
        [HideInInspector] public float dragSpeed;
        [SerializeField] private AnimationCurve dragSpeedToPitchCurve;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(this);
            }
            else if (instance != null)
            {
                // A later copy destroys its whole GameObject, which keeps the first instance.
                Destroy(gameObject);
            }
        }

        //Menu
        public void PlayButtonHoverSound()
        {
            // Pitch is reset first because slider sounds and randomization leave other pitches on
            // the shared source.
            commonUISource.pitch = 1;
            if (randomizeButtonsPitch)
            {
                commonUISource.pitch = Random.Range(0.8f, 1.2f);
            }

            commonUISource.volume = buttonHoverVolume;
            commonUISource.clip = buttonHover;
            commonUISource.Play();
        }

        public void PlayButtonClickSound()
        {
            commonUISource.pitch = 1;
            if (randomizeButtonsPitch)
            {
                commonUISource.pitch = Random.Range(0.8f, 1.2f);
            }

            commonUISource.volume = buttonClickVolume;
            commonUISource.clip = buttonClick;
            commonUISource.Play();
        }

        public void PlaySliderMoveSound(Slider slider)
        {
            // While any common UI sound plays, slider moves stay silent, which also stops rapid
            // value changes from restarting the clip.
            if (!commonUISource.isPlaying)
            {
                // Despite its name, this is the slider's range, not its maximum.
                float maxValueInSlider = slider.maxValue - slider.minValue;

                float sliderStep = 1 / maxValueInSlider;
                // This is the offset from minValue; it only becomes a 0 to 1 value once multiplied
                // by sliderStep. Example: a range of 20 to 120 at value 70 gives a step of 0.01
                // and an offset of 50, so both curves are evaluated at 0.5.
                float sliderValueInZeroToOneRange = slider.value - slider.minValue;

                commonUISource.pitch = sliderPitchCurve.Evaluate(sliderStep * sliderValueInZeroToOneRange);
                commonUISource.volume = sliderVolumeCurve.Evaluate(sliderStep * sliderValueInZeroToOneRange) * sliderVolume;
                commonUISource.clip = sliderMove;
                commonUISource.Play();
            }
        }

        public void PlayScrollbarMoveSound(Scrollbar scrollbar)
        {
            if (!commonUISource.isPlaying)
            {
                // Scrollbar values already lie between 0 and 1, so they feed the curves directly.
                commonUISource.pitch = sliderPitchCurve.Evaluate(scrollbar.value);
                commonUISource.volume = sliderVolumeCurve.Evaluate(scrollbar.value) * sliderVolume;
                commonUISource.clip = sliderMove;
                commonUISource.Play();
            }
        }

        public void PlayMenuOpenSound()
        {
            commonUISource.pitch = 1;
            commonUISource.volume = menuOpenVolume;
            commonUISource.clip = menuOpen;
            commonUISource.Play();
        }

        public void PlayMenuCloseSound()
        {
            commonUISource.pitch = 1;
            commonUISource.volume = menuCloseVolume;
            commonUISource.clip = menuClose;
            commonUISource.Play();
        }

        public void PlaySelectSound()
        {
            commonUISource.pitch = 1;
            commonUISource.volume = confirmVolume;
            commonUISource.clip = confirm;
            commonUISource.Play();
        }

        public void PlayCancelSound()
        {
            commonUISource.pitch = 1;
            commonUISource.volume = cancelVolume;
            commonUISource.clip = cancel;
            commonUISource.Play();
        }

        //Player UI feedback

        public void PlayFeedbackQuestion()
        {
            playerFeedbackSource.clip = feedbackQuestion;
            playerFeedbackSource.Play();
        }

        public void PlayFeedbackAnswer(bool correctAnswer, float delay = 0)
        {
            if (correctAnswer)
            {
                playerFeedbackSource.clip = feedbackCorrect;
            }
            else
            {
                playerFeedbackSource.clip = feedbackWrong;
            }

            // Scheduling on the DSP clock lets callers start the answer sound delay seconds later.
            double timeToStart = AudioSettings.dspTime + delay;
            playerFeedbackSource.PlayScheduled(timeToStart);
        }

        public void PlayFeedbackHint()
        {
            playerFeedbackSource.clip = feedbackHint;
            playerFeedbackSource.Play();
        }

        public void PlayFeedbackProgressBar()
        {
            // Plays whatever clip is assigned to progressBarFillSource.
            progressBarFillSource.Play();
        }

        public void PlayScoreScreenAppear()
        {
            // Shares the feedback source, so this replaces any feedback clip still playing.
            playerFeedbackSource.clip = scoreScreenAppear;
            playerFeedbackSource.Play();
        }

        public void PlayStartDragSound()
        {
            dragSoundPlaying = true;
            playerObjectHandlingSource.clip = playerObjectGrab;
            playerObjectHandlingSource.Play();
            // The grab clip and the drag loop run on separate sources, so the one-shot does not
            // cut off the loop.
            playerObjectDragLoopSource.Play();
        }

        public void PlayStopDragSound()
        {
            playerObjectHandlingSource.clip = playerObjectRelease;
            playerObjectHandlingSource.Play();
            // Resetting dragSpeed and the flag stops Update from changing the loop pitch until the
            // next drag starts.
            playerObjectDragLoopSource.Stop();
            dragSpeed = 0;
            dragSoundPlaying = false;
        }

        private void Update()
        {
            if (dragSoundPlaying)
            {
                // Only the curve's shape decides how the loop pitch tracks drag speed; it is
                // re-evaluated every frame.
                playerObjectDragLoopSource.pitch = dragSpeedToPitchCurve.Evaluate(dragSpeed);
            }
        }
    }
}
