// Stand-in for Unity: Camera, a perspective projection over the Screen size. Not Unity's code; a plain replacement so the game runs here.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        // The first enabled camera on an active object tagged MainCamera, else the first enabled one.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.AllObjects)
                {
                    if (!go.activeInHierarchy)
                        continue;
                    foreach (Camera camera in go.GetComponents<Camera>())
                    {
                        if (!camera.enabled)
                            continue;
                        if (go.tag == "MainCamera")
                            return camera;
                        first ??= camera;
                    }
                }
                return first;
            }
        }

        // Pixels per unit of view-space x/z (or y/z); fieldOfView is vertical.
        float Focal => Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);

        // Screen origin bottom-left; z of the result is the depth along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Focal;
            return new Vector3(Screen.width * 0.5f + local.x / local.z * f, Screen.height * 0.5f + local.y / local.z * f, local.z);
        }

        // From the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float f = Focal;
            var local = new Vector3((position.x - Screen.width * 0.5f) / f, (position.y - Screen.height * 0.5f) / f, 1f);
            Quaternion rotation = transform.rotation;
            return new Ray(transform.position + rotation * (local * nearClipPlane), rotation * local);
        }
    }
}
