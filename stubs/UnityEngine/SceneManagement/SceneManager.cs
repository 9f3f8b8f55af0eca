// Stand-in for Unity: SceneManager over a build list of scenes the host registers. Not Unity's code; a plain replacement so the game runs here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static int pending = -1;

        // The host's part: a scene is built in code, its objects made and their fields set as a scene file would.
        public static void AddToBuild(string name, Action build) => buildList.Add((name, build));

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName) => pending = buildList.FindIndex(s => s.name == sceneName);

        internal static void ProcessPendingLoad()
        {
            if (pending < 0)
                return;
            int index = pending;
            pending = -1;
            Load(index);
        }

        // Loads at once: drops every object but DontDestroyOnLoad ones, builds the scene, then wakes what it made.
        public static void Load(int index)
        {
            foreach (GameObject go in Engine.AllObjects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList())
                Engine.DestroyNow(go);
            active = new Scene { name = buildList[index].name, buildIndex = index };
            var before = new HashSet<GameObject>(Engine.AllObjects);
            Engine.suspendMessages++;
            try
            {
                buildList[index].build();
            }
            finally
            {
                Engine.suspendMessages--;
            }
            List<GameObject> made = Engine.AllObjects.Where(o => !before.Contains(o)).ToList();
            foreach (Component c in made.SelectMany(o => o.components))
                FillSerializedDefaults(c);
            foreach (GameObject go in made.Where(o => o.transform.parent == null))
                Engine.Activate(go);
        }

        // As a scene file does: serialized strings, arrays, lists, curves and plain classes the build left unset are empty, never null.
        static void FillSerializedDefaults(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type type = f.FieldType;
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null || typeof(Object).IsAssignableFrom(type))
                        continue;
                    if (type == typeof(string))
                        f.SetValue(c, "");
                    else if (type.IsArray)
                        f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type == typeof(AnimationCurve))
                        f.SetValue(c, new AnimationCurve());
                    else if (type.IsClass && !type.IsAbstract && (type.IsGenericType || type.IsDefined(typeof(SerializableAttribute))))
                        f.SetValue(c, Activator.CreateInstance(type));
                }
        }

        internal static void Reset()
        {
            buildList.Clear();
            active = new Scene { name = "", buildIndex = -1 };
            pending = -1;
        }
    }
}
