// Stand-in for Unity: NavMeshAgent, moving straight toward its destination (no navmesh). Not Unity's code; a plain replacement so the game runs here.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [NonSerialized] Vector3 destinationField;
        [NonSerialized] bool hasPath;
        [NonSerialized] Vector3 velocityField;

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;

        public Vector3 velocity
        {
            get => velocityField;
            set => velocityField = value;
        }

        public Vector3 destination
        {
            get => hasPath ? destinationField : transform.position;
            set => SetDestination(value);
        }

        /// <summary>
        /// Always true here; Unity returns false when no path can be requested, as with no navmesh.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destinationField = target;
            hasPath = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = false;
            velocityField = Vector3.zero;
            return true;
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            Vector3 position = transform.position;
            Vector3 toTarget = destinationField - position;
            float distance = toTarget.magnitude;
            if (!enabled || !hasPath || isStopped || !updatePosition || dt <= 0f || distance < 1e-4f)
            {
                velocityField = Vector3.zero;
                return;
            }
            // Full speed at once, without Unity's acceleration or stopping distance.
            Vector3 next = speed * dt >= distance ? destinationField : position + toTarget / distance * (speed * dt);
            velocityField = (next - position) / dt;
            transform.position = next;
            var flat = new Vector3(toTarget.x, 0f, toTarget.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(flat);
        }

        private void OnDisable()
        {
            velocityField = Vector3.zero;
        }
    }
}
