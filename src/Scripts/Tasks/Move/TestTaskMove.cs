/*
 * Handles a placement task. A trigger overlap with the correct collider marks the task as done,
 * and leaving that collider undoes it. Each answer method sets the shared task mode and records
 * its answer number, 1 to 4, in TaskHistoryManager.
 */
using UnityEngine;

public class TestTaskMove : TaskObject
{
    [SerializeField] private Collider _correctCollider;
    [SerializeField] private Collider _incorrectCollider;
    private void OnTriggerEnter(Collider other)
    {
        // Only the correct collider changes state; the incorrect collider just writes a log
        // message.
        if(other == _correctCollider)
        {
            Debug.Log("Oikeassa paikassa!");
            CompletedCorrectly = true;
        }
        else if (other == _incorrectCollider)
        {
            Debug.Log("Väärässä paikassa!");
        }
    }
    private void OnTriggerExit(Collider other)
    {
        Debug.Log("Poistunut alueelta");
        // Leaving any other collider keeps the flag, so only leaving the correct area undoes the
        // placement.
        if (other == _correctCollider)
        {
            CompletedCorrectly = false;
        }
    }

    public override void ExecuteCorrect()
    {
        TaskManager.Instance.TaskMode = TaskMode.Move;
        // Answer number 1 becomes the TaskNumber that the popup menu maps to its first mark slot.
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, this.gameObject);
        Debug.LogError("OIKEA VASTAUS");
    }
    public override void ExecuteIncorrect1()
    {
        TaskManager.Instance.TaskMode = TaskMode.Move;
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, this.gameObject);
        Debug.LogError("VÄÄRÄ VASTAUS");
    }
    public override void ExecuteIncorrect2()
    {
        // This answer sets TaskMode.None, while the other three answers set TaskMode.Move.
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 3, false, this.gameObject);
        Debug.LogError("VÄÄRÄ VASTAUS");
    }
    public override void ExecuteIncorrect3()
    {
        TaskManager.Instance.TaskMode = TaskMode.Move;
        TaskHistoryManager.Instance.AddNewTask(this, 4, false, this.gameObject);
        Debug.LogError("VÄÄRÄ VASTAUS");
    }
}
