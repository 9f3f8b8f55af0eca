using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using Obdeto;

/// <summary>
/// A worker character.
/// It moves to locations and can dig.
/// </summary>
public class Worker : MonoBehaviour
{
    /// An event that runs at the destination.
    public static UnityAction AtTheDestinationAction;

    // Sound effect of a digging worker, stopped when the worker starts running.
    [Header("Leave empty for non digging workers")]
    [SerializeField] private SoundEffect diggingSound;

    /// <summary>
    /// voiceSound is shared: idle sets its preset to the idle line, and the order line plays on it
    /// once.
    /// </summary>
    [Space]
    [SerializeField] private SoundEffect voiceSound;
    [SerializeField] private SoundEffectPreset receiveOrderVoiceLine;
    [SerializeField] private SoundEffectPreset idleVoiceLine;
    private RepeatSound idleVoiceRepeater;
    /// <summary>
    /// Set on the first run, so the order voice line plays only once per worker.
    /// </summary>
    private bool orderReceived;


    private NavMeshAgent navAgent;

    private Rigidbody rb;

    /// <summary>
    /// Starting position.
    /// </summary>
    private Vector3 startPos;


    private Vector3 _targetPos;
    [SerializeField] private bool _movingToTarget;
    public Vector3 TargetPos {set { _targetPos = value; }}
    public bool MovingToTarget {set { _movingToTarget = value; }}


    private Animator workerAnimator;

    /// <summary>
    /// The state of the worker
    /// </summary>
    private enum WorkerState { Idle, Digging, Run }
    [SerializeField] private WorkerState state;

    private void Awake()
    {
        workerAnimator = GetComponent<Animator>();
        navAgent = GetComponent<NavMeshAgent>();
        rb = GetComponent<Rigidbody>();

        idleVoiceRepeater = GetComponent<RepeatSound>();
    }
    private void Start()
    {
        //Default worker position
        startPos = transform.position;
        ChangeState(state);
    }

    private void Update()
    {
        MoveToTarget();
    }

    /// <summary>
    /// Moves the worker to the desired position by using the NavMesh
    /// </summary>
    private void MoveToTarget()
    {
        // Stopping the agent every frame while not moving keeps it from carrying on along its last
        // path.
        if (!_movingToTarget)
        {
            navAgent.isStopped = true;
            return;
        }

        // Within 2 units counts as arrived. Arrival stops movement, returns the worker to idle and
        // raises the event once.
        if (Vector3.Distance(_targetPos, transform.position) > 2f)
        {
            navAgent.isStopped = false;
            navAgent.destination = _targetPos;
            ChangeState(WorkerState.Run);
        }
        else
        {
            _movingToTarget = false;
            ChangeState(WorkerState.Idle);
            // The event is static, so every listener hears any worker's arrival.
            AtTheDestinationAction?.Invoke();
        }
    }

    /// <summary>
    /// Changes the state of the worker and plays the right animation.
    /// </summary>
    /// <param name="workerState"></param>
    private void ChangeState(WorkerState workerState)
    {
        string animName = "";
        switch (workerState)
        {
            case WorkerState.Idle:
                animName = "idle";
                voiceSound.preset = idleVoiceLine;
                idleVoiceRepeater.ToggleRepeat(true, voiceSound, idleVoiceLine);
                break;

            //Only Digger-worker
            case WorkerState.Digging:
                animName = "digging";
                idleVoiceRepeater.ToggleRepeat(false, null, null);

                break;
            case WorkerState.Run:
                animName = "run";
                idleVoiceRepeater.ToggleRepeat(false, null, null);

                // Only digging workers have a digging sound; the others leave it empty.
                if (diggingSound != null)
                {
                    diggingSound.StopSoundEffect();
                }

                if (voiceSound != null && receiveOrderVoiceLine != null && orderReceived == false)
                {
                    voiceSound.PlaySoundEffect(receiveOrderVoiceLine);
                    orderReceived = true;
                }

                break;

        }
        // Called on every state change, including every frame while running.
        workerAnimator.Play(animName);
    }

    public void ResetPosition()
    {
        // Warp moves the agent without pathing. The target and the moving flag stay as they were.
        navAgent.Warp(startPos);
    }
}
