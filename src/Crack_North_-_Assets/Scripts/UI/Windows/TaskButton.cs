/*
 * Toolbar button for one task mode. It shows its highlight when TaskManager reports that mode
 * became active and hides it for any other mode. Hovering raises static events with its localized
 * name and local position. The name is looked up once in Start, so a later language change does
 * not update it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Obdeto;

public class TaskButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    [SerializeField]
    private TaskMode task;
    [SerializeField]
    private GameObject highlight;

    /// <summary>
    /// Stays null for modes without a case, such as Move, and is then sent as null in the hover
    /// event.
    /// </summary>
    private string taskName;
    #region Delegates
    /// <summary>
    /// Static and shared by every task button; the name and position tell listeners which button is
    /// hovered.
    /// </summary>
    public static UnityEngine.Events.UnityAction<string, Vector3> ShowHoverPanelAction;
    public static UnityEngine.Events.UnityAction HideHoverPanelAction;
    #endregion


    public void Start()
    {
        SetTaskName();
    }

    #region OnEnable || OnDisable
    // Add listeners
    public void OnEnable()
    {
        // Every button listens to the same event and updates only itself, so only the button whose
        // mode matches ends up highlighted.
        TaskManager.ChangeTaskAction += ShowHighlight;
    }

    // Remove Listeners
    public void OnDisable()
    {
        TaskManager.ChangeTaskAction -= ShowHighlight;
    }
    #endregion

    #region IPointerEnterHandler & IPointerExitHandler
    // Called when pointer hovers over taskbutton
    public void OnPointerEnter(PointerEventData eventData)
    {
        Vector3 taskButtonPosition = transform.localPosition;
        ShowHoverPanelAction?.Invoke(taskName, taskButtonPosition);
    }

    // Called when pointer hovers away from taskbutton
    public void OnPointerExit(PointerEventData eventData)
    {
        HideHoverPanelAction?.Invoke();
    }
    #endregion


    public void ShowHighlight(TaskMode taskMode)
    {
        if(task == taskMode)
        {
            highlight.SetActive(true);
        }
        else
        {
            highlight.SetActive(false);
        }
    }

    private void SetTaskName()
    {
        switch (task)
        {
            case TaskMode.Build:
                // Looks up the name through LocalizationManager using a key for each mode.
                taskName = LocalizationManager.Instance.GetLocalization("_build");
                break;
            case TaskMode.Dig:
                taskName = LocalizationManager.Instance.GetLocalization("_dig");
                break;
            case TaskMode.Repair:
                taskName = LocalizationManager.Instance.GetLocalization("_repair");
                break;
            case TaskMode.Scaling:
                taskName = LocalizationManager.Instance.GetLocalization("_scaling");
                break;
            default:
                break;
        }
    }

}
