/*
 * Drives the volume or pitch of several AudioSources from one shared control value. Each frame,
 * every crossfader's curve is evaluated at faderControllerValue and the result is written to its
 * source. Moving that single value therefore blends all the sources together.
 */
using UnityEngine;

namespace Obdeto
{
    public class CrossfadeSound : MonoBehaviour
    {
        public float faderControllerValue;
        public enum FaderType { volume, pitch}

        [System.Serializable]
        public class Crossfader
        {
            public FaderType faderType; //what the crossfader is meant to control
            public AnimationCurve curve; //how the value changes based on faderControllerValue
            public AudioSource source;
        }

        public Crossfader[] crossfaders; //all the crossfaders driven by this script

        void Update()
        {
            if (crossfaders.Length == 0)
            {
                return;
            }
            
            for (int i = 0; i < crossfaders.Length; i++)
            {
                switch (crossfaders[i].faderType)
                {
                    case FaderType.volume:
                        // Example: with a straight curve from 1 at 0 down to 0 at 1, a fader value
                        // of 0.25 sets the volume to 0.75.
                        crossfaders[i].source.volume = crossfaders[i].curve.Evaluate(faderControllerValue);
                        break;

                    case FaderType.pitch:
                        crossfaders[i].source.pitch = crossfaders[i].curve.Evaluate(faderControllerValue);
                        break;
                }
            }
        }
    }
}
