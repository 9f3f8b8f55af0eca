/*
 * Lets the player drag a rigidbody with the mouse. A press on it grabs it, each frame eases it
 * toward a point 5 units off the surface under the cursor, and release hands it back to physics
 * with a throw taken from its last physics-step movement.
 */
using UnityEngine;

public class DraggableObject : MonoBehaviour
{
    private Rigidbody rb;
    private Collider collider;

    private bool _isGrabbed;

    private float _distance;
    private float _yPos;
    private Vector3 _grabOffset;

    private Vector3 _prevPos;
    private Vector3 _currentPos;
    private Vector3  _deltaPos;

    private Vector3 _targetPos;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
    }

    void Update()
    {
        CheckGrab();
        MoveObject();
    }

    void CheckGrab()
    {
        RaycastHit hit;
        // The hit is not checked. On a miss hit.transform is null, so the grab test below fails.
        Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000);

        if (Input.GetMouseButtonDown(0) && hit.transform == transform)
        {
            _isGrabbed = true;

            // Keeps the grabbed spot's offset from the object's pivot, so the object does not jump
            // to centre on the cursor.
            _grabOffset = hit.transform.position - hit.point;

            _distance = Vector3.Distance(transform.position, Camera.main.transform.position);
        }

        if (Input.GetMouseButtonUp(0) && _isGrabbed)
        {
            _isGrabbed = false;

            rb.isKinematic = false;
            collider.enabled = true;

            // _deltaPos is the move over one FixedUpdate, scaled by 5 as a velocity change.
            // Example: 0.02 units moved adds 0.1 units/s.
            rb.AddForce(_deltaPos * 5, ForceMode.VelocityChange);
        }
    }

    private void FixedUpdate()
    {
        _currentPos = transform.position;
        _deltaPos = _currentPos - _prevPos;
        _prevPos = _currentPos;
    }

    void MoveObject()
    {
        if (_isGrabbed)
        {
            // With the collider off, the cursor ray hits the surface behind the object instead of
            // the object itself.
            rb.constraints = RigidbodyConstraints.FreezePosition;
            collider.enabled = false;

            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000))
            {
                // The target floats 5 units along the hit surface's normal.
                _targetPos = hit.point + hit.normal * 5 + _grabOffset;
            }

            // Covers 2.5% of the remaining distance per frame.
            transform.position = Vector3.Lerp(transform.position, _targetPos, 0.025f);
        }

        else
        {
            rb.constraints = RigidbodyConstraints.None;
            collider.enabled = true; 
        }
    }
}
