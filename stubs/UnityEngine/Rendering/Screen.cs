// Stand-in for Unity: Screen, Resolution, Cursor and QualitySettings, holding what the code sets (the screen and quality in PlayerPrefs, kept across starts as Unity's player keeps them). Not Unity's code; a plain replacement so the game runs here.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => (int)PlayerPrefs.GetFloat("Screenmanager Resolution Width", 1920);
        public static int height => (int)PlayerPrefs.GetFloat("Screenmanager Resolution Height", 1080);

        public static bool fullScreen
        {
            get => PlayerPrefs.GetFloat("Screenmanager Is Fullscreen mode", 1) == 1;
            set => SetResolution(width, height, value);
        }

        /// <summary>
        /// The refresh rate is always 60 here; Unity reports the display's own rate.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

        // The display's modes, lowest first as Unity lists them.
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 144 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 144 },
            new Resolution { width = 2560, height = 1440, refreshRate = 60 }
        };

        /// <summary>
        /// Width and height change at once here; Unity applies a new resolution only when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            PlayerPrefs.SetFloat("Screenmanager Resolution Width", width);
            PlayerPrefs.SetFloat("Screenmanager Resolution Height", height);
            PlayerPrefs.SetFloat("Screenmanager Is Fullscreen mode", fullscreen ? 1 : 0);
            PlayerPrefs.Save();
        }

        // For Engine.Reset: the cursor as at start (the screen and quality are in PlayerPrefs).
        internal static void ResetState()
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Cursor.currentTexture = null;
            Cursor.currentHotspot = Vector2.zero;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;

        // Not in Unity: the texture and hotspot last given to SetCursor, for the host to read.
        public static Texture2D currentTexture { get; internal set; }
        public static Vector2 currentHotspot { get; internal set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            currentTexture = texture;
            currentHotspot = hotspot;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public static class QualitySettings
    {
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int GetQualityLevel() => (int)PlayerPrefs.GetFloat("UnityGraphicsQuality", 5);

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            PlayerPrefs.SetFloat("UnityGraphicsQuality", System.Math.Clamp(index, 0, names.Length - 1));
            PlayerPrefs.Save();
        }
    }
}
