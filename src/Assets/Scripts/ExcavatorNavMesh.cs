/*
 * Drives an excavator through a queue of TaskObjects. It heads to the first object of the first
 * queued task and, once within 15 units, runs DoTask. DoTask waits 1 s, calls ExecuteTaskDelayed,
 * waits 0.5 s, then dequeues. With an empty queue it returns to its starting position. Speed
 * relative to agent speed feeds a CrossfadeSound controller each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Obdeto;

public class ExcavatorNavMesh : MonoBehaviour
{
    NavMeshAgent _navAgent;

    List<TaskObject> _taskObjects;

    bool _doingTask;

    Vector3 _defaultPos;

    private AudioSource audioSource;
    private float _pitch;
    private float _volume;
    private CrossfadeSound faderScript;

    void Start()
    {
        _navAgent = GetComponent<NavMeshAgent>();

        _taskObjects = new List<TaskObject>();
        _defaultPos = transform.position;

        audioSource = GetComponentInChildren<AudioSource>();
        faderScript = GetComponent<CrossfadeSound>();
    }

    void Update()
    {
        MoveToDestination();
        SetAudioSettings();
    }

    void UpdateRotation()
    {
        RaycastHit surfaceHit;
        Physics.Raycast(transform.position, Vector3.down, out surfaceHit, 5.0f);

        Quaternion surfaceRot = Quaternion.FromToRotation(Vector3.up, surfaceHit.normal);
        Quaternion transRot = Quaternion.LookRotation(transform.forward);

        transform.rotation = Quaternion.Lerp(transform.rotation, surfaceRot * transRot, 0.1f);
    }

    void MoveToDestination()
    {
        if (_taskObjects.Count > 0)
        {
            // While a task runs the destination is its own position, which holds it in place.
            _navAgent.SetDestination(_doingTask ?
                transform.position
                :
                _taskObjects[0].TaskObjectList[0].transform.position);

            // _doingTask guards against starting a second coroutine for the same task. The first
            // task's TaskObjectList must hold at least one entry.
            if (Vector3.Distance(transform.position, _taskObjects[0].TaskObjectList[0].transform.position) < 15f && !_doingTask)
            {
                _doingTask = true;
                StartCoroutine(DoTask());
            }
        }
        else
        {
            _navAgent.SetDestination(_defaultPos);
        }
    }

    private void SetAudioSettings()
    {
        var pitchScalar = _navAgent.velocity.magnitude / _navAgent.speed;
        faderScript.faderControllerValue = pitchScalar;
    }

    IEnumerator DoTask()
    {
        yield return new WaitForSeconds(1f);
        _taskObjects[0].ExecuteTaskDelayed();

        yield return new WaitForSeconds(0.5f);

        // Only after this removal can the next queued task start.
        _taskObjects.RemoveAt(0);
        _doingTask = false;
    }

    /// <summary>
    /// The same object added twice is queued and executed twice.
    /// </summary>
    public void AddTaskObject(TaskObject obj)
    {
        _taskObjects.Add(obj);
    }
}
