// The scene files' part: objects made in code with the game's own classes, their serialized fields set as a scene file would set them.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Builder
{
    /// <summary>
    /// Parents with worldPositionStays false and then sets localPosition, so position is relative
    /// to the parent; with no parent it is a world position.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Takes name and value pairs in turn: (go, "size", size) sets size once, at i = 0. A T already
    /// on the object is reused rather than doubled, so a second call only sets more fields on it.
    /// An odd count of arguments makes fields[i + 1] run past the end.
    /// </summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.GetComponent<T>() ?? go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    // Sets a field (private ones too, in base classes as well) or a property.
    public static void Set(object target, string name, object value)
    {
        // Walks from the runtime type up through each base type. DeclaredOnly with NonPublic is
        // what finds a base class's private fields, which a lookup on the derived type alone would
        // not return. At each level a field wins over a property, the most derived match wins, and
        // a property with no setter is passed over.
        for (System.Type type = target.GetType(); type != null; type = type.BaseType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            if (type.GetField(name, flags) is FieldInfo field)
            {
                field.SetValue(target, value);
                return;
            }
            if (type.GetProperty(name, flags) is PropertyInfo property && property.CanWrite)
            {
                property.SetValue(target, value);
                return;
            }
        }
        // Reached only when no level has a writable member of that name.
        throw new System.MissingMemberException(target.GetType().Name, name);
    }

    // A solid object: a box collider on a layer, a mesh and a renderer.
    public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, int layer = 0)
    {
        // Each box gets its own empty Mesh and its own Material named after the object.
        GameObject go = Obj(name, parent, position);
        go.layer = layer;
        Add<BoxCollider>(go, "size", size);
        Add<MeshFilter>(go, "mesh", new Mesh());
        Add<MeshRenderer>(go).sharedMaterial = new Material { name = name };
        return go;
    }

    // UI: positions are screen pixels from the bottom left, as on a screen-space canvas at the origin.
    public static GameObject Ui(string name, Transform parent, float x, float y, float width = 200, float height = 40)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        var rect = (RectTransform)go.transform;
        // Subtracts the parent's world position to turn the screen point into an offset: a child
        // at (1700, 700) under a parent sitting at (1700, 540) gets anchoredPosition (0, 160).
        // With no RectTransform parent the point is kept as given.
        rect.anchoredPosition = new Vector2(x, y) - (parent is RectTransform p ? (Vector2)p.position : Vector2.zero);
        rect.sizeDelta = new Vector2(width, height);
        return go;
    }

    public static Text Text(string name, Transform parent, float x, float y, string key = "", string text = "")
    {
        Text label = Add<Text>(Ui(name, parent, x, y), "text", text);
        // An empty key leaves the label without a LocalizedText; a key and a text may both be
        // given.
        if (key != "")
            Add<LocalizedText>(label.gameObject, "key", key);
        return label;
    }

    public static Image Image(string name, Transform parent, float x, float y, float width = 40, float height = 40)
        => Add<Image>(Ui(name, parent, x, y, width, height));

    public static Button Button(string name, Transform parent, float x, float y, string key, UnityAction onClick = null)
    {
        GameObject go = Ui(name, parent, x, y);
        Add<Image>(go);
        Button button = Add<Button>(go);
        // The label is given the button's own point, so its offset inside the button is zero.
        Text(name + "Label", go.transform, x, y, key);
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    public static Dialogue Dialogue(string name, params (Character character, Mood mood, string key)[] entries)
    {
        Dialogue dialogue = ScriptableObject.CreateInstance<Dialogue>();
        dialogue.name = name;
        dialogue.Entries = new DialogueInfo[entries.Length];
        for (int i = 0; i < entries.Length; i++)
            dialogue.Entries[i] = new DialogueInfo { character = entries[i].character, mood = entries[i].mood, Dialogue = entries[i].key };
        return dialogue;
    }

    /// <summary>
    /// 44100 samples a second on one channel, with no sample data set; 0.05 seconds truncates to
    /// 2205 samples.
    /// </summary>
    public static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    public static AudioSource Source(GameObject go, AudioClip clip = null) => Add<AudioSource>(go, "playOnAwake", false, "clip", clip);
}
