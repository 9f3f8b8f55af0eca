/*
 * Sends a NavMeshAgent to a clicked point. While the object is selected, a left click casts a ray
 * from the mouse and stores the hit point as the target. Each frame while moving, it reissues that
 * destination to the agent until the object is within 0.5 units.
 */
using UnityEngine;
using UnityEngine.AI;

public class MoveDestination : MonoBehaviour
{
    private NavMeshAgent agent;

    Camera mainCamera;

    private bool isSelected;
    private bool isMoving;
    private bool isRotating;

    private Vector3 targetPos;
    private Quaternion targetRot = Quaternion.identity;

    RaycastHit hit2;

    public bool IsSelected { get => isSelected; set => isSelected = value; }
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();

        mainCamera = Camera.main;

        isSelected = false;
        isMoving = false;
        isRotating = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isSelected)
        {
            if (Input.GetMouseButtonDown(0))
            {
                HitDestinationPoint();
            }
        }
        // This check does not depend on selection, so deselecting the object mid-route does not
        // stop it.
        if (isMoving == true)
        {
            MoveObject();
        }
    }

    void HitDestinationPoint()
    {
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // No layer mask or distance is given, so the first collider on any raycast-enabled layer
        // sets the target.
        if (Physics.Raycast(ray, out hit))
        {
            targetPos = hit.point;

            isMoving = true;
            isRotating = true;
        }
    }
    void UpdateRotation()
    {
        Vector3 relativePos = targetPos - transform.position;

        // With t set to deltaTime, each frame turns only a small fraction of the way, about 1/60
        // at 60 fps. Translate then moves the object forward at 2 units per second.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(relativePos), 1.0f * Time.deltaTime);
        transform.Translate(0, 0, Time.deltaTime * 2);
        

    }


    void MoveObject()
    {
        // Once the object is within 0.5 units, the destination is no longer reissued and isMoving
        // drops.
        if (Vector3.Distance(targetPos, gameObject.transform.position) >= 0.5f)
        {
            agent.SetDestination(targetPos);
        }
        else
        {
            isMoving = false;
        }
    }
}
