/*
 * Inspector-configured entry in TaskOrderManager's ordered lists. It holds a task object, its
 * phase group, whether it must be done in order, and the dialogue shown when the player picks the
 * wrong task.
 */
using UnityEngine;

public class TaskOrder : MonoBehaviour
{
    [SerializeField]
    private TaskObject taskObject;
    [SerializeField]
    private TaskOrderState taskOrderType;
    /// <summary>
    /// When this entry is the current target and this is true, GetTargetTask accepts only this
    /// entry's task object.
    /// </summary>
    [SerializeField]
    private bool mandatoryOrder;
    /// <summary>
    /// Shown when the player picks another task while this entry blocks them.
    /// </summary>
    [SerializeField]
    private Dialogue wrongAnswerDialogue;

    public TaskObject TaskObject { get => taskObject; set => taskObject = value; }
    public TaskOrderState TaskOrderType { get => taskOrderType; set => taskOrderType = value; }
    public bool MandatoryOrder { get => mandatoryOrder; set => mandatoryOrder = value; }
    public Dialogue WrongAnswerDialogue { get => wrongAnswerDialogue; set => wrongAnswerDialogue = value; }

}
