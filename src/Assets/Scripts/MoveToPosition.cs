/*
 * Drives the inherited wheel physics toward a clicked terrain point. A left click on layer 9 while
 * selected sets TargetPos and the agent's destination. Each physics step while moving runs Drive,
 * Steer, Accelerate, wheel pose updates and Braking in that order.
 */
using UnityEngine;
using UnityEngine.AI;

public class MoveToPosition : CarController
{
    Camera mainCamera;

    private int terrainLayerMask;

    // Start is called before the first frame update
    void Start()
    {
        IsSelected = false;
        IsMoving = false;
        IsBraking = false;

        Agent = GetComponent<NavMeshAgent>();
        Rbody = GetComponent<Rigidbody>();

        // With both flags off, the NavMeshAgent no longer moves or turns the transform, so the
        // Rigidbody and wheel colliders control the car's motion.
        Agent.updatePosition = false;
        Agent.updateRotation = false;

        mainCamera = Camera.main;

        terrainLayerMask = 1 << 9;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsSelected == true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit, 100f, terrainLayerMask))
                {
                    TargetPos = hit.point;
                    IsMoving = true;
                    Agent.SetDestination(TargetPos);
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (IsMoving == true)
        {
            // Drive runs first so that Accelerate and Braking in the same step use the braking
            // flag it has just set.
            Drive();
            Steer();
            Accelerate();
            UpdateWheelPoses();
            Braking();

        }
    }

    public override void Drive()
    {
        // Within 3 units, IsMoving goes false and IsBraking goes true. Braking later in this step
        // still applies the brakes, and they stay on because FixedUpdate stops calling these
        // steps.
        if (Vector3.Distance(Agent.transform.position, TargetPos) < 3.0f)
        {
            IsMoving = false;
            IsBraking = true;
        }
        else
        {
            IsBraking = false;
        }
    }
}
