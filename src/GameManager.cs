/*
 * Holds the single scene-wide manager that turns clicks and hovers into task selection, task
 * execution and highlighting. It reads and writes the selection state on TaskManager and opens or
 * closes the popup through UIManager. Other calls are passed on to PlayerController to switch
 * control schemes, or to AutomaticCameraMovement to move the automatic camera. gamePaused is
 * recomputed every frame from whether player movement is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    public static GameManager Instance => instance;

    [SerializeField] private PlayerController playerController;
    [SerializeField] private PlayerMovement playerMovement;
    [SerializeField] private AutomaticCameraMovement automaticCameraMovement;
    [SerializeField] private CarCreator carCreator;
    public bool gamePaused;

    private GameObject currenHighlightObj;

    public PlayerController PlayerController { get { return playerController; } set { playerController = value; } }
    public CarCreator CarCreator { get { return carCreator; } set { carCreator = value; } }

    /// <summary>
    /// The first GameManager to wake becomes Instance; any later one destroys its whole GameObject,
    /// not only this component.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != null)
        {
            Destroy(gameObject);
        }
    }

    private void ChangeTimeScale(bool pause)
    {
        if (pause)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private void Update()
    {
        if (playerMovement != null)
        {
            // gamePaused is true while playerMovement is disabled; with no playerMovement assigned
            // it keeps its last value.
            gamePaused = !playerMovement.enabled;
        }
    }

    /// <summary>
    /// Handles a click on a task object or one of its objects. Null closes the popup and clears the
    /// selection. A task other than the selected one replaces the selection and opens the popup
    /// without running the task. Clicking the already selected task runs DoTask. If the clicked
    /// object also differs from SelectedObject, it either switches to that object within the task's
    /// list and runs DoTask, or rebuilds the selection around it.
    /// </summary>
    public void SelectTaskObject(TaskObject taskObject, GameObject selectedObj)
    {
        if(taskObject == null)
        {
            // The popup is closed before the reset because UIManager only updates the popup while
            // a selected task still exists.
            UIManager.Instance.UpdateTaskPopupMenuState(false);
            TaskManager.Instance.ResetSelectedTaskObjectDataAndUI();
            return;
        }

        if(taskObject != TaskManager.Instance.SelectedTaskObject)
        {
            if(TaskManager.Instance.SelectedTaskObject != null)
            {
                // Clears the previous task's selection data and UI before the new task and object
                // are stored.
                TaskManager.Instance.ResetSelectedTaskObjectDataAndUI();
            }

            TaskManager.Instance.SelectedTaskObject = taskObject;
            TaskManager.Instance.SelectedObject = selectedObj;

            if(taskObject != null)
            {
                // A single-task object is selected as a whole; a multiple-task object selects the
                // specific clicked object.
                if (taskObject.MultipleTasks == false)
                {
                    taskObject.SelectObject();
                }
                else
                {
                    taskObject.SelectObject(selectedObj);
                }

                UIManager.Instance.UpdateTaskPopupMenuState(true);
            }
            else
            {
                UIManager.Instance.UpdateTaskPopupMenuState(false);
                TaskManager.Instance.TaskMode = TaskMode.None;
                return;
            }

            return;
        }

        if(taskObject != null)
        {
            taskObject.DoTask();
        }
        
        if (selectedObj != TaskManager.Instance.SelectedObject)
        {
            // The clicked object belongs to the selected task's list, so it becomes the new
            // selected object and the task is run for it.
            if (TaskManager.Instance.SelectedTaskObject.TaskObjectList.Contains(selectedObj))
            {
                TaskManager.Instance.SelectedObject = selectedObj;

                if (taskObject.MultipleTasks)
                {
                    taskObject.SelectObject(selectedObj);
                }

                taskObject.DoTask();
            }
            else
            {
                // The clicked object is outside the task's list, so the selection is reset and
                // rebuilt on it, and the popup is reopened.
                TaskManager.Instance.ResetSelectedTaskObjectDataAndUI();

                TaskManager.Instance.SelectedTaskObject = taskObject;
                TaskManager.Instance.SelectedObject = selectedObj;
                taskObject.SelectObject(selectedObj);
                UIManager.Instance.UpdateTaskPopupMenuState(true);
            }
        }
    }

    public void SelectTargetObject(TargetObject targetObject)
    {
        // Only targets belonging to the selected task respond; clicks on other tasks' targets are
        // ignored.
        if (TaskManager.Instance.SelectedTaskObject == targetObject.TaskObject)
        {
            targetObject.DoTask();
        }
    }

    /// <summary>
    /// Hover highlighting applies only to tasks other than the selected one. While nothing is
    /// selected, a newly hovered task hides the previous highlighted task's material. Hovering
    /// nothing deselects the previous highlight unless it is the selected task. HighlightedTask is
    /// updated on every call, to null as well.
    /// </summary>
    public void SetHighlightedObject(TaskObject taskObject, GameObject higlightedGO)
    {
        if (TaskManager.Instance.SelectedTaskObject == null || taskObject != TaskManager.Instance.SelectedTaskObject)
        {
            if (taskObject != null && higlightedGO != null)
            {
                taskObject.HighlightObject(higlightedGO);

                if (TaskManager.Instance.HighlightedTask != taskObject)
                {
                    if (TaskManager.Instance.SelectedTaskObject == null && TaskManager.Instance.HighlightedTask != null)
                    {
                        TaskManager.Instance.HighlightedTask.HideMaterial();
                    }
                }
            }

            else if (TaskManager.Instance.HighlightedTask != null && TaskManager.Instance.HighlightedTask != TaskManager.Instance.SelectedTaskObject)
            {
                TaskManager.Instance.HighlightedTask.DeselectObject();
            }
        }

        TaskManager.Instance.HighlightedTask = taskObject;
    }

    public void EnableDialogueControls()
    {
        PlayerController.EnableDialogueControls();
    }

    public void EnableExplosionControls()
    {
        PlayerController.EnableExplosionControls();
    }

    public void EnablePlayerControls()
    {
        PlayerController.EnablePlayerControls();
    }

    public void ChangeAutomaticCameraActivity(bool enable)
    {
        automaticCameraMovement.enabled = enable;
    }

    /// <summary>
    /// Sets only position and distance; the automatic camera keeps its current rotation.
    /// </summary>
    public void SetAutomaticCameraTarget(Vector3 autoPos, float autoDistance)
    {
        automaticCameraMovement.AutoPos = autoPos;
        automaticCameraMovement.AutoDistance = autoDistance;
    }

    /// <summary>
    /// Copies the player's position, camera rotation and distance, so the automatic camera targets
    /// the player's current view.
    /// </summary>
    public void SetPlayerPositionToAutomaticCamera()
    {
        automaticCameraMovement.AutoPos = playerMovement.gameObject.transform.position;
        automaticCameraMovement.AutoRot = playerMovement.CameraRotation;
        automaticCameraMovement.AutoDistance = playerMovement.Distance;
    }
}
