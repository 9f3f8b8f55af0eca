/*
 * Moves a traffic car along a fixed waypoint route, or a second flipped route, using a
 * NavMeshAgent. FixedUpdate casts forward for obstacles and brakes or stops the agent, and Update
 * advances the waypoint, tilts the body to the ground and sets engine pitch. Obstacle braking
 * depends on the current TaskManager phase and on whether the matching barrier task reports
 * closed. ResetCar picks a new speed, colour and nearest waypoint, and entering a trigger on layer
 * 12 respawns the car at a random route start.
 */
using UnityEngine;
using UnityEngine.AI;
using Obdeto;

public class CarNavMesh : MonoBehaviour
{
    NavMeshAgent _navAgent;
    MeshRenderer _renderer;

    Vector3 _targetPos;
    float _targetSpeed;
    public bool _directionFlipped;

    [SerializeField]
    Transform[] _wayPoints;
    [SerializeField]
    Transform[] _wayPointsFlipped;
    int waypointIndex;

    BarrierTask barrierTask;
    BarrierPostblastTask barrierPostTask;

    [SerializeField]
    AudioSource _audioSourceEngine;
    [SerializeField]
    SoundEffect _hornSound;
    [SerializeField]
    private ParticleSystem _angerParticle;

    public float CurrentSpeed => _navAgent.velocity.magnitude;

    /// <summary>
    /// The components must be fetched before ResetCar, which uses both the agent and the renderer.
    /// Calling it without resetPosition keeps the car where the scene placed it.
    /// </summary>
    void Awake()
    {
        barrierTask = FindObjectOfType<BarrierTask>();
        barrierPostTask = FindObjectOfType<BarrierPostblastTask>();

        _navAgent = GetComponent<NavMeshAgent>();
        _renderer = GetComponent<MeshRenderer>();

        ResetCar();
    }

    void FixedUpdate()
    {
        CheckInFront();
    }

    void Update()
    {
        CheckPoint();
        UpdateRotation();
        UpdateEnginePitch();
    }

    void UpdateRotation()
    {
        // Below 0.1 units per second the car keeps its current tilt instead of realigning.
        if (_navAgent.velocity.magnitude < 0.1f)
            return;

        RaycastHit surfaceHit;
        Physics.Raycast(transform.position, Vector3.down, out surfaceHit, 5.0f);

        Quaternion surfaceRot = Quaternion.FromToRotation(Vector3.up, surfaceHit.normal);
        Quaternion transRot = Quaternion.LookRotation(transform.forward);

        // Combines the ground normal's tilt with the current heading and eases a quarter of the
        // way toward it each frame.
        transform.rotation = Quaternion.Lerp(transform.rotation, surfaceRot * transRot, 0.25f);
    }

    void CheckInFront()
    {
        // We need this for post-blast and this doesn't work when we shoot it with an enemy in between
        RaycastHit hit;
        const int bitmask = 1 << 10;

        // If in phase 1, car will stop if barriers are down
        bool barrierException = 
            TaskManager.Instance.CurrentPhase == TaskPhase.PreBlast && !barrierTask.IsClosed
            || 
            TaskManager.Instance.CurrentPhase == TaskPhase.PostBlast && !barrierPostTask.IsClosed ? 
            false : true;
        // Only colliders on layer 10 within 35 units straight ahead are considered.
        bool objectInFront = Physics.Raycast(transform.position, transform.forward, out hit, 35f, bitmask);

        CarNavMesh car = hit.transform != null ? hit.transform.GetComponent<CarNavMesh>() : null;
        if (objectInFront && barrierException)
        {
            // Oncoming cars (opposite _directionFlipped) do not cause braking, while any other
            // object or a same-direction car does.
            if (car == null || car._directionFlipped == _directionFlipped)
            {
                // Each fixed step keeps 80% of the velocity. The agent is disabled outright once
                // speed drops under 1 or the obstacle is within 5 units.
                _navAgent.velocity /= 1.25f;

                if (_navAgent.velocity.magnitude < 1f || Vector3.Distance(transform.position, hit.point) < 5f)
                {
                    _navAgent.enabled = false;
                    return;
                }
            }
        }
        // Resume navmesh movement
        else
        {
            _navAgent.enabled = true;
            // Re-enabling the agent needs the destination set again, since it was disabled while
            // stopped.
            _navAgent.SetDestination(_targetPos);

            // Speed matching
            if (car != null && car._directionFlipped == _directionFlipped)
            {
                // Following a same-direction car drops speed to a fifth, for example 110 becomes
                // 22, and any faster velocity is cut by 1.5 per step.
                _navAgent.speed = _targetSpeed / 5f;
                _navAgent.velocity = _navAgent.velocity.magnitude > _targetSpeed / 5f ? _navAgent.velocity / 1.5f : _navAgent.velocity;
                
            }
            else
                _navAgent.speed = _targetSpeed;
        }
    }

