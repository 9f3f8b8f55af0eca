/*
 * Drives a strategy-style camera rig in which this object is a pivot that moves across the ground
 * and a separate camera orbits it at _distance behind along _cameraDirection. Each frame Update
 * does nothing while locked, eases toward AutoPos and AutoDistance while MovingCameraToPosition is
 * set, and otherwise runs speed, edge-scroll or keyboard panning, pivot movement, mouse orbit and
 * zoom, then camera placement, in that order. _movement, _cameraSpeed, _distance, _cameraDirection
 * and _targetPos are shared state passed between these steps. Nothing in this class clears
 * MovingCameraToPosition, so the caller must reset it to return control to the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMovement : MonoBehaviour
{
    [SerializeField]
    private Camera _camera;

    [SerializeField]
    private float _edgeThreshold = 10f;
    Vector2 _screenSize;

    [SerializeField]
    float _distance = 10f;
    [SerializeField]
    float _mouseSensitivity = 5f;

    [SerializeField]
    float _autoDistance;
    [SerializeField]
    Vector3 _autoPos;

    [SerializeField]
    Quaternion _cameraDirection;
    Vector2 _edgePos;
    Vector2 _movement;

    float _cameraSpeed = 4f;
    float _targetSpeed = 4f;

    Vector3 _targetPos;

    [SerializeField]
    private bool _lockCamera;
    private bool _movingCameraToPosition;

    public bool LockCamera { get => _lockCamera; set => _lockCamera = value; }
    public bool MovingCameraToPosition { get => _movingCameraToPosition; set => _movingCameraToPosition = value; }

    public Vector3 AutoPos { get => _autoPos; set => _autoPos = value; }
    public float AutoDistance { get => _autoDistance; set => _autoDistance = value; }
    public float Distance { get => _distance; }

    void Start()
    {
        _screenSize = new Vector2(Screen.width, Screen.height);
        // Screen-space margin that triggers edge scrolling, as a percentage of screen size:
        // 1920x1080 with a threshold of 10 gives a 192x108 pixel margin. Screen size is read once
        // here, so a later resize keeps the old values.
        _edgePos = _screenSize * (_edgeThreshold / 100f);
    }

    void Update()
    {
        if (_lockCamera) return;

        if (_movingCameraToPosition)
        {
            AutomaticCameraMovement();
            return;
        }

        CalculateSpeed();

        ScrollEdges();
        MoveCamera();

        HandleMouseInput();
        RaiseLowerCamera();

        UpdateCameraTransform();
    }

    void CalculateSpeed()
    {
        // Lerp clamps its factor to 0..1, so a distance of 1 gives 5 + 45 * 0.1 = 9.5 and any
        // distance of 10 or more gives 50.
        float calcSpeed = Mathf.Lerp(5f, 50f, _distance / 10f);

        // Heavily reduce speed when holding down middle mouse without keyboard input
        if(Input.GetMouseButton(2) && Input.GetAxis("Horizontal") == 0f && Input.GetAxis("Vertical") == 0f)
        {
            _targetSpeed = 0f;
        }
        else
        {
            _targetSpeed = calcSpeed;
        }

        // Speed eases 2.5% of the gap per frame toward the target, so stopping or speeding up is
        // gradual rather than instant.
        _cameraSpeed = Mathf.Lerp(_cameraSpeed, _targetSpeed, 0.025f);
    }

    void ScrollEdges()
    {
        Vector2 mousePos = Input.mousePosition;

        if(Input.GetMouseButton(2) == false)
        {
            // The direction points from the screen centre toward the mouse. Outside the margin
            // _movement is not reassigned here.
            if (mousePos.x < _edgePos.x || mousePos.y < _edgePos.y || mousePos.x > _screenSize.x - _edgePos.x || mousePos.y > _screenSize.y - _edgePos.y)
                _movement = -((_screenSize / 2 - mousePos).normalized);
        }

        float xPos = mousePos.x < _screenSize.x / 2 ? _edgePos.x - mousePos.x : mousePos.x + _edgePos.x - _screenSize.x;
        float yPos = mousePos.y < _screenSize.y / 2 ? _edgePos.y - mousePos.y : mousePos.y + _edgePos.y - _screenSize.y;
        // Each axis becomes 0 at the inner edge of the margin and 1 at the screen edge: with a 192
        // px margin, a mouse at x = 96 gives (192 - 96) / 192 = 0.5. Anywhere in the interior both
        // axes clamp to 0, which zeroes _movement. In a corner the magnitude can reach about 1.41.
        Vector2 speedScalar = new Vector2(Mathf.Clamp(xPos / _edgePos.x, 0f, 1f), Mathf.Clamp(yPos / _edgePos.y, 0f, 1f));

        _movement *= speedScalar.magnitude;

        // Keyboard axes replace the edge-scroll value per axis, so keys take priority over the
        // mouse.
        if (Input.GetAxis("Horizontal") != 0)
            _movement.x = Input.GetAxis("Horizontal");
        if (Input.GetAxis("Vertical") != 0)
            _movement.y = Input.GetAxis("Vertical");
    }

    void MoveCamera()
    {
        Quaternion camQuat = _cameraDirection;
        // Clearing x and z leaves only rotation about the vertical axis, so panning stays level
        // whatever the pitch. The normalize is needed because dropping components leaves a
        // non-unit quaternion.
        camQuat.x = camQuat.z = 0;
        camQuat = camQuat.normalized;
        // At full input and a speed of 50, the pivot moves 0.5 units per frame.
        transform.position += ((camQuat * Vector3.forward) * _movement.y + (camQuat * Vector3.right) * _movement.x) *
            (_cameraSpeed / 100f);

        _movement = Vector3.Lerp(_movement, Vector3.zero, 0.025f);
    }

    void AutomaticCameraMovement()
    {
        // Both the pivot and the distance close 5% of the remaining gap each frame, so they
        // approach the target without ever landing on it exactly.
        transform.position = Vector3.Lerp(transform.position, _autoPos, 0.05f);
        _distance = Mathf.Lerp(_distance, _autoDistance, 0.05f);

        _targetPos = transform.position + _cameraDirection * Vector3.back * _distance;
        _camera.transform.position = Vector3.Slerp(_camera.transform.position, _targetPos, 0.25f);
    }

    void HandleMouseInput()
    {
        if (Input.GetMouseButton(2))
        {
            Vector3 eulerRot = _cameraDirection.eulerAngles;
            eulerRot.x -= Input.GetAxis("Mouse Y") * _mouseSensitivity;
            eulerRot.y += Input.GetAxis("Mouse X") * _mouseSensitivity;
            // Pitch is limited to 25–89.9 degrees so the camera stays above the pivot looking down
            // and never reaches straight down.
            eulerRot.x = Mathf.Clamp(eulerRot.x, 25.0f, 89.9f);
            _cameraDirection = Quaternion.Euler(eulerRot);

            // The cursor stays locked while the middle button is held and is released on the frame
            // the button comes up.
            Cursor.lockState = CursorLockMode.Locked;
        }

        if (Input.GetMouseButtonUp(2))
        {
            Cursor.lockState = CursorLockMode.None;
        }

        // Each scroll notch up moves one unit closer, clamped between 1 and 100.
        _distance -= Input.mouseScrollDelta.y;
        _distance = Mathf.Clamp(_distance, 1f, 100f);
    }

    void RaiseLowerCamera()
    {
    }

    void UpdateCameraTransform()
    {
        RaycastHit hit;

        // Casts from the pivot back toward the camera's orbit point to detect anything between
        // them.
        Physics.Raycast(transform.position, _cameraDirection * Vector3.back, out hit, _distance);

        if (hit.transform != null)
        {
            // Takes the hit object's Y scale plus its Y position as a rough top height. Only a
            // camera below that height is pulled in front of the surface, offset one unit along
            // the hit normal.
            float y = hit.transform.GetComponent<Collider>().transform.localScale.y + hit.transform.position.y;
            if (_camera.transform.position.y < y)
                _targetPos = hit.point + hit.normal;
            else
                _targetPos = transform.position + _cameraDirection * Vector3.back * _distance;
        }
        else
        {
            _targetPos = transform.position + _cameraDirection * Vector3.back * _distance;
        }

        // Raise/Lower camera
        if (Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.E))
        {
            int keyPress = 0;
            if (Input.GetKey(KeyCode.Q)) keyPress = -1;
            else if (Input.GetKey(KeyCode.E)) keyPress = 1;

            // Q or E shifts a virtual camera position 0.4 units down or up. The pitch and distance
            // are then recomputed from that point toward the pivot.
            Vector3 origin = _camera.transform.position + Vector3.up * keyPress / 2.5f;

            Vector3 dir = Vector3.Normalize(transform.position - origin);
            Vector3 euler = Quaternion.LookRotation(dir).eulerAngles;
            euler.x = Mathf.Clamp(euler.x, 25f, 89.9f);
            _cameraDirection = Quaternion.Euler(euler);

            // At the clamped minimum pitch of 25 degrees the distance is left unchanged, so
            // holding Q there does not keep pulling the camera in.
            if (euler.x > 25f)
            {
                _distance = Vector3.Distance(transform.position, origin);
                _distance = Mathf.Clamp(_distance, 1f, 100f);
            }               
        }

        // The camera closes 25% of the gap to the target each frame and then always faces the
        // pivot.
        _camera.transform.position = Vector3.Slerp(_camera.transform.position, _targetPos, 0.25f);

        Vector3 camLookPos = Vector3.Normalize(transform.position - _camera.transform.position);
        Quaternion camLookRot = Quaternion.LookRotation(camLookPos, Vector3.up);
        _camera.transform.rotation = camLookRot;
    }
}
