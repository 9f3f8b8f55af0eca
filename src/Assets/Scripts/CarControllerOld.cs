/*
 * Drives a wheeled car toward a clicked point on the terrain. While the car is selected, a left
 * click casts a ray from the mouse against layer 9 within 100 units and stores the hit point as
 * the target. On each physics step while moving, it steers the front wheels toward that target and
 * drives the front wheels unless braking. It then matches two shared wheel transforms to their
 * colliders. Outside code selects the car through IsSelected.
 */
using UnityEngine;
using UnityEngine.AI;

public class CarControllerOld : MonoBehaviour
{
    private float horizontalInput;
    private float verticalInput;
    private float steeringAngle;

    [SerializeField] private WheelCollider frontDriverWheel;
    [SerializeField] private WheelCollider frontPassengerWheel;
    [SerializeField] private WheelCollider rearDriverWheel;
    [SerializeField] private WheelCollider rearPassengerWheel;
    [SerializeField] private Transform frontWheels;
    [SerializeField] private Transform rearWheels;
    [SerializeField] private float maxSteerAngle = 30;
    [SerializeField] private float motorForce = 100;
    private NavMeshAgent agent;

    private bool isSelected;
    private bool isMoving;
    [SerializeField] private bool isBraking;


    private float speed = 5;
    private float maxSpeed = 100;

    private float maxBrakeTorque = 1000;

    Camera mainCamera;

    private Vector3 targetPos;

    private int terrainLayerMask;

    private Vector3 lookAtTarget;
    private Quaternion carRot;

    public bool IsSelected { get => isSelected; set => isSelected = value; }

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;

        isSelected = false;
        isMoving = false;
        isBraking = false;

        // A bit mask that matches layer 9 only.
        terrainLayerMask = 1 << 9;
    }

    // Update is called once per frame
    void Update()
    {
        if (isSelected == true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                // A click that misses the terrain layer leaves the earlier target and moving state
                // unchanged.
                if (Physics.Raycast(ray, out hit, 100f, terrainLayerMask))
                {
                    targetPos = hit.point;
                    isMoving = true;
                }
            }
        }
    }
    
    void FixedUpdate()
    {
        if (isMoving == true)
        {
            Steer();
            Accelerate();
            UpdateWheelPoses();
            CheckDistance();
        }
    }
    void GetInput()
    {
        horizontalInput = Input.GetAxis("Horizontal");
        verticalInput = Input.GetAxis("Vertical");
    }

    void Steer()
    {
        Vector3 localTargetPos = transform.InverseTransformPoint(targetPos);
        // x divided by the distance is the sine of the sideways bearing, so a target 45° to the
        // right gives about 0.707 and a steer angle of about 21.2°, and a target straight to the
        // side gives the full 30°.
        float steer = localTargetPos.x / localTargetPos.magnitude * maxSteerAngle;

        frontDriverWheel.steerAngle = steer;
        frontPassengerWheel.steerAngle = steer;
    }

    void Accelerate()
    {
        if (isBraking == false)
        {
            frontDriverWheel.motorTorque = motorForce * 1.0f;
            frontPassengerWheel.motorTorque = motorForce * 1.0f;
        }
        else
        {
            frontDriverWheel.motorTorque = 0;
            frontPassengerWheel.motorTorque = 0;
        }
    }

    void UpdateWheelPoses()
    {
        // One collider drives each shared transform: the front passenger wheel drives the front
        // pair and the rear driver wheel drives the rear pair.
        UpdateWheelPose(frontPassengerWheel, frontWheels);
        UpdateWheelPose(rearDriverWheel, rearWheels);
    }

    void UpdateWheelPose(WheelCollider collider, Transform wheelTransform)
    {
        Vector3 _pos = wheelTransform.position;
        Quaternion _quat = wheelTransform.rotation;

        collider.GetWorldPose(out _pos, out _quat);

        // Only the rotation is applied, so the wheel transforms keep their place under the body.
        wheelTransform.rotation = _quat;
    }

    void CheckDistance()
    {
        float distance = Vector3.Distance(this.transform.position, targetPos);
    }
    void Braking()
    {
        if (isBraking == true)
        {
            // Only the rear wheels get brake torque.
            rearDriverWheel.brakeTorque = maxBrakeTorque;
            rearPassengerWheel.brakeTorque = maxBrakeTorque;
        }
        else
        {
            rearDriverWheel.brakeTorque = 0;
            rearPassengerWheel.brakeTorque = 0;
        }
    }

    void Move()
    {
        // MoveTowards steps at most speed × deltaTime, which is 5 units per second, and movement
        // ends once the car is within 0.5 units of the target.
        transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);

        if (Vector3.Distance(targetPos, transform.position) < 0.5f)
        {
            isMoving = false;
        }
    }
}
