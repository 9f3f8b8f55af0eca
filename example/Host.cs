// The host's part: the build list of scenes, the frame loop, the input and a text view of the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Object that last received pointer-enter from Hover; it gets pointer-exit before a new target
    /// is chosen. Start clears it so no exit goes to an object from a previous run.
    /// </summary>
    static GameObject hovered;

    public static void Start(int seed)
    {
        // Seeding Unity's random generator gives the same random sequence for the same seed.
        UnityEngine.Random.InitState(seed);
        hovered = null;
        SceneManager.AddToBuild("MainMenu", MainMenuScene.Build);
        SceneManager.AddToBuild("Game", GameScene.Build);
        SceneManager.Load(0);
        Engine.Frame();
    }

    public static string Do(string line)
    {
        // Splits at the first space only: "set NAME 0.5" gives the command "set" and the argument
        // "NAME 0.5", which Set splits again. An empty line gives the command "" and reaches the
        // default case.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // Seconds are read with a dot as the decimal separator on any machine culture, as
                // in "wait 1.5".
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return "";
            case "look":
                return Look();
            case "press":
                return Press(arg);
            case "set":
                return Set(arg);
            case "hover":
                return Hover(arg);
            case "click":
                // Point and Select return null on success, so ?? runs the steps in order: point,
                // press, release. A missing target returns its "no NAME" text, which ends the
                // chain before any button state changes.
                return Point(arg) ?? Select(InputActionPhase.Started) ?? Select(InputActionPhase.Canceled) ?? "";
            case "down":
                return Point(arg) ?? Select(InputActionPhase.Started) ?? "";
            case "move":
                return Point(arg) ?? "";
            case "up":
                // Releases at the current pointer position without moving it.
                return Select(InputActionPhase.Canceled) ?? "";
            case "key":
                // key presses and releases, hold only presses, release only releases.
                return Key(arg, true, true);
            case "hold":
                return Key(arg, true, false);
            case "release":
                return Key(arg, false, true);
            case "where":
                return Where(arg);
            case "quit":
                Application.Quit();
                return "";
            default:
                return "unknown command: " + words[0];
        }
    }

    static IEnumerable<GameObject> Shown()
    {
        // Depth-first walk from the root objects, yielding each parent before its children. Roots
        // are pushed reversed and children last to first, so they pop in their listed order. An
        // inactive object is skipped together with its whole subtree.
        var stack = new Stack<Transform>(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Reverse());
        while (stack.Count > 0)
        {
            Transform t = stack.Pop();
            if (!t.gameObject.activeInHierarchy)
                continue;
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--)
                stack.Push(t.GetChild(i));
        }
    }

    // NAME, or NAME#2 for the second of that name; a copy answers to its original's name too.
    static IEnumerable<GameObject> Named(string name)
    {
        string[] parts = name.Split('#');
        // "NAME#2" gives a skip of 1, so the second match in Shown order is taken. "#0" gives -1,
        // which Skip treats as 0.
        int skip = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
        return Shown().Where(go => go.name == parts[0] || go.name == parts[0] + "(Clone)").Skip(skip);
    }

    /// <summary>
    /// Returns null when nothing matches.
    /// </summary>
    public static GameObject Find(string name) => Named(name).FirstOrDefault();

    // What a player sees: on the screen and not transparent. The UI keeps its reference resolution, 1920x1080, on any screen, as a Canvas Scaler keeps it.
    static bool Visible(GameObject go)
    {
        var rect = go.transform as RectTransform;
        Graphic graphic = go.GetComponent<Graphic>();
        // Objects without a RectTransform, such as world objects, never count as visible. Alpha
        // below 0.01 counts as transparent.
        if (rect == null || (graphic != null && graphic.color.a < 0.01f))
            return false;
        Vector3 p = rect.position;
        // The position is taken as the centre, with half of sizeDelta on each side. A 200-wide
        // element at x = -90 spans -190 to 10 and is visible; at x = -110 it ends at -10 and is
        // not.
        return p.x + rect.sizeDelta.x / 2 > 0 && p.x - rect.sizeDelta.x / 2 < 1920 && p.y + rect.sizeDelta.y / 2 > 0 && p.y - rect.sizeDelta.y / 2 < 1080;
    }

    /// <summary>
    /// Takes the first same-named object whose T is enabled, passing over an earlier match whose T
    /// is disabled.
    /// </summary>
    static T Find<T>(string name) where T : Behaviour => Named(name).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null && c.enabled);

    static string Look()
    {
        // Header such as "-- SCENE, 12.3 s".
        var text = new StringBuilder($"-- {SceneManager.GetActiveScene().name}, {Time.time:0.0} s");
        // Text components already shown as a button label, so the label's own object is not listed
        // again. This depends on Shown yielding a button before its children.
        var labels = new HashSet<Text>();
        foreach (GameObject go in Shown().Where(Visible))
        {
            string shown = null;
            // Each object is listed once, by the first check that matches. A disabled button falls
            // through to the checks below.
            if (go.GetComponent<Button>() is Button button && button.enabled)
            {
                Text label = go.GetComponentInChildren<Text>();
                if (label != null)
                    labels.Add(label);
                shown = $"button \"{label?.text}\"";
            }
            else if (go.GetComponent<Toggle>() is Toggle toggle)
                shown = "toggle " + (toggle.isOn ? "on" : "off");
            else if (go.GetComponent<Slider>() is Slider slider)
                shown = "slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
            else if (go.GetComponent<Scrollbar>() is Scrollbar scrollbar)
                shown = "scrollbar " + scrollbar.value.ToString("0.##", CultureInfo.InvariantCulture);
            else if (go.GetComponent<Dropdown>() is Dropdown dropdown)
                shown = $"dropdown \"{(dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : "")}\"";
            else if (go.GetComponent<Text>() is Text label && label.enabled && label.text != "" && !labels.Contains(label))
                shown = $"\"{label.text}\"";
            else if (go.GetComponent<Image>() is Image image && image.enabled)
                shown = image.type == Image.Type.Filled ? "fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "image";
            // Objects that match none of the checks add no line.
            if (shown != null)
                text.Append($"\n{go.name}: {shown}");
        }
        if (Cursor.currentTexture != null)
            text.Append("\ncursor: " + Cursor.currentTexture.name);
        // Outlined objects are those with an enabled outline renderer. An outline size of exactly
        // 1.05 reads as selected, and any other size as hovered.
        string outlined = string.Join(", ", Shown().Select(go => go.GetComponent<HighlightableObject>()).Where(h => h != null && h.GetComponent<MeshRenderer>().enabled)
            .Select(h => h.ParentObject.name + (h.GetComponent<MeshRenderer>().material.GetFloat("_outlineSize") == 1.05f ? " (selected)" : " (hovered)")));
        if (outlined != "")
            text.Append("\noutlined: " + outlined);
        // Lists the clip names of every playing AudioSource on active objects.
        string sounds = string.Join(", ", Shown().SelectMany(go => go.GetComponents<AudioSource>()).Where(s => s.isPlaying).Select(s => s.clip.name));
        if (sounds != "")
            text.Append("\nsounds: " + sounds);
        return text.ToString();
    }

    // A world object's position and rotation (Euler angles).
    static string Where(string name)
    {
        // Searches every active object, not only UI.
        if (Find(name) is not GameObject found)
            return "no " + name;
        Vector3 p = found.transform.position, r = found.transform.rotation.eulerAngles;
        // Position to one decimal and angles in whole degrees, e.g. "NAME: (1.0, 0.0, -2.5) turned
        // (0, 90, 0)".
        return string.Format(CultureInfo.InvariantCulture, "{0}: ({1:0.0}, {2:0.0}, {3:0.0}) turned ({4:0}, {5:0}, {6:0})", found.name, p.x, p.y, p.z, r.x, r.y, r.z);
    }

    static string Press(string name)
    {
        // Invokes the click listeners directly, with no pointer events; a toggle is flipped by
        // assigning isOn.
        if (Find<Button>(name) is Button button)
            button.onClick.Invoke();
        else if (Find<Toggle>(name) is Toggle toggle)
            toggle.isOn = !toggle.isOn;
        else
            return "no button " + name;
        Engine.Frame();
        return "";
    }

    static string Set(string arg)
    {
        // Expects "NAME VALUE". Without a value, parts[1] throws, and Program prints the exception
        // as an error.
        string[] parts = arg.Split(' ', 2);
        if (Find<Slider>(parts[0]) is Slider slider)
            slider.value = float.Parse(parts[1], CultureInfo.InvariantCulture);
        else if (Find<Scrollbar>(parts[0]) is Scrollbar scrollbar)
            scrollbar.value = float.Parse(parts[1], CultureInfo.InvariantCulture);
        else if (Find<Dropdown>(parts[0]) is Dropdown dropdown)
        {
            int index = dropdown.options.FindIndex(o => o.text == parts[1]);
            // Matches an option's text first and otherwise reads the value as an index, so both
            // "NAME High" and "NAME 2" work.
            dropdown.value = index >= 0 ? index : int.Parse(parts[1]);
        }
        else
            return "no slider, scrollbar or dropdown " + parts[0];
        Engine.Frame();
        return "";
    }

    static string Hover(string name)
    {
        // The same event data serves both the exit and the enter.
        var data = new PointerEventData(UnityEngine.Object.FindObjectOfType<EventSystem>());
        if (hovered)
            foreach (IPointerExitHandler handler in hovered.GetComponents<IPointerExitHandler>())
                handler.OnPointerExit(data);
        // hover with no argument only sends the exit. For an unknown name the old object has
        // already had its exit and hovered becomes null.
        hovered = name == "" ? null : Find(name);
        if (name != "" && hovered == null)
            return "no " + name;
        if (hovered)
            foreach (IPointerEnterHandler handler in hovered.GetComponents<IPointerEnterHandler>())
                handler.OnPointerEnter(data);
        Engine.Frame();
        return "";
    }

    /// <summary>
    /// Looked up again on each use; it is null when no PlayerInput is enabled, hence the ?. calls
    /// below.
    /// </summary>
    static PlayerInput Input => UnityEngine.Object.FindObjectsOfType<PlayerInput>().FirstOrDefault(p => p.enabled);

    // The mouse goes to the object's point on screen: the position actions, then a small mouse move for a frame (the hover check; a rotation while rotate is held).
    static string Point(string name)
    {
        GameObject target = Find(name);
        if (target == null)
            return "no " + name;
        Collider collider = target.GetComponent<Collider>();
        // Aims at the collider's bounds centre when there is a collider, and otherwise at the
        // transform position.
        Vector3 screen = Camera.main.WorldToScreenPoint(collider != null ? collider.bounds.center : target.transform.position);
        var position = new Vector2(screen.x, screen.y);
        UnityEngine.Input.mousePosition = position;
        Input?.Trigger("point", InputActionPhase.Performed, position);
        Input?.Trigger("delta", InputActionPhase.Started, Vector2.one);
        Engine.Frame();
        Input?.Trigger("delta", InputActionPhase.Canceled, Vector2.zero);
        // Null means success, so the ?? chain in Do goes on.
        return null;
    }

    // Select, and the legacy left mouse button with it.
    static string Select(InputActionPhase phase)
    {
        // Started holds the button with value 1; Canceled releases it with value 0.
        UnityEngine.Input.SetMouseButton(0, phase == InputActionPhase.Started);
        Input?.Trigger("select", phase, phase == InputActionPhase.Canceled ? 0f : 1f);
        Engine.Frame();
        return null;
    }

    // An action of the current map with the value given (1 when none, a 2-D vector for two numbers), else the legacy key of that name: pressed, released, or both.
    static string Key(string arg, bool press, bool release)
    {
        string[] words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.FirstOrDefault() ?? "";
        float[] numbers = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        // "NAME 0 -1" gives the vector (0, -1), "NAME 2" gives 2, and a bare "NAME" gives 1.
        object value = numbers.Length > 1 ? new Vector2(numbers[0], numbers[1]) : numbers.Length > 0 ? numbers[0] : 1f;
        // Trigger's result tells whether the current map has the action. For release alone this
        // line has already sent Canceled, so the release branch sends nothing more to the action.
        bool action = Input != null && Input.Trigger(name, press ? InputActionPhase.Started : InputActionPhase.Canceled, press ? value : 0f);
        KeyCode key = KeyCode.None;
        // Key names are KeyCode names matched case-sensitively, such as Space or Escape.
        if (!action && !Enum.TryParse(name, out key))
            return $"no action or key {name} now";
        if (press)
        {
            if (action)
                Input.Trigger(name, InputActionPhase.Performed, value);
            else
                UnityEngine.Input.SetKey(key, true);
            Engine.Frame();
        }
        if (release)
        {
            if (!action)
                UnityEngine.Input.SetKey(key, false);
            else if (press)
                Input?.Trigger(name, InputActionPhase.Canceled, 0f);
            Engine.Frame();
        }
        return "";
    }
}
