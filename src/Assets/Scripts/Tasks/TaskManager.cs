/*
 * Coordinates the task phases as a scene singleton. In the pre-blast phase it gathers every
 * TaskObject into pre- and post-blast lists and enables only the current phase's tasks. Tasks
 * report back through TaskCompleted, which advances the phase once every non-bluff task in it is
 * completed. Entering the post-blast phase swaps which tasks are enabled, fires
 * PostBlastPhaseStarted and starts the order manager. The TaskMode and CurrentPhase setters have
 * side effects beyond storing the value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TaskManager : MonoBehaviour
{
    private static TaskManager instance;

    [SerializeField] private List<TaskObject> _tasksPreBlast = new List<TaskObject>();
    [SerializeField] private List<TaskObject> _tasksPostBlast = new List<TaskObject>();
    /// <summary>
    /// CheckTasks keeps this list in step with each task's CompletedCorrectly, adding and removing
    /// entries in both directions.
    /// </summary>
    [SerializeField] private List<TaskObject> _completedTasks = new List<TaskObject>();
    private TaskObject selectedTask;
    private TaskObject highlightedTask;
    public TaskObject SelectedTaskObject {
        get { return selectedTask; }
        set { selectedTask = value; }
    }
    public TaskObject HighlightedTask {
        get { return highlightedTask; }
        set { highlightedTask = value; }
    }
    /// <summary>
    /// The concrete object the player picked; the rock task reads it to find which rock was
    /// clicked.
    /// </summary>
    private GameObject selectedObject;
    public GameObject SelectedObject {
        get { return selectedObject; }
        set { selectedObject = value; }
    }
    public List<TaskObject> PreBlastTasks {
        get { return _tasksPreBlast; }
    }
    public List<TaskObject> PostBlastTasks {
        get { return _tasksPostBlast; }
    }
    public List<TaskObject> CompletedTasks {
        get { return _completedTasks; }
    }

    private bool _preBlastPhaseDone = false;
    private bool _postBlastPhaseDone = false;
    private TaskPhase _currentPhase;
    public TaskPhase CurrentPhase {
        get { return _currentPhase; }
        // Every assignment reruns PhaseChanged, even one that repeats the current phase.
        set {
            _currentPhase = value;
            PhaseChanged();
        }
    }

    public static TaskManager Instance {
        get { return instance; }
    }

    [SerializeField] private TaskMode _taskMode;
    public TaskMode TaskMode {
        get { return _taskMode; }
        // Each change is broadcast through ChangeTaskAction; the null check lets this run with no
        // subscribers.
        set {
            _taskMode = value;
            ChangeTaskAction?.Invoke(value);
        }
    }

    /// <summary>
    /// Static events that listeners join with +=; the task classes subscribe in OnEnable and leave
    /// in OnDisable.
    /// </summary>
    public static UnityAction PreBlastTasksStarted;
    public static UnityAction PreBlastTasksCompleted;
    public static UnityAction PostBlastPhaseStarted;
    public static UnityAction PostBlastTasksCompleted;
    public static UnityAction<TaskMode> ChangeTaskAction;
    public static UnityAction ChangeObjectLocations;
    public static UnityAction GetTaskObjectFinishedAction;

    public bool PreBlastPhaseDone {
        get { return _preBlastPhaseDone; }
    }

    public bool PostBlastPhaseDone {
        get { return _postBlastPhaseDone; }
    }
    
    /// <summary>
    /// A duplicate manager destroys its whole GameObject, so Instance keeps pointing at the first
    /// one.
    /// </summary>
    private void Awake() {

        if (instance == null) {
            instance = this;
        } else
        if (instance != null) {
            Destroy(gameObject);
        }

        highlightedTask = null;
        selectedTask = null;
    }

    private void Start()
    {
        // Runs the setup for the initial phase directly, because the backing field was never
        // assigned through the setter.
        PhaseChanged();
    }

    /// <summary>
    /// Get all task objects from within the scene.
    /// </summary>
    private void GetTasks()
    {
        // FindObjectsOfType returns only active objects, and any task not marked PreBlast goes
        // into the post-blast list. The lists are appended to, so a second call would list each
        // task twice.
        TaskObject[] foundShizzle = FindObjectsOfType<TaskObject>();
        for (int i = 0; i < foundShizzle.Length; i++) {
            if(foundShizzle[i]._taskPhase == TaskPhase.PreBlast) {
                PreBlastTasks.Add(foundShizzle[i]);
            } else
            {
                PostBlastTasks.Add(foundShizzle[i]);
            }
        }
        GetTaskObjectFinishedAction?.Invoke();
    }

    private void CheckTasks(List<TaskObject> taskList)
    {
        foreach (TaskObject item in taskList) {
            if (item.CompletedCorrectly && !CompletedTasks.Contains(item)) {
                CompletedTasks.Add(item);
            } else
            if (!item.CompletedCorrectly && CompletedTasks.Contains(item)) {
                CompletedTasks.Remove(item);
            }
        }
    }

    /// <summary>
    /// Check if all tasks in the current phase are completed.
    /// </summary>
    /// <param name="taskList">PreBlast or PostBlast</param>
    /// <returns>True if all tasks are complete.</returns>
    private bool CheckIfAllTasksCompleted(List<TaskObject> taskList)
    {
        //Skip objects that dont need task completion.
        List<TaskObject> requiredTasks = taskList.FindAll(x => x.BluffObject == false);

        // With no required tasks, for example a list holding only bluff objects, the loop never
        // runs and the phase counts as done.
        for (int i = 0; i < requiredTasks.Count; i++) {
            if (requiredTasks[i].CompletedCorrectly == false)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Change phases when all tasks in current phase is done.
    /// </summary>
    private void PhaseChanged()
    {
        // Only PreBlast and PostBlast do anything here; Explosion and Completed leave everything
        // as it is.
        if(CurrentPhase == TaskPhase.PreBlast) {
            GetTasks();
            EnableAndDisableTaskObjects(true);
        } else
        if(CurrentPhase == TaskPhase.PostBlast) {
            // Enabling the post-blast tasks first runs their OnEnable, which subscribes them to
            // PostBlastPhaseStarted before the event is raised below; invoking it first would miss
            // the tasks that were disabled until now.
            EnableAndDisableTaskObjects(false);
            GameManager.Instance.EnablePlayerControls();
            PostBlastPhaseStarted?.Invoke();
            TaskOrderManager.Instance.StartOrderManager();
        }
    }

    /// <summary>
    /// Enable and disable objects based on the current phase.
    /// Disables PostBlast tasks when in PreBlast and other way around.
    /// Hides PostBlast objects when in PreBlast.
    /// </summary>
    /// <param name="preBlast">Enable PreBlast tasks when true.</param>
    private void EnableAndDisableTaskObjects(bool preBlast)
    {
        // Leaving the pre-blast phase hides those tasks' objects before disabling them; during the
        // pre-blast phase, the post-blast tasks are hidden and disabled.
        for (int i = 0; i < PreBlastTasks.Count; i++) {
            if (!preBlast) {
                PreBlastTasks[i].HideObjects();
            }
            PreBlastTasks[i].enabled = preBlast;
        }

        for (int i = 0; i < PostBlastTasks.Count; i++) {
            bool postBlast = !preBlast;
            if (!postBlast) {
                PostBlastTasks[i].HideObjects();
            }
            PostBlastTasks[i].enabled = postBlast;
        }
    }

    /// <summary>
    /// Deselect selected task object and TargetObjects. Return taskmode to none.
    /// </summary>
    public void ResetSelectedTaskObjectDataAndUI()
    {
        // Clears the task's own selection and its targets before dropping the reference, then
        // resets the picked object and the mode, which also broadcasts TaskMode None.
        if (SelectedTaskObject != null) {
            SelectedTaskObject.DeselectObject();
            SelectedTaskObject.DeselectTargetObjects();
            SelectedTaskObject = null;
        }

        SelectedObject = null;
        TaskMode = TaskMode.None;
    }

    /// <summary>
    /// Counts pre blast task objects
    /// </summary>
    public int GetPreBlastTaskCount()
    {
        // Bluff objects are left out, matching what CheckIfAllTasksCompleted requires.
        int count = 0;
        for (int i = 0; i < PreBlastTasks.Count; i++) {
            if (!PreBlastTasks[i].BluffObject) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// count post blast task objects
    /// </summary>
    public int GetPostBlastTaskCount()
    {
        int count = 0;
        for (int i = 0; i < PostBlastTasks.Count; i++) {
            if (!PostBlastTasks[i].BluffObject) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Example: in the post-blast phase with two required tasks, the first completion finds one
    /// still open and moves the order manager to its next target. The second sets the phase to
    /// Completed and raises PostBlastTasksCompleted. The phase is assigned before the event fires,
    /// so listeners already see the new phase.
    /// </summary>
    public void TaskCompleted()
    {
        if (CurrentPhase == TaskPhase.PreBlast) {
            _preBlastPhaseDone = CheckIfAllTasksCompleted(PreBlastTasks);
            if (_preBlastPhaseDone) {
                CurrentPhase = TaskPhase.Explosion;
                PreBlastTasksCompleted?.Invoke();
            }
        } else
        if (CurrentPhase == TaskPhase.PostBlast) {
            _postBlastPhaseDone = CheckIfAllTasksCompleted(PostBlastTasks);
            if (_postBlastPhaseDone) {
                CurrentPhase = TaskPhase.Completed;
                PostBlastTasksCompleted?.Invoke();
            } else
            {
                TaskOrderManager.Instance.SetNextTarget();
            }
        }
        // The hint timer restarts after every report, whether or not the phase changed.
        HintSystem.Instance.ResetTimer();
    }
}
