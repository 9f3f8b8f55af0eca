/*
 * Drives a patrol car behind a NavMeshAgent that is spawned as a separate object and loops through
 * a PatrolPoints list. Each frame, navigation moves the agent and advances the waypoint index,
 * then steering, acceleration and braking run in that order. The agent stops whenever it gets too
 * far from the car. While the component is enabled, StopCar is subscribed to the global stop
 * event.
 */
using UnityEngine;
using UnityEngine.AI;

public class Patrol : CarController
{
    [SerializeField] private PatrolPoints patrolPoints;
    [SerializeField] private float agentDistanceToCar;
    [SerializeField] private float agentDistanceToWP;

    int currentWP;

    private void Start()
    {
        IsSelected = false;
        IsMoving = false;
        IsBraking = false;

        // The agent lives on its own spawned object at the car's position and rotation, not on the
        // car.
        GameObject go = Instantiate(AgentPrefab, transform.position, transform.rotation);
        Agent = go.GetComponent<NavMeshAgent>();
        Rbody = GetComponent<Rigidbody>();

        Rbody.centerOfMass = CenterOfMass;
    }

    private void Update()
    {
        AgentNavigation();
        Steer();
        Accelerate();
        Braking();
    }

    /// <summary>
    /// The subscription lasts only while the component is enabled, so a disabled car no longer
    /// receives stop requests.
    /// </summary>
    private void OnEnable()
    {
        StopObject.StopGameObjectAction += StopCar;
    }

    private void OnDisable()
    {
        StopObject.StopGameObjectAction -= StopCar;
    }

    public override void AgentNavigation()
    {
        // If the agent is more than agentDistanceToCar from the car, it halts until the car closes
        // the gap.
        if (Vector3.Distance(Agent.transform.position, transform.position) > agentDistanceToCar)
        {
            Agent.isStopped = true;
        }
        else
        {
            Agent.isStopped = false;

            Agent.SetDestination(patrolPoints.Waypoints[currentWP].position);

            if (Vector3.Distance(Agent.transform.position, patrolPoints.Waypoints[currentWP].position) < agentDistanceToWP)
            {
                // Wraps past the last waypoint; with 4 waypoints the index runs 0, 1, 2, 3, 0. An
                // empty list throws at the SetDestination call.
                if (currentWP == patrolPoints.Waypoints.Count - 1)
                {
                    currentWP = 0;
                }
                else
                {
                    currentWP = currentWP + 1;
                }
            }
        }
    }

    /// <summary>
    /// Advances currentWP with the same reach-and-wrap rule as AgentNavigation, without setting a
    /// destination.
    /// </summary>
    public override void Drive()
    {
        if (Vector3.Distance(Agent.transform.position, patrolPoints.Waypoints[currentWP].position) < agentDistanceToWP)
        {
            if (currentWP == patrolPoints.Waypoints.Count - 1)
            {
                currentWP = 0;
            }
            else
            {
                currentWP = currentWP + 1;
            }
        }
    }
}
