// Stand-in for Unity: UI graphics (Graphic, Text, Image). Not Unity's code; a plain replacement so the game runs here.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }

        float fill = 1f;

        public Type type { get; set; }

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }
}
