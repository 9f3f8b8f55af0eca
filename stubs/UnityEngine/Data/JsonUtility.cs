// Stand-in for Unity: JsonUtility on System.Text.Json (public fields included). Not Unity's code; a plain replacement so the game runs here.
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Private [SerializeField] fields stay unset here, whereas Unity's FromJson fills them.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
