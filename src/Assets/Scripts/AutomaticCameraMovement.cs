/*
 * Eases a pivot object and the main camera toward a target view on every physics step. Other code
 * sets AutoPos, AutoRot and AutoDistance. Each FixedUpdate first moves the pivot toward AutoPos,
 * gives the camera AutoRot, and eases the orbit distance toward AutoDistance. It then adds the
 * stored planar movement vector to the pivot, and that vector decays toward zero.
 */
using UnityEngine;

public class AutomaticCameraMovement: MonoBehaviour
{
    Camera _camera;

    [SerializeField] float _distance = 10.0f;
    [SerializeField] float _autoDistance;
    [SerializeField] Vector3 _autoPos;
    [SerializeField] Quaternion _autoRot;
    [SerializeField] Quaternion _cameraDirection;

    float _cameraSpeed = 4.0f;

    private Vector2 _movement;
    private Vector3 _targetPos;
    private bool _movingCameraToPosition;

    public bool MovingCameraToPosition
    {
        get => _movingCameraToPosition;
        set => _movingCameraToPosition = value;
    }
    public Vector3 AutoPos
    {
        get => _autoPos;
        set => _autoPos = value;
    }
    public Quaternion AutoRot
    {
        get => _autoRot;
        set => _autoRot = value;
    }
    public float AutoDistance
    {
        get => _autoDistance;
        set => _autoDistance = value;
    }

    void Start()
    {
        _camera = Camera.main;
    }

    void FixedUpdate()
    {
        CameraMovement();
        MoveCamera();
    }
    void MoveCamera()
    {

        // Zeroing the x and z parts and then normalizing keeps only the turn about the vertical
        // axis, so the pivot moves in the horizontal plane.
        Quaternion direction = _cameraDirection;
        direction.x = direction.z = 0;
        direction = direction.normalized;

        // The speed of 4 divided by 100 gives 0.04 units per physics step for each unit of
        // movement input.
        transform.position += ((direction * Vector3.forward * _movement.y) + (direction * Vector3.right * _movement.x)) * (_cameraSpeed / 100);

        // A lerp factor of 0.025 removes 2.5% of the remaining movement each step, so 1.0 becomes
        // 0.975 and then about 0.951.
        _movement = Vector3.Lerp(_movement, Vector3.zero, 0.025f);
    }
    void CameraMovement()
    {

        // Each step closes 5% of the remaining gap, so a 10-unit gap becomes 9.5 and then 9.025.
        transform.position = Vector3.Lerp(transform.position, _autoPos, 0.05f);
        _camera.transform.rotation = _autoRot;
        _distance = Mathf.Lerp(_distance, _autoDistance, 0.05f);
        // The camera goal sits _distance units behind the pivot along _cameraDirection, and the
        // camera slerps a quarter of the way there each step.
        _targetPos = transform.position + _cameraDirection * Vector3.back * _distance;
        _camera.transform.position = Vector3.Slerp(_camera.transform.position, _targetPos, 0.25f);
    }
}
