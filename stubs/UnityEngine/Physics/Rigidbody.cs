// Stand-in for Unity: Rigidbody, keeping what the code sets (no simulation). Not Unity's code; a plain replacement so the game runs here.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 centerOfMass { get; set; }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        // Mass 1: a force acts for one fixed step, a velocity change at once.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
                velocity += mode == ForceMode.VelocityChange ? force : force * Time.fixedDeltaTime;
        }

        public void AddTorque(Vector3 torque)
        {
            if (!isKinematic)
                angularVelocity += torque * Time.fixedDeltaTime;
        }
    }

    public enum ForceMode
    {
        Force = 0,
        VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }
}
