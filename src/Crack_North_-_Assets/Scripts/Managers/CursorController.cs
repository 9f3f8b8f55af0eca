/*
 * Switches the mouse cursor to match the current task mode. While enabled it listens to
 * TaskManager.ChangeTaskAction, maps the mode to one of the serialized textures and applies it
 * through Cursor.SetCursor. ChangeDragDropCursor switches between the idle and click drag images,
 * but only while the task mode is Move. Both paths write the same texture and hot spot fields.
 */
using UnityEngine;

public class CursorController : MonoBehaviour
{
    [SerializeField]
    private Texture2D buildTaskCursorImage;
    [SerializeField]
    private Texture2D digTaskCursorImage;
    [SerializeField]
    private Texture2D repairTaskCursorImage;
    [SerializeField]
    private Texture2D scalingTaskCursorImage;
    [SerializeField]
    private Texture2D dragAndDropCursorIdleImage;
    [SerializeField]
    private Texture2D dragAndDropCursorClickImage;

    /// <summary>
    /// Last texture chosen. Null makes Cursor.SetCursor restore the system default cursor.
    /// </summary>
    private Texture2D cursorTexture;
    private CursorMode cursorMode = CursorMode.Auto;
    private Vector2 hotSpot = Vector2.zero;

    void Start()
    {
    }

    #region OnEnable / OnDisable
    // Add listeners
    private void OnEnable()
    {
        // The event is static, so unsubscribing in OnDisable keeps it from calling a disabled or
        // destroyed controller.
        TaskManager.ChangeTaskAction += ChangeCursor;
    }

    // Remove listeners
    private void OnDisable()
    {
        TaskManager.ChangeTaskAction -= ChangeCursor;
    }
    #endregion

    private void ChangeCursor(TaskMode taskMode)
    {
        switch (taskMode)
        {
            case TaskMode.Move:
                cursorTexture = dragAndDropCursorIdleImage;
                break;
            case TaskMode.Build:
                cursorTexture = buildTaskCursorImage;
                break;
            case TaskMode.Dig:
                cursorTexture = digTaskCursorImage;
                break;
            case TaskMode.Repair:
                cursorTexture = repairTaskCursorImage;
                break;
            case TaskMode.Scaling:
                cursorTexture = scalingTaskCursorImage;
                break;
            default:
                // Any mode without a case gets null, which resets to the default cursor.
                cursorTexture = null;
                break;
        }

        SetCursor();
    }

    private void SetCursor()
    {
        if(cursorTexture != null)
        {
            // Task cursors use a fixed click point 70 px right and 50 px down from the texture's
            // top-left corner.
            hotSpot = new Vector2(70, 50);
        }
        else
        {
            hotSpot = Vector2.zero;
        }
        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
    }

    public void ChangeDragDropCursor(bool startDrag)
    {
        // Outside Move mode the call is ignored, so the current task cursor is not overwritten.
        if (TaskManager.Instance.TaskMode == TaskMode.Move)
        {
            if (startDrag)
            {
                cursorTexture = dragAndDropCursorClickImage;
            }
            else
            {
                cursorTexture = dragAndDropCursorIdleImage;
            }
            // Centres the click point with integer division; a 128x128 texture gives (64, 64).
            hotSpot = new Vector2(cursorTexture.width / 2, cursorTexture.height / 2);

            Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
        }
    }
}
