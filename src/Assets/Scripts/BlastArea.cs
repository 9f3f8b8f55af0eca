/*
 * Stores one task object with its game objects and reports whether any of those objects lies
 * inside the blast collider. One of the setters must run for a task object before it is checked.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlastArea : MonoBehaviour
{
    [SerializeField] Collider blastAreaCollider;

    private TaskObject taskObject;
    private List<GameObject> taskGameObjectList;
    private GameObject taskGameObject;

    private bool check;

    public bool CheckIfObjectIsInsideArea(TaskObject taskObject)
    {
        // Any task object other than the one last set gives false. The test uses the collider's
        // axis-aligned bounds and each object's pivot position only.
        if (this.taskObject == taskObject)
        {
            foreach (GameObject obj in taskGameObjectList)
            {
                if (blastAreaCollider.bounds.Contains(obj.transform.position))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void SetTaskObjects(TaskObject taskOb, List<GameObject> list)
    {
        taskObject = taskOb;
        taskGameObjectList = list;

        check = true;
    }
    public void SetTaskObject(TaskObject taskOb, GameObject ob)
    {
        taskObject = taskOb;
        taskGameObject = ob;
        // Wrapping the single object in a list lets the check handle both setters the same way.
        taskGameObjectList = new List<GameObject> { ob };

        check = true;
    }
}
