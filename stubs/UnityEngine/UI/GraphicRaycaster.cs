// Stand-in for Unity: GraphicRaycaster, hit-testing the UI graphics under it by their screen rects. Not Unity's code; a plain replacement so the game runs here.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : Behaviour
    {
        // Topmost (last drawn) first, as Unity sorts them. The UI is laid out in its root canvas's size, which a Canvas Scaler stretches over the screen, so the pointer is scaled into that size.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Vector2 canvas = transform.root is RectTransform root ? root.sizeDelta : new Vector2(Screen.width, Screen.height);
            Vector2 point = new Vector2(eventData.position.x * canvas.x / Screen.width, eventData.position.y * canvas.y / Screen.height);
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                RectTransform rt = g.transform as RectTransform;
                if (!g.isActiveAndEnabled || !g.raycastTarget || rt == null)
                    continue;
                Vector3 p = rt.position;
                Vector2 size = rt.sizeDelta;
                if (System.Math.Abs(point.x - p.x) <= size.x / 2f && System.Math.Abs(point.y - p.y) <= size.y / 2f)
                    resultAppendList.Add(new RaycastResult(g.gameObject));
            }
        }
    }
}
