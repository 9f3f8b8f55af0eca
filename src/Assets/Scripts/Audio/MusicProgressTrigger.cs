/*
 * When enabled with triggerWhenEnabled set, waits delay seconds of scaled game time and then sets
 * MusicManager's progress to newProgress, which switches the music node that plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace Obdeto
{
    public class MusicProgressTrigger : MonoBehaviour
    {
        public int newProgress;
        public float delay;
        public bool triggerWhenEnabled;

        private void OnEnable()
        {
            if (triggerWhenEnabled)
            {
                StartCoroutine(Trigger());
            }
        }

        IEnumerator Trigger()
        {
            yield return new WaitForSeconds(delay);

            MusicManager.instance.SetProgress(newProgress);
        }
    }
}
