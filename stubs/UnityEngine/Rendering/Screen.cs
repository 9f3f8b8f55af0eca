// Stand-in for Unity: Screen, Resolution, Cursor and QualitySettings, holding what the code sets. Not Unity's code; a plain replacement so the game runs here.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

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

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        // For Engine.Reset: the screen, cursor and quality as at start.
        internal static void ResetState()
        {
            SetResolution(1920, 1080, true);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Cursor.currentTexture = null;
            QualitySettings.SetQualityLevel(QualitySettings.DefaultLevel);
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

        // Not in Unity: the texture last given to SetCursor, for the host to read.
        public static Texture2D currentTexture { get; internal set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            currentTexture = texture;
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
        internal const int DefaultLevel = 5;
        static int level = DefaultLevel;

        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int GetQualityLevel() => level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = System.Math.Clamp(index, 0, names.Length - 1);
        }
    }
}
