// Stand-in for Unity: GraphicRaycaster, hit-testing the UI graphics under it by their screen rects. Not Unity's code; a plain replacement so the game runs here.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : Behaviour
    {
        // Topmost (last drawn) first, as Unity sorts them.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                RectTransform rt = g.transform as RectTransform;
                if (!g.isActiveAndEnabled || !g.raycastTarget || rt == null)
                    continue;
                Vector3 p = rt.position;
                Vector2 size = rt.sizeDelta;
                Vector2 point = eventData.position;
                if (System.Math.Abs(point.x - p.x) <= size.x / 2f && System.Math.Abs(point.y - p.y) <= size.y / 2f)
                    resultAppendList.Add(new RaycastResult(g.gameObject));
            }
        }
    }
}
