/*
 * Spawns a herd of reindeer around the task and treats moving them as the right answer.
 * CreateObjects clones the template, parents each clone here and adds it to the task object list.
 * It then drops every listed object onto the ground at a random spot. ExecuteCorrect enters Move
 * mode on the first target, and TaskMoveCompleted then logs and completes the task.
 */
using UnityEngine;

public class ReindeerTask : TaskObject
{
    [SerializeField] private GameObject _reindeerObj;
    [SerializeField] private int _reindeerCount;
    [SerializeField] private float _reindeerRadius;
    [SerializeField] private AudioSource reindeerSound;

    public override void CreateObjects()
    {
        if (_reindeerObj == null) {
            Debug.LogError("Cannot create reindeers! _reindeerObj is null!");
            return;
        }
        for (int i = 0; i < _reindeerCount; i++) {
            GameObject reindeer = Instantiate(_reindeerObj);
            reindeer.transform.parent = transform;
            reindeer.SetActive(true);
            taskObjectList.Add(reindeer);

            // The sound is attached to the first clone with a zero local offset, so it travels
            // with that reindeer.
            if (i == 0) {
                reindeerSound.transform.SetParent(reindeer.transform, false);
                reindeerSound.transform.localPosition = Vector3.zero;
            }
        }

        foreach (var item in taskObjectList) {
            //random points around given points
            var _randomVector = new Vector3(Random.Range(-1f, 1f) * _reindeerRadius, 0, Random.Range(-1f, 1f) * _reindeerRadius);
            //Find surface pos
            Physics.Raycast(transform.position + _randomVector + Vector3.up, Vector3.down, out RaycastHit hit, 1000f);
            // The offset lies in a square of side twice the radius; a radius of 5 gives x and z
            // between -5 and 5. The ray starts one unit above that point, and the reindeer is
            // placed one unit above the hit. On a miss, hit keeps its default value, so the
            // reindeer goes to world (0, 1, 0).
            item.transform.position = hit.point + Vector3.up;
            item.transform.rotation = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
        }
    }

    public override void TaskMoveCompleted()
    {
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, gameObject);
        DeselectTargetObjects();
        DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
        CompletedCorrectly = true;
    }

    public override void ExecuteCorrect()
    {
        if (CompletedCorrectly)
            return;
        HasBeenAnsweredCorrectly = true;
        TaskManager.Instance.TaskMode = TaskMode.Move;
        TaskMode = TaskMode.Move;
        ChangeCurrentTargetObject(0);
        if (canChangeScore) {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }
    }

    public override void ExecuteIncorrect1()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, gameObject);
        canChangeScore = false;
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
        DeselectTargetObjects();
    }
}
