/*
 * Holds the single scene-wide UI manager that shows or hides the task popup, score screen, side
 * buttons, cursor, explode button and small dialogue panel. Its two raycast methods tell whether a
 * screen point lies over the popup or the side buttons. The popup is also closed when TaskManager
 * raises PreBlastTasksCompleted.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    private static UIManager instance;
    public static UIManager Instance => instance;

    [SerializeField] private EventSystem eventSystem;
    [SerializeField] private TaskPopupMenu taskPopupMenu;
    [SerializeField] private GameObject scoreScreenObj;
    [SerializeField] private SideButtons sideButtons;
    [SerializeField] private CursorController cursorController;
    [SerializeField] private ExplodeButton explodeButton;
    [SerializeField] private GameObject smallDialoguePanel;

    /// <summary>
    /// The first UIManager to wake becomes Instance; any later one destroys its whole GameObject.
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

    private void OnEnable()
    {
        TaskManager.PreBlastTasksCompleted += PreBlastCompleted;
    }

    private void OnDisable()
    {
        TaskManager.PreBlastTasksCompleted -= PreBlastCompleted;
    }

    private void PreBlastCompleted()
    {
        UpdateTaskPopupMenuState(false);
    }

    /// <summary>
    /// Builds a pointer event at mousePos and runs the popup's GraphicRaycaster on it; a point over
    /// any of its raycast-target graphics yields at least one hit and returns true.
    /// </summary>
    public bool RaycastTaskPopUpMenu(Vector2 mousePos)
    {
        PointerEventData pointerData = new PointerEventData(eventSystem);
        pointerData.position = mousePos;

        var results = new System.Collections.Generic.List<RaycastResult>();
        taskPopupMenu.GraphicRaycaster.Raycast(pointerData, results);

        if (results.Count > 0)
        {
            return true;
        }

        return false;
    }

    public bool RaycastSideButtons(Vector2 mousePos)
    {
        PointerEventData pointerData = new PointerEventData(eventSystem);
        pointerData.position = mousePos;

        var results = new System.Collections.Generic.List<RaycastResult>();
        // The side buttons object must carry a GraphicRaycaster, or GetComponent returns null and
        // the Raycast call throws.
        sideButtons.GetComponent<GraphicRaycaster>().Raycast(pointerData, results);

        if (results.Count > 0)
        {
            return true;
        }

        return false;
    }

    public void PostBlastCompleted()
    {
        UpdateTaskPopupMenuState(false);
        UpdateScoreScreenState(true);
    }

    /// <summary>
    /// The request is dropped when no task is selected, so the popup has to be closed before the
    /// selection is cleared.
    /// </summary>
    public void UpdateTaskPopupMenuState(bool state)
    {
        if (TaskManager.Instance.SelectedTaskObject != null)
        {
            taskPopupMenu.UpdateTaskPopupMenuState(state);
        }
    }

    public void UpdateScoreScreenState(bool state)
    {
        scoreScreenObj.SetActive(state);
    }

    public void UpdateSideButtonsState(bool state)
    {
        sideButtons.ChangeTVAnimationState(state);
    }

    public void UpdateCursorDragAndDrobState(bool state)
    {
        cursorController.ChangeDragDropCursor(state);
    }

    public void ShowExplodeButton()
    {
        explodeButton.ShowExplodeButton();
        UpdateTaskPopupMenuState(false);
        smallDialoguePanel.SetActive(false);
    }
}
