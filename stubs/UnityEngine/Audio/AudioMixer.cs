// Stand-in for Unity: AudioMixer, a placeholder the game only holds. Not Unity's code; a plain replacement so the game runs here.
namespace UnityEngine.Audio
{
    /// <summary>
    /// Empty here, unlike Unity's AudioMixer, which has SetFloat and GetFloat.
    /// </summary>
    public class AudioMixer : Object
    {
    }
}
