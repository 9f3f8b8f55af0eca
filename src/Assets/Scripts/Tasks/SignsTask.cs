/*
 * A sign that the blast can knock over and that must be moved into a target area. ExecuteCorrect
 * puts the task into Move mode. TaskMoveCompleted then completes the task once the sign is no
 * longer being dragged and sits inside the first target's collider bounds. Update freezes the
 * rigidbody once the completed sign stands upright on the ground.
 */
using UnityEngine;

public class SignsTask : TaskObject
{
    private int layerMask;
    private bool isGrounded = true;

    public override void TaskMoveCompleted()
    {
        if (_dragObject)
            return;
        if (TargetObjectList[0].ObjectCollider.bounds.Contains(transform.position) && !CompletedCorrectly) {
            CompletedCorrectly = true;
            DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
        }
    }
    
    private void Update()
    {
        layerMask = ~LayerMask.GetMask("TargetObject");
        //what the sign is on
        isGrounded = Physics.Raycast(transform.position, -Vector3.up, 0.05f, layerMask);
        
        // A dot product above 0.95 means the sign's up axis is tilted less than about 18 degrees
        // from vertical; the ground ray is only 0.05 units long and ignores the TargetObject
        // layer.
        if(Vector3.Dot(rb.rotation * Vector3.up, Vector3.up) > 0.95 && CompletedCorrectly && isGrounded) {
            rb.constraints = RigidbodyConstraints.FreezeAll;
        }
    }

    public void BlastObject(Vector3 dir, float force)
    {
        // The random factor scales both force and torque; with force 10 and a roll of 7, the push
        // is 70 along dir.
        float rng = Random.Range(5f, 15f);
        rb.isKinematic = false;

        rb.AddForce(dir * force * rng);
        rb.AddTorque(dir * force * rng);
    }

    public override void ExecuteCorrect()
    {
        TaskManager.Instance.TaskMode = TaskMode.Move;
        TaskMode = TaskMode.Move;
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, gameObject);
        if (canChangeScore) {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }
        HasBeenAnsweredCorrectly = true;
        ChangeCurrentTargetObject(0);
    }

    public override void ExecuteIncorrect1()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        canChangeScore = false;
        DeselectTargetObjects();
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, gameObject);
    }
}
