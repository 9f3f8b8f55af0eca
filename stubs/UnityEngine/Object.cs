// Stand-in for Unity: Object, with instantiation, destruction and finding. Not Unity's code; a plain replacement so the game runs here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID() => id;

        public override string ToString() => name;

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => id;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                Engine.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static Object FindObjectOfType(Type type) => Find(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Find(typeof(T)).Cast<T>().ToArray();

        static IEnumerable<Object> Find(Type type)
        {
            foreach (GameObject go in Engine.AllObjects.ToList())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c))
                        yield return c;
            }
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, null, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Instantiate(original, (position, rotation), null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Instantiate(original, (position, rotation), parent);

        static T Instantiate<T>(T original, (Vector3, Quaternion)? pose, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject clone = Clone(source, parent, pose);
            if (original is GameObject)
                return clone as T;
            int index = source.components.IndexOf(original as Component);
            return clone.components[index] as T;
        }

        // Copies a hierarchy: every component's serialized fields, with references inside the copied hierarchy pointed at the copy.
        static GameObject Clone(GameObject source, Transform parent, (Vector3, Quaternion)? pose)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CopyObject(source, map);
            clone.name += "(Clone)";
            Engine.suspendMessages++;
            try
            {
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component c && c is not Transform)
                        CopyFields(c, (Component)pair.Value, map);
                clone.transform.SetParent(parent, false);
                if (pose.HasValue)
                {
                    clone.transform.position = pose.Value.Item1;
                    clone.transform.rotation = pose.Value.Item2;
                }
            }
            finally
            {
                Engine.suspendMessages--;
            }
            Engine.Activate(clone);
            return clone;
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform, true);
            go.layer = source.layer;
            go.tag = source.tag;
            go.activeSelfField = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            Transform t = go.transform, s = source.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            if (s is RectTransform rs)
            {
                ((RectTransform)t).anchoredPosition = rs.anchoredPosition;
                ((RectTransform)t).sizeDelta = rs.sizeDelta;
            }
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in s.children)
                CopyObject(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = type.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField));
                    // A readonly field that is public or marked SerializeField is copied here too,
                    // while Unity's serializer leaves readonly fields out and the clone keeps its
                    // own initial value.
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    var arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < arrayCopy.Length; i++)
                        arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        listCopy.Add(Remap(item, map));
                    return listCopy;
                case object plain when plain.GetType().IsClass && plain.GetType().IsDefined(typeof(SerializableAttribute)) && plain is not string && plain is not Delegate:
                    object plainCopy = Activator.CreateInstance(plain.GetType(), true);
                    foreach (FieldInfo f in plain.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        f.SetValue(plainCopy, Remap(f.GetValue(plain), map));
                    return plainCopy;
                // A struct or a type that is not handled above is returned as it is. A Dictionary
                // field therefore ends up holding the same instance as the original, while Unity
                // does not serialize dictionaries and leaves the clone's own initial value. A
                // reference held inside a serializable struct also keeps pointing into the
                // original hierarchy, where Unity would point it at the copy.
                default:
                    return value;
            }
        }
    }
}
