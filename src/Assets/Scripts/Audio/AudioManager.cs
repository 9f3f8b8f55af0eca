/*
 * Exposes the last-awakened AudioManager statically and keeps it alive across scene loads.
 */
using UnityEngine;

namespace Obdeto
{
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager instance;

        private void Awake()
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }
}
