/*
 * Routes Input System callbacks to camera movement and object selection. Movement, zoom, sprint
 * and rotation input go to PlayerMovement. The cached mouse position feeds sphere casts against
 * the selection layer (10) and the target layer (11). The hits are mapped to TaskControllers and
 * passed to GameManager as highlights or selections. Other handlers switch the action map between
 * player, explosion and dialogue modes, and advance dialogue through DialogueManager.
 * selectedTaskObject is shared by the select, mouse-movement and deselect handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private PlayerInput playerInput;
    [SerializeField] private PlayerMovement playerMovement;
    
    /// <summary>
    /// SwitchCurrentActionMap finds maps by name, so these strings must match the map names in the
    /// PlayerInput's actions.
    /// </summary>
    private string actionMapPlayerControls = "Player";
    private string actionMapExplosionControls = "Explosion";
    private string actionMapDialogueControls = "Dialogue";

    private Camera mainCamera;

    private bool middleMouseDown;
    private bool keysDown;

    private Vector2 mousePos;
    public Vector2 MousePos { get => mousePos; set => mousePos = value; }

    /// <summary>
    /// Layer indices that Start turns into single-bit masks, for example 10 becomes 1 &lt;&lt; 10.
    /// </summary>
    private int objectSelectionLayer = 10;
    private int targetObjectLayer = 11;
    private int objectSelectionLayerMask;
    private int targetObjectLayerMask;
    private float _sphereCastRadius = 1f;

    private bool dragSelected;

    private TaskObject selectedTaskObject;
    private TargetObject selectedTargetObject;

    void Awake()
    {
        // References set in the inspector win, and a missing one falls back to the component on
        // this GameObject.
        if (playerInput == null)
        {
            playerInput = GetComponent<PlayerInput>();
        }
        if (playerMovement == null)
        {
            playerMovement = GetComponent<PlayerMovement>();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;

        objectSelectionLayerMask = 1 << objectSelectionLayer;
        targetObjectLayerMask = 1 << targetObjectLayer;
    }

    public void OnMovement(InputAction.CallbackContext value)
    {
        // The value is forwarded in every phase, so a cancel writes zero. keysDown stays true from
        // start to cancel.
        playerMovement.MoveDirection = value.ReadValue<Vector2>();

        if (value.started)
        {
            keysDown = true;
        }
        else if (value.canceled)
        {
            keysDown = false;
        }
    }
    public void OnMouseMovement(InputAction.CallbackContext value)
    {
        // Mouse-driven camera movement is ignored while movement keys are held.
        if (!keysDown)
        {
            playerMovement.MousePos = value.ReadValue<Vector2>();
            playerMovement.UpdateMouseDirection(middleMouseDown);
            
        }
        if (selectedTaskObject != null)
        {
            // The cached MousePos from OnMousePosition is sent to the task object, not the value
            // carried by this callback.
            TaskManager.Instance.SelectedTaskObject.MousePos = MousePos;
        }
    }
    public void OnMousePosition(InputAction.CallbackContext value)
    {
        MousePos = value.ReadValue<Vector2>();
    }
    public void OnMouseZoom(InputAction.CallbackContext value)
    {
        playerMovement.CurrentZoom = value.ReadValue<Vector2>().y;
    }
    public void OnMouseRotateToggle(InputAction.CallbackContext value)
    {
        // 1 means pressed, so any other reading, such as 0 on release, turns mouse rotation off.
        middleMouseDown = value.ReadValue<float>() == 1;
    }

    public void OnMouseRotate(InputAction.CallbackContext value)
    {
        // The delta is passed on only while rotation is held, and the cursor stays locked for the
        // same span.
        playerMovement.MouseDelta = middleMouseDown ? value.ReadValue<Vector2>() : Vector2.zero;
        Cursor.lockState = middleMouseDown ? CursorLockMode.Locked : CursorLockMode.None;

        // The highlight lookup runs once, when the rotate action starts, not on every delta.
        if (value.started)
        {
            TaskObject taskOb = null;
            GameObject gameOb = null;

            // A sphere of radius 1 travels up to 1000 units from the cursor ray and collects every
            // hit on either layer.
            RaycastHit[] hits = Physics.SphereCastAll(mainCamera.ScreenPointToRay(MousePos), _sphereCastRadius, 1000f, objectSelectionLayerMask | targetObjectLayerMask);
            if (hits.Length > 0)
            {
                List<TaskController> taskControllerList = new List<TaskController>();
                List<GameObject> hitObjectList = new List<GameObject>();
                foreach (RaycastHit hit in hits)
                {
                    // The controller may sit on the hit object or on one of its parents.
                    TaskController taskController = hit.transform.GetComponent<TaskController>();
                    if (taskController == null)
                    {
                        taskController = hit.transform.gameObject.GetComponentInParent<TaskController>();
                    }
                    if (taskController != null)
                    {
                        // Both lists are added to together, so an index into one matches the
                        // other.
                        taskControllerList.Add(taskController);
                        hitObjectList.Add(hit.transform.gameObject);
                    }
                }
                if (taskControllerList.Count > 0)
                {
                    TaskController taskControl;
                    int index;
                    GetPriorityTaskController(taskControllerList, out taskControl, out index);

                    taskOb = taskControl.GetHighlightTaskObject();
                    gameOb = hitObjectList[index];
                }
            }

            // With no qualifying hit, both values stay null, which clears the highlight.
            GameManager.Instance.SetHighlightedObject(taskOb, gameOb);
        }
    }
    /// <summary>
    /// Picks the first controller whose lowprioritySelection is false, or the first one if all are
    /// low priority. For example, [low, low, normal] gives index 2 and [low, low] gives index 0.
    /// </summary>
    void GetPriorityTaskController(List<TaskController> list, out TaskController selectedController, out int index)
    {
        index = 0;
        selectedController = list[index];
        
        if (list[0].lowprioritySelection == false)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if(list[i].lowprioritySelection == false)
            {
                index = i;
                selectedController = list[i];
                break;
            }
        }
    }

    public void OnKeyRotate(InputAction.CallbackContext value)
    {
        middleMouseDown = value.ReadValue<float>() == 1;
    }

    public void OnSprint(InputAction.CallbackContext value)
    {
        playerMovement.Sprint = value.ReadValue<float>() == 1;
    }

    public void OnMouseSelect(InputAction.CallbackContext value)
    {
        if (value.started)
        {
            // A click on the task pop-up menu is handled by the UI and does not select anything in
            // the scene.
            if(UIManager.Instance.RaycastTaskPopUpMenu(MousePos))
            {
                return;
            }
            // Only the selection layer is tried first. When it hits anything, even objects without
            // a TaskController, the method returns without checking targets or deselecting.
            RaycastHit[] hits = Physics.SphereCastAll(mainCamera.ScreenPointToRay(MousePos), _sphereCastRadius, 1000f, objectSelectionLayerMask);
            if (hits.Length > 0)
            {

                List<TaskController> taskControllerList = new List<TaskController>();
                List<GameObject> hitObjectList = new List<GameObject>();
                foreach (RaycastHit hit in hits)
                {
                    TaskController taskController = hit.transform.GetComponent<TaskController>();
                    if (taskController == null)
                    {
                        taskController = hit.transform.gameObject.GetComponentInParent<TaskController>();
                    }
                    if (taskController != null)
                    {
                        taskControllerList.Add(taskController);
                        hitObjectList.Add(hit.transform.gameObject);
                    }
                }
                if (taskControllerList.Count > 0)
                {
                    TaskController taskControl;
                    int index;
                    GetPriorityTaskController(taskControllerList, out taskControl, out index);

                    selectedTaskObject = taskControl.GetTaskObject();
                    GameManager.Instance.SelectTaskObject(selectedTaskObject, hitObjectList[index]);
                }
                return;
            }
            else
            {
                // The target layer is tried only when nothing on the selection layer was hit, and
                // a miss on both deselects.
                hits = Physics.SphereCastAll(mainCamera.ScreenPointToRay(MousePos), _sphereCastRadius, 1000f, targetObjectLayerMask);
                if (hits.Length > 0)
                {
                    selectedTargetObject = hits[0].transform.gameObject.GetComponent<TargetObject>();
                    GameManager.Instance.SelectTargetObject(selectedTargetObject);
                }
                else
                {
                    DeselectObject();
                }
            }
        }
        // Releasing the button ends the task on whatever task object is still selected.
        if (value.canceled && selectedTaskObject != null)
        {
            selectedTaskObject.EndTask();
        }
    }

    public void ContinueDialogue(InputAction.CallbackContext value)
    {
        if (value.started)
        {
            // A click on a side button is left to the UI and does not advance the dialogue.
            if (UIManager.Instance.RaycastSideButtons(MousePos))
            {
                return;
            }

            DialogueManager.Instance.ContinueDialogue();
        }
    }

    public void OnMouseDeselect(InputAction.CallbackContext value)
    {
        if (value.started)
        {
            DeselectObject();
        }
    }

    public void EnablePlayerControls()
    {
        // The player map turns PlayerMovement back on, while the explosion and dialogue maps turn
        // it off so the camera stays put.
        playerMovement.enabled = true;
        playerInput.SwitchCurrentActionMap(actionMapPlayerControls);
    }

    public void EnableExplosionControls()
    {
        playerMovement.enabled = false;
        playerInput.SwitchCurrentActionMap(actionMapExplosionControls);
    }

    public void EnableDialogueControls()
    {
        playerMovement.enabled = false;
        playerInput.SwitchCurrentActionMap(actionMapDialogueControls);
    }
    void DeselectObject()
    {
        // Nothing happens unless TaskManager holds a selection. Any drag in progress is stopped
        // before GameManager is told the selection is now null.
        if (TaskManager.Instance.SelectedTaskObject != null)
        {
            if (selectedTaskObject != null)
                if (selectedTaskObject._dragObject == true)
                {
                    selectedTaskObject._dragObject = false;
                    selectedTaskObject.StopDragging();
                }
            selectedTaskObject = null;
            GameManager.Instance.SelectTaskObject(selectedTaskObject, null);
        }
    }
}
