// Stand-in for Unity: Physics casts and trigger events over box colliders. Not Unity's code; a plain replacement so the game runs here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static Dictionary<(int, int), (Collider a, Collider b)> touching = new Dictionary<(int, int), (Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, false).Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, direction, 0f, maxDistance, layerMask, false), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, false), out hitInfo);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, direction, radius, maxDistance, layerMask, false), out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, true).ToArray();
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        // Enabled colliders with a box, on active objects whose layer is in the mask, as world min/max.
        static List<(Collider collider, Vector3 min, Vector3 max)> Boxes(int layerMask)
        {
            var boxes = new List<(Collider, Vector3, Vector3)>();
            foreach (GameObject go in Engine.AllObjects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled && c.WorldBox(out Vector3 min, out Vector3 max))
                        boxes.Add((c, min, max));
            }
            return boxes;
        }

        // A ray (or a sphere swept along it, as the ray against each box grown by the radius), nearest hit first.
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, bool startOverlaps)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude == 0f)
                return hits;
            Vector3 d = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
            // Every collider is tested here as its axis-aligned world box from min to max. Unity
            // hits the collider's actual shape, so rotated or rounded colliders can be hit here
            // near the corners of their bounds, where Unity would miss them.
            foreach ((Collider collider, Vector3 min, Vector3 max) in Boxes(layerMask))
            {
                // Each face is pushed out by the radius, which leaves square edges and corners. A
                // sphere cast here can therefore hit just beside a box's edge or corner, where
                // Unity's rounded sweep would pass by.
                float[] lo = { min.x - radius, min.y - radius, min.z - radius }, hi = { max.x + radius, max.y + radius, max.z + radius };
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-9f)
                    {
                        miss = o[i] < lo[i] || o[i] > hi[i];
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                    if (t1 > t2)
                        (t1, t2) = (t2, t1);
                    if (t1 > enter)
                    {
                        enter = t1;
                        axis = i;
                    }
                    exit = Math.Min(exit, t2);
                }
                if (miss || enter > exit || exit < 0f)
                    continue;
                if (enter < 0f)
                {
                    if (startOverlaps)
                        hits.Add(new RaycastHit(collider, Vector3.zero, -d, 0f));
                    continue;
                }
                if (enter > maxDistance)
                    continue;
                float[] n = new float[3];
                n[axis] = dir[axis] > 0f ? -1f : 1f;
                Vector3 normal = new Vector3(n[0], n[1], n[2]);
                hits.Add(new RaycastHit(collider, origin + d * enter - normal * radius, normal, enter));
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        // Called by the loop after each FixedUpdate step: trigger enter/exit from box overlaps.
        internal static void FixedStep()
        {
            // Only OnTriggerEnter and OnTriggerExit are sent. Unlike Unity, no OnTriggerStay
            // follows while a pair keeps overlapping, and two colliders that are both non-triggers
            // get no OnCollision messages, because they are skipped below.
            var live = new HashSet<GameObject>(Engine.AllObjects, ReferenceEqualityComparer.Instance);
            var boxes = Boxes(~0);
            var now = new Dictionary<(int, int), (Collider a, Collider b)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Collider a = boxes[i].collider, b = boxes[j].collider;
                    if (!a.isTrigger && !b.isTrigger || ReferenceEquals(a.gameObject, b.gameObject) || a.attachedRigidbody == null && b.attachedRigidbody == null)
                        continue;
                    if (!Overlap(boxes[i].min, boxes[i].max, boxes[j].min, boxes[j].max))
                        continue;
                    if (a.GetInstanceID() > b.GetInstanceID())
                        (a, b) = (b, a);
                    now[(a.GetInstanceID(), b.GetInstanceID())] = (a, b);
                }
            }
            Dictionary<(int, int), (Collider a, Collider b)> before = touching;
            touching = now;
            foreach (KeyValuePair<(int, int), (Collider a, Collider b)> pair in before)
                if (!now.ContainsKey(pair.Key))
                    Send(pair.Value.a, pair.Value.b, "OnTriggerExit", live);
            foreach (KeyValuePair<(int, int), (Collider a, Collider b)> pair in now)
                if (!before.ContainsKey(pair.Key))
                    Send(pair.Value.a, pair.Value.b, "OnTriggerEnter", live);
        }

        internal static void ResetState()
        {
            touching = new Dictionary<(int, int), (Collider, Collider)>();
        }

        static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        static void Send(Collider a, Collider b, string message, HashSet<GameObject> live)
        {
            GameObject ga = a.gameObject, gb = b.gameObject;
            if (live.Contains(ga) && ga.activeInHierarchy)
                ga.SendMessageToComponents(message, b);
            if (live.Contains(gb) && gb.activeInHierarchy)
                gb.SendMessageToComponents(message, a);
        }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; }
        public Transform transform => collider == null ? null : collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Only these fixed names count as layers here, unlike Unity, which reads layer names from
        /// the project's settings. Any other name gives -1 from NameToLayer and adds nothing in
        /// GetMask.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, null, null, "TaskObject", "TargetObject" };

        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }
}
