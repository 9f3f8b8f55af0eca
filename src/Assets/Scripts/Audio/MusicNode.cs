/*
 * Groups the MusicStems beneath it into one section of music tied to a single progress value.
 * SetupNode must run before ReactToProgress, because it fills the stems array. On a matching
 * progress every idle stem is started; on any other value the node is only marked inactive, and
 * its stems fade themselves out.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace Obdeto
{
    public class MusicNode : MonoBehaviour
    {
        private MusicStem[] stems;
        public float beatsPerMinute;
        public int lengthInBeats;
        public bool dontLoop;
        [HideInInspector] public bool hasPlayed;

        [Space]
        public int activationProgress;
        public bool active;

        public void SetupNode()
        {
            stems = GetComponentsInChildren<MusicStem>();
            foreach (MusicStem stem in stems)
            {
                stem.SetupStem();
            }
        }

        public void ReactToProgress(int newProgress)
        {
            if (newProgress == activationProgress)
            {
                active = true;
                foreach (MusicStem stem in stems)
                {
                    if (!stem.playing)
                    {
                        stem.PlayStem();
                    }
                }
            }
            else if (newProgress != activationProgress)
            {
                active = false;
            }
        }
    }
}
