/*
 * Drives a vehicle around a closed waypoint loop indefinitely at a fixed speed of 150. At Start it
 * registers with both the pre-blast and post-blast barrier tasks. FixedUpdate sphere-casts ahead
 * and brakes or halts the agent under the same barrier rule as traffic cars, but for any layer 10
 * object regardless of direction.
 */
using UnityEngine;
using UnityEngine.AI;

public class HiluxNavMesh : MonoBehaviour
{
    NavMeshAgent _navAgent;
    Vector3 _targetPos;
    float _targetSpeed = 150f;

    [SerializeField]
    FieldBarriersTask _fieldbarrierPreBlast;
    [SerializeField]
    FieldBarriersTask _fieldbarrierPostBlast;
    BarrierTask barrierTask;
    BarrierPostblastTask barrierPostTask;

    [SerializeField]
    Transform[] _wayPoints;
    int waypointIndex;
    // Use this for initialization
    void Start()
    {
        barrierTask = FindObjectOfType<BarrierTask>();
        barrierPostTask = FindObjectOfType<BarrierPostblastTask>();

        

        // Both barrier tasks must exist in the scene; their lookups come first because
        // registration uses them.
        barrierTask.AddVehicle(gameObject);
        barrierPostTask.AddVehicle(gameObject);

        _navAgent = GetComponent<NavMeshAgent>();
    }

    void FixedUpdate()
    {
        CheckInFront();
    }

    void Update()
    {
        CheckPoint();
        UpdateRotation();
    }

    void UpdateRotation()
    {
        RaycastHit surfaceHit;
        Physics.Raycast(transform.position, Vector3.down, out surfaceHit, 5.0f);

        Quaternion surfaceRot = Quaternion.FromToRotation(Vector3.up, surfaceHit.normal);
        Quaternion transRot = Quaternion.LookRotation(transform.forward);

        transform.rotation = Quaternion.Lerp(transform.rotation, surfaceRot * transRot, 0.25f);
    }

    void CheckInFront()
    {
        // We need this for post-blast and this doesn't work when we shoot it with an enemy in between
        RaycastHit hit;
        const int bitmask = 1 << 10;

        // False only while the current phase's barrier is open, which lets the vehicle ignore
        // obstacles.
        bool barrierException = TaskManager.Instance.CurrentPhase == TaskPhase.PreBlast && !barrierTask.IsClosed
            || TaskManager.Instance.CurrentPhase == TaskPhase.PostBlast && !barrierPostTask.IsClosed ? false : true;

        // If in phase 1, guns will stop if barriers are down
        if (Physics.SphereCast(transform.position, 2.0f, transform.forward, out hit, 50f, bitmask) && barrierException)
        {
            // Loses 20% of its velocity per fixed step until it is under 1 or within 5 units of
            // the hit, then the agent is disabled.
            _navAgent.velocity /= 1.25f;

            if (_navAgent.velocity.magnitude < 1f || Vector3.Distance(transform.position, hit.point) < 5f)
            {
                _navAgent.enabled = false;
                return;
            }
        }
        else
        {
            _navAgent.enabled = true;
            // Speed is reset on every resume.
            _navAgent.speed = _targetSpeed;
            _navAgent.SetDestination(_targetPos);
        }
    }

    void CheckPoint()
    {
        if (Vector3.Distance(_targetPos, transform.position) < 10f && waypointIndex < _wayPoints.Length)
        {
            // The last waypoint wraps to 0: with 4 waypoints, index 3 goes to 0.
            if (waypointIndex < _wayPoints.Length - 1)
                waypointIndex++;
            else
                waypointIndex = 0;
        }

        _targetPos = _wayPoints[waypointIndex].position;
        // The destination is refreshed each frame only while the agent is enabled; a disabled
        // agent rejects SetDestination.
        if (_navAgent.enabled)
            _navAgent.SetDestination(_targetPos);
    }
}
