/*
 * One marker on the progress bar that holds its assigned task and plays animator triggers for its
 * state. Hovering raises static events with the task and the handle's local position, but only
 * once a task is assigned. ChangeHandleColor records right or wrong as the state to return to
 * after the hover ends.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ProgressbarHandle : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Animator animator;

    private TaskObject taskObject;
    private bool taskIsReady = false;

    /// <summary>
    /// These strings are used as animator trigger names and must match the triggers in the
    /// animator.
    /// </summary>
    private string animationStateWrongAnswer = "Disabled";
    private string animationStateRightAnswer = "Pressed";
    /// <summary>
    /// Replaced by the right or wrong state, so leaving the handle returns it to its last result
    /// rather than Normal.
    /// </summary>
    private string animationStateCurrent = "Normal";
    private string animationStateHiglighted = "Highlighted";

    #region Delegates
    /// <summary>
    /// Static, so all handles share the same listeners; the task argument identifies the hovered
    /// handle.
    /// </summary>
    public static UnityAction<TaskObject, Vector3> ShowTaskProgressEvent;
    public static UnityAction HideTaskProgressEvent;
    #endregion

    #region Properties
    public TaskObject TaskObject { get => taskObject; set => taskObject = value; }
    public bool TaskIsReady { get => taskIsReady; set => taskIsReady = value; }
    #endregion


    // Called when pointer hovers over handle
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (taskObject != null) {
            // Local position relative to the parent, not screen coordinates.
            Vector3 handlePosition = transform.localPosition;
            ShowTaskProgressEvent?.Invoke(taskObject, handlePosition);
            animator.SetTrigger(animationStateHiglighted);
        }
    }

    // Called when pointer hovers away from handle
    public void OnPointerExit(PointerEventData eventData)
    {
        if (taskObject != null) {
            HideTaskProgressEvent?.Invoke();
            animator.SetTrigger(animationStateCurrent);
        }
    }

    public void ChangeHandleColor(bool state)
    {
        if (state)
        {
            animationStateCurrent = animationStateRightAnswer;
        }
        else
        {
            animationStateCurrent = animationStateWrongAnswer;
        }
        animator.SetTrigger(animationStateCurrent);
    }

}
