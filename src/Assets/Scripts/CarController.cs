/*
 * Provides shared driving steps for wheeled vehicles guided by a NavMeshAgent, which subclasses
 * assign through Rbody and Agent. Steer turns the front wheels toward the agent's position.
 * Accelerate applies motor torque to all four wheels below a speed cap. Braking sets or clears
 * brake torque on all four wheels. UpdateWheelPoses copies the collider poses onto the visible
 * wheel meshes. AgentNavigation and Drive are empty virtual hooks that subclasses override.
 * StopCar lets outside code set the braking flag of one chosen car.
 */
using UnityEngine;
using UnityEngine.AI;

public class CarController : MonoBehaviour
{
    private Rigidbody rbody;
    public Rigidbody Rbody { get => rbody; set => rbody = value; }

    private NavMeshAgent agent;
    public NavMeshAgent Agent { get => agent; set => agent = value; }

    [SerializeField]
    private GameObject agentPrefab;
    public GameObject AgentPrefab { get => agentPrefab; set => agentPrefab = value; }

    [SerializeField]
    private WheelCollider frontLeftWheel;

    [SerializeField]
    private WheelCollider frontRightWheel;

    [SerializeField]
    private WheelCollider rearLeftWheel;

    [SerializeField]
    private WheelCollider rearRightWheel;

    [SerializeField]
    private Transform frontLeftWheelMesh;

    [SerializeField]
    private Transform frontRightWheelMesh;

    [SerializeField]
    private Transform rearLeftWheelMesh;

    [SerializeField]
    private Transform rearRightWheelMesh;

    [SerializeField]
    private float maxSteerAngle = 45f;

    [SerializeField]
    private float motorForce = 100f;

    [SerializeField]
    private float maxSpeed = 150f;

    [SerializeField]
    private float maxBrakeTorque = 150f;

    private float currentSpeed;
    
    private bool isSelected;
    public bool IsSelected { get => isSelected; set => isSelected = value; }

    private bool isMoving;
    public bool IsMoving { get => isMoving; set => isMoving = value; }

    [SerializeField]
    private bool isBraking;
    public bool IsBraking { get => isBraking; set => isBraking = value; }

    /// <summary>
    /// Scales motorForce in Accelerate, so a value of 1 applies the full motorForce to each wheel.
    /// </summary>
    private float velocity = 1f;

    private Vector3 targetPos;
    public Vector3 TargetPos { get => targetPos; set => targetPos = value; }

    [SerializeField]
    private Vector3 centerOfMass;
    public Vector3 CenterOfMass { get => centerOfMass; }

    void Start()
    {

    }

    public virtual void AgentNavigation()
    {
        
    }
    public virtual void Drive()
    {
        
    }

    public void Steer()
    {
        // Puts the agent's position in the car's local space, where x points sideways and z points
        // forward.
        Vector3 nextWayPoint = transform.InverseTransformPoint(agent.transform.position);
        // The bearing in degrees is scaled by 0.01, so an agent 45° to the right gives 0.45 and a
        // steer angle of 0.45 × 45 = 20.25°. Any bearing of 100° or more reaches full lock.
        float newSteer = Mathf.Clamp(Mathf.Atan2(nextWayPoint.x, nextWayPoint.z) * Mathf.Rad2Deg * 0.01f, -1f, 1f) * Mathf.Sign(currentSpeed);
        frontLeftWheel.steerAngle = Mathf.Clamp(newSteer, -1f, 1f) * maxSteerAngle;
        frontRightWheel.steerAngle = Mathf.Clamp(newSteer, -1f, 1f) * maxSteerAngle;
    }

    public void Accelerate()
    {
        // Multiplying by 3.6 turns metres per second into kilometres per hour before rounding, so
        // 10 m/s gives 36, and maxSpeed is compared in those units.
        currentSpeed = Mathf.RoundToInt(rbody.velocity.magnitude * 3.6f);

        // Motor torque is cut to zero at or above maxSpeed and whenever the car is braking, so the
        // car then only coasts or brakes.
        if (currentSpeed < maxSpeed && !isBraking)
        {
            frontLeftWheel.motorTorque =  motorForce * velocity;
            frontRightWheel.motorTorque = motorForce * velocity;
            rearLeftWheel.motorTorque = motorForce * velocity;
            rearRightWheel.motorTorque = motorForce * velocity;
        }
        else
        {
            frontLeftWheel.motorTorque = 0;
            frontRightWheel.motorTorque = 0;
            rearLeftWheel.motorTorque = 0;
            rearRightWheel.motorTorque = 0;
        }
    }

    public void UpdateWheelPoses()
    {
        // Each mesh is optional, and a missing mesh skips only that wheel.
        if(frontRightWheelMesh != null)
        {
            UpdateWheelPose(frontRightWheel, frontRightWheelMesh);
        }
        if (frontLeftWheelMesh != null)
        {
            UpdateWheelPose(frontLeftWheel, frontLeftWheelMesh);
        }
        if (rearLeftWheelMesh != null)
        {
            UpdateWheelPose(rearLeftWheel, rearLeftWheelMesh);
        }
        if (rearRightWheelMesh != null)
        {
            UpdateWheelPose(rearRightWheel, rearRightWheelMesh);
        }
    }

    public void UpdateWheelPose(WheelCollider collider, Transform wheelTransform)
    {
        Vector3 pos = wheelTransform.position;
        Quaternion rot = wheelTransform.rotation;

        // GetWorldPose overwrites both values, so the mesh takes the collider's simulated position
        // and rotation, including suspension travel and spin.
        collider.GetWorldPose(out pos, out rot);

        wheelTransform.rotation = rot;
        wheelTransform.position = pos;
    }

    public void Braking()
    {
        // The zero branch is needed because brake torque stays on a WheelCollider until it is set
        // again.
        if (isBraking)
        {
            rearLeftWheel.brakeTorque = maxBrakeTorque;
            rearRightWheel.brakeTorque = maxBrakeTorque;
            frontLeftWheel.brakeTorque  = maxBrakeTorque;
            frontRightWheel.brakeTorque = maxBrakeTorque;
        }
        else
        {
            rearLeftWheel.brakeTorque = 0f;
            rearRightWheel.brakeTorque = 0;
            frontLeftWheel.brakeTorque = 0f;
            frontRightWheel.brakeTorque = 0f;
        }
    }

    public void StopCar(GameObject gameObject, bool stop)
    {
        // Comparing instance IDs means only the car whose own GameObject is passed changes its
        // braking flag; every other car ignores the call.
        if (gameObject.GetInstanceID() == transform.gameObject.GetInstanceID())
        {
            isBraking = stop;
        }
    }
}
