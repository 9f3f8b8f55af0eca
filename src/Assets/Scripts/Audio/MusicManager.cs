/*
 * Singleton that owns the music state: an integer progress that selects which child MusicNode
 * plays, and an intensity that stems read each frame to decide whether to fade in. Awake collects
 * the child nodes, sets them up, then applies progress 0 and intensity 0. Later SetProgress calls
 * are pushed to every node, while SetIntensity only stores the value.
 */
using UnityEngine;
using UnityEngine.Audio;


namespace Obdeto
{
    public class MusicManager : MonoBehaviour
    {
        public static MusicManager instance;
        public int progress;
        public int intensity;

        [Space]
        [SerializeField] private AudioMixer mixer;
        public AudioMixer Mixer { get { return mixer; } }

        private MusicNode[] nodes;

        [SerializeField] private int debugScore = 200;

        [ContextMenu("Debug score screen")]
        private void DebugScoreScreen()
        {
            ScoreManager.Instance.AddScore(debugScore);
            ScoreManager.Instance.scoreScreen.gameObject.SetActive(true);
            ScoreManager.Instance.scoreScreen.DebugScoreScreen();
        }

        [Space]
        public AudioSource[] scoreStingers;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(this);
            }
            else if (instance != null)
            {
                Destroy(gameObject);
            }

            // Destroy is deferred, so Init still runs on a duplicate before it is removed.
            Init();
        }

        void Init()
        {
            nodes = GetComponentsInChildren<MusicNode>();
            foreach (MusicNode node in nodes)
            {
                node.SetupNode();
            }

            SetProgress(0);
            SetIntensity(0);
        }

        public void SetProgress(int newProgress)
        {
            progress = newProgress;

            foreach (MusicNode node in nodes)
            {
                node.ReactToProgress(newProgress);
            }
        }

        /// <summary>
        /// Only stored here; stems compare it with their mood range in their own Fade each frame.
        /// </summary>
        public void SetIntensity(int newIntensity)
        {
            intensity = newIntensity;
        }

        public void PlayScoreStinger(int index)
        {
            scoreStingers[index].Play();
        }
    }
}
