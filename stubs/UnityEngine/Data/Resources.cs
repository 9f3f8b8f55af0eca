// Stand-in for Unity: Resources.Load from the Resources folder beside the game assembly, and TextAsset. Not Unity's code; a plain replacement so the game runs here.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString() => text;
    }

    // Text files load as TextAsset, .mat as a blank Material; missing resources are null.
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                if (File.Exists(file + ext))
                    return new TextAsset(File.ReadAllText(file + ext)) { name = name };
            if (File.Exists(file + ".mat"))
                return new Material { name = name };
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}
