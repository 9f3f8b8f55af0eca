/*
 * Moves a group of workers according to the chosen answer. A correct answer scatters them around a
 * safe point, the first wrong answer stops them and the third sends them to the cliff point.
 * Arrivals come in through the static Worker.AtTheDestinationAction event. Before a correct
 * answer, once as many arrivals as listed workers have come in, a dialogue plays and every worker
 * is warped back to its start. After a correct answer, any arrival completes the task.
 */
using UnityEngine;

public class WorkerTask : TaskObject
{
    [SerializeField] private Transform _correctPos;
    [SerializeField] private Transform _incorrectContainerPos;
    [SerializeField] private Transform _incorrectCliffPos;
    /// <summary>
    /// Number of arrivals since the last reset; it is only used before a correct answer.
    /// </summary>
    private int count;


    private void OnEnable()
    {
        // The event is static, so an arrival by any Worker in the scene is counted, not only
        // workers in taskObjectList.
        Worker.AtTheDestinationAction += CheckWorkers;
    }
    private void OnDisable()
    {
        Worker.AtTheDestinationAction -= CheckWorkers;
    }
    public override void ExecuteCorrect()
    {
        HasBeenAnsweredCorrectly = true;
        foreach (GameObject workerObj in taskObjectList)
        {
            Worker worker = workerObj.GetComponent<Worker>();
            // Each worker gets a random offset of up to 5 units on x and z. For example, (0.4, 0,
            // -0.8) times 5 lands at (2, 0, -4) from the correct point.
            worker.TargetPos = _correctPos.position + 
                new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f)) * 5;
            worker.MovingToTarget = true;
        }
        if (canChangeScore == true)
        {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, this.gameObject);
        DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
    }
    public override void ExecuteIncorrect1()
    {

        TaskHistoryManager.Instance.AddNewTask(this, 2, false, this.gameObject);
        canChangeScore = false;
        foreach (GameObject workerObj in taskObjectList)
        {
            Worker worker = workerObj.GetComponent<Worker>();
            // Stops the workers where they stand; Worker.MoveToTarget then stops their
            // NavMeshAgent each frame.
            worker.MovingToTarget = false;
         }
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
    }
    public override void ExecuteIncorrect2()
    {
        // Records the answer and plays a dialogue but does not move any worker.
        canChangeScore = false;
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[1]);
        TaskHistoryManager.Instance.AddNewTask(this, 3, false, this.gameObject);
    }
    public override void ExecuteIncorrect3()
    {
        TaskHistoryManager.Instance.AddNewTask(this, 4, false, this.gameObject);
        canChangeScore = false;
        foreach (GameObject workerObj in taskObjectList)
        {
            Worker worker = workerObj.GetComponent<Worker>();
            worker.TargetPos = _incorrectCliffPos.position;
            worker.MovingToTarget = true;
        }
    }
    private void CheckWorkers()
    {
        if(HasBeenAnsweredCorrectly == false)
        {
            count++;
            // With 3 workers, the third arrival plays the dialogue and resets everyone; the count
            // then starts again from zero.
            if(count == taskObjectList.Count)
            {
                DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[1]);
                foreach (GameObject workerObj in taskObjectList)
                {
                    Worker worker = workerObj.GetComponent<Worker>();
                    worker.ResetPosition();
                }
                count = 0;
            }
        }
        else
        {
            // After a correct answer, the first arrival marks the task as done.
            CompletedCorrectly = true;
        }
    }
}