    void UpdateEnginePitch()
    {
        // A stopped car or one at full speed gives pitch 0.75 or 1.0; overspeed is capped at 1.5.
        float pitchScalar = _navAgent.velocity.magnitude / _navAgent.speed;
        pitchScalar = Mathf.Clamp(pitchScalar, 0.75f, 1.5f);

        _audioSourceEngine.pitch = pitchScalar;
    }

    public void PlayHonkSound()
    {
        // A horn that is already sounding is not restarted, so repeated calls do not stutter.
        if (!_hornSound.IsPlaying())
            _hornSound.PlaySoundEffect();
    }

    public void SetAngerParticleEnabled(bool enable)
    {
        if (enable)
            _angerParticle.Play();
        else
            _angerParticle.Stop();
    }

    void CheckPoint()
    {
        // Advances within 10 units and stays on the last waypoint without wrapping. The flipped
        // array is indexed with the same bound, so it needs at least as many entries as
        // _wayPoints.
        if (Vector3.Distance(_targetPos, transform.position) < 10f && waypointIndex < _wayPoints.Length - 1)
            waypointIndex++;

        _targetPos = _directionFlipped ?
            _wayPointsFlipped[waypointIndex].position :
            _wayPoints[waypointIndex].position;
    }

    public void ResetCar(bool resetPosition = false)
    {   
        // The agent stays disabled until the end so the transform can be moved directly without
        // the agent acting on it.
        _navAgent.enabled = false;
        _targetSpeed = Random.Range(100f, 125f);

        if (resetPosition)
        {
            // Each respawn has an even chance of either route and starts at that route's first
            // waypoint, facing +90 or -90 degrees yaw.
            _directionFlipped = Random.Range(0, 2) == 0 ? true : false;

            _navAgent.transform.position = _directionFlipped ?
                _wayPointsFlipped[0].position : 
                _wayPoints[0].position;

            _navAgent.transform.eulerAngles = _directionFlipped ? new Vector3(0, 90, 0) : new Vector3(0, -90, 0);
        }

        // Set waypointer index closest, ignore y
        for (int i = 0; i < _wayPoints.Length; i++)
        {
            Vector3 carPos = _directionFlipped ?
            _wayPointsFlipped[i].position
            : _wayPoints[i].position;

            Vector3 PreWaypointPos = _directionFlipped ?
            _wayPointsFlipped[waypointIndex].position : 
            _wayPoints[waypointIndex].position;

            // Each candidate is compared with the current best, so the loop ends on the waypoint
            // nearest the car. The search starts from the previous index, not from 0.
            if (Vector3.Distance(transform.position, carPos) <
                Vector3.Distance(transform.position, PreWaypointPos))
                waypointIndex = i;
        }

        // The integer overload excludes 6, so values run 0–5 and the default case is never
        // reached.
        int appRandomiser = Random.Range(0, 6);
        Color setCarCol = new Color();

        switch (appRandomiser)
        {
            case 0:
                setCarCol = Color.white;
                break;
            case 1:
                setCarCol = Color.red;
                break;
            case 2:
                setCarCol = Color.blue;
                break;
            case 3:
                setCarCol = Color.yellow;
                break;
            case 4:
                setCarCol = Color.green;
                break;
            case 5:
                setCarCol = Color.gray;
                break;
            default:
                break;
        }

        // Reading .material gives this renderer its own material instance, so each car's colour is
        // independent.
        _renderer.material.color = setCarCol;
        _navAgent.enabled = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 12)
        {
            ResetCar(true);
        }
    }
}
