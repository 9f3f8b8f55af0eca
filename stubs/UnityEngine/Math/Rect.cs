// Stand-in for Unity: 2D rectangle. Not Unity's code; a plain replacement so the game runs here.
namespace UnityEngine
{
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }

        /// <summary>
        /// A negative width flips the edges here, whereas Unity's xMin is just x.
        /// </summary>
        public float xMin => width < 0f ? x + width : x;
        public float xMax => width < 0f ? x : x + width;
        public float yMin => height < 0f ? y + height : y;
        public float yMax => height < 0f ? y : y + height;

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }
    }
}
