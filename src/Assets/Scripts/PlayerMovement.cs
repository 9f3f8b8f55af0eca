/*
 * Moves a camera rig over the ground and keeps the main camera on an orbit around it. Input
 * arrives through the public properties and UpdateMouseDirection. Each Update turns that input
 * into speed, movement, rotation and zoom, in that order, and then places the camera from the
 * rig's position, the orbit rotation and the distance. Mouse delta and zoom are consumed in the
 * frame they are read, while move direction and sprint stay set until changed.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private Camera _camera;

    [SerializeField]
    private float _edgeThreshold = 10f;

    [SerializeField]
    private float _distance = 10f;
    private float _mouseSensitivity = 1f;

    [SerializeField]
    private Quaternion _cameraDirection = Quaternion.Euler(45f, 0f, 0f);

    [SerializeField]
    private float _sprintMultiplier = 2f;

    private float _cameraSpeed = 4f;
    private float _targetSpeed = 4f;

    private Vector2 _edgeMovement;

    private Vector2 _moveDirection;
    private Vector2 _mousePos;
    private Vector2 _mouseDelta;
    private float _currentZoom;
    private bool _sprint;

    public Vector2 MoveDirection { get => _moveDirection; set => _moveDirection = value; }
    public Vector2 MousePos { get => _mousePos; set => _mousePos = value; }
    public Vector2 MouseDelta { get => _mouseDelta; set => _mouseDelta = value; }
    public float CurrentZoom { get => _currentZoom; set => _currentZoom = value; }
    public bool Sprint { get => _sprint; set => _sprint = value; }

    public Quaternion CameraRotation { get => _cameraDirection; }
    public float Distance { get => _distance; }

    void Start()
    {
        _camera = Camera.main;
        _mouseSensitivity = PlayerPrefs.GetFloat("MouseSensitivity", 1f);
    }

    void Update()
    {
        CalculateSpeed();
        MoveCamera();

        HandleMouseInput();

        UpdateCameraTransform();
    }

    /// <summary>
    /// Edge scrolling: a move toward the screen edge the mouse is at, none while rotating.
    /// </summary>
    public void UpdateMouseDirection(bool middleMouseDown)
    {
        Vector2 screenSize = new Vector2(Screen.width, Screen.height);
        // The threshold is a percentage of the screen: 10 on 1920x1080 gives a 192 by 108 margin.
        Vector2 edgePos = screenSize * (_edgeThreshold / 100f);

        _edgeMovement = Vector2.zero;

        if (middleMouseDown)
            return;

        if (_mousePos.x < edgePos.x || _mousePos.y < edgePos.y || _mousePos.x > screenSize.x - edgePos.x || _mousePos.y > screenSize.y - edgePos.y)
            _edgeMovement = -((screenSize / 2 - _mousePos).normalized);

        float xPos = _mousePos.x < screenSize.x / 2 ? edgePos.x - _mousePos.x : _mousePos.x + edgePos.x - screenSize.x;
        float yPos = _mousePos.y < screenSize.y / 2 ? edgePos.y - _mousePos.y : _mousePos.y + edgePos.y - screenSize.y;
        // Scales the move by how far the mouse is into the margin, from 0 to 1 on each axis. With
        // x = 96 on a 1920 screen, xPos = 192 - 96 = 96, which scales to 0.5. With y = 540, yPos =
        // -432, which clamps to 0, giving a magnitude of 0.5.
        Vector2 speedScalar = new Vector2(Mathf.Clamp(xPos / edgePos.x, 0f, 1f), Mathf.Clamp(yPos / edgePos.y, 0f, 1f));

        _edgeMovement *= speedScalar.magnitude;
    }

    void CalculateSpeed()
    {
        // Lerp clamps its factor, so a distance of 10 or more gives 50, and a distance of 1 gives
        // 9.5.
        float calcSpeed = Mathf.Lerp(5f, 50f, _distance / 10f);

        _targetSpeed = _sprint ? calcSpeed * _sprintMultiplier : calcSpeed;

        // Eases 2.5% of the way toward the target speed on each Update.
        _cameraSpeed = Mathf.Lerp(_cameraSpeed, _targetSpeed, 0.025f);
    }

    void MoveCamera()
    {
        Vector2 movement = _edgeMovement;

        // A nonzero move axis replaces edge movement on that axis only.
        if (_moveDirection.x != 0)
            movement.x = _moveDirection.x;
        if (_moveDirection.y != 0)
            movement.y = _moveDirection.y;

        Quaternion camQuat = _cameraDirection;
        // With no roll, zeroing x and z leaves only the yaw, so forward stays level whatever the
        // pitch.
        camQuat.x = camQuat.z = 0;
        camQuat = camQuat.normalized;
        transform.position += ((camQuat * Vector3.forward) * movement.y + (camQuat * Vector3.right) * movement.x) *
            (_cameraSpeed / 100f);
    }

    void HandleMouseInput()
    {
        if (_mouseDelta != Vector2.zero)
        {
            Vector3 eulerRot = _cameraDirection.eulerAngles;
            eulerRot.x -= _mouseDelta.y * _mouseSensitivity;
            eulerRot.y += _mouseDelta.x * _mouseSensitivity;
            // Keeps the pitch between 25 and 89.9 degrees.
            eulerRot.x = Mathf.Clamp(eulerRot.x, 25.0f, 89.9f);
            _cameraDirection = Quaternion.Euler(eulerRot);

            // The delta is used once
            _mouseDelta = Vector2.zero;
        }

        _distance -= _currentZoom;
        // A positive zoom moves in; the distance stays between 1 and 100.
        _distance = Mathf.Clamp(_distance, 1f, 100f);
        _currentZoom = 0f;
    }

    void UpdateCameraTransform()
    {
        // Sets the camera back from the rig along the orbit rotation by the distance.
        _camera.transform.position = transform.position + _cameraDirection * Vector3.back * _distance;

        Vector3 camLookPos = Vector3.Normalize(transform.position - _camera.transform.position);
        Quaternion camLookRot = Quaternion.LookRotation(camLookPos, Vector3.up);
        _camera.transform.rotation = camLookRot;
    }
}
