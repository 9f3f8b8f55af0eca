/*
 * Draws a progress bar split into two halves. When TaskManager reports that task objects are
 * ready, it creates one handle per pre-blast task across the left half and one per post-blast task
 * across the right half. Each TaskHistoryManager update ties the task to its handle, or to the
 * leftmost free one, and sets its colour. It then recomputes the target fill, which Update
 * animates toward. Progress counts only the unbroken run of ready handles from the left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Progressbar : MonoBehaviour
{

    [SerializeField]
    private GameObject handleObject;
    [SerializeField]
    private GameObject parentObject;
    [SerializeField]
    private RectTransform panelRectTransform;
    [SerializeField]
    private Image fillImage;

    /// <summary>
    /// Pre-blast handles come first, then post-blast, in left-to-right order. Free slots are filled
    /// in this order.
    /// </summary>
    private List<ProgressbarHandle> handleList = new List<ProgressbarHandle>();

    /// <summary>
    /// Set by UpdateProgress and cleared by Update once the fill reaches newFillAmount.
    /// </summary>
    private bool fillAmounUpdated = false;
    private float newFillAmount;

    /// <summary>
    /// Kept so UpdateProgress can weight each handle within its half.
    /// </summary>
    private int preBlastCount;
    private int postBlastCount;

    private void Update()
    {
        if (fillAmounUpdated)
        {
            // The fill only grows; a lower target just clears the flag and leaves the bar as it
            // is.
            if (fillImage.fillAmount < newFillAmount)
            {
                // Moves 0.2 per second, so filling from empty to full takes 5 seconds.
                fillImage.fillAmount = Mathf.MoveTowards(fillImage.fillAmount, newFillAmount, 0.2f * Time.deltaTime);
            }
            else
            {
                fillAmounUpdated = false;
            }
        }
    }

    #region OnEnable / OnDisable
    // Add listeners
    private void OnEnable()
    {
        TaskHistoryManager.UpdateTaskDataAction += UpdateTaskObjects;
        TaskManager.GetTaskObjectFinishedAction += CreateHandles;
    }

    //Remove listeners
    private void OnDisable()
    {
        TaskHistoryManager.UpdateTaskDataAction -= UpdateTaskObjects;
        TaskManager.GetTaskObjectFinishedAction -= CreateHandles;
    }
    #endregion


    #region Creation

    private void CreateTaskPreBlast()
    {
        preBlastCount = TaskManager.Instance.GetPreBlastTaskCount();

        // Splits half the width evenly. With width 800 and 4 tasks the offset is 100, so handles
        // sit at 100, 200, 300 and 400, the last one on the midpoint. A count of 0 creates no
        // handles.
        float handleOffset = (panelRectTransform.rect.width) / (2 * preBlastCount);

        for (int i = 0; i < preBlastCount; i++)
        {
            // The copy keeps the template's active state, so it is activated explicitly.
            GameObject tempHandle = Instantiate(handleObject, Vector3.zero, handleObject.transform.rotation, parentObject.transform);
            tempHandle.SetActive(true);

            RectTransform tempHandleRectTransform = tempHandle.GetComponent<RectTransform>();

            float posx = (i + 1) * handleOffset;

            tempHandleRectTransform.anchoredPosition = new Vector3(posx, 0, 0);

            ProgressbarHandle handle = tempHandle.GetComponent<ProgressbarHandle>();
            handleList.Add(handle);
        }

    }

    private void CreateTaskPostBlast()
    {
        postBlastCount = TaskManager.Instance.GetPostBlastTaskCount();

        float handleOffset = (panelRectTransform.rect.width) / (2 * postBlastCount);

        for (int i = 0; i < postBlastCount; i++)
        {
            GameObject tempHandle = Instantiate(handleObject, Vector3.zero, handleObject.transform.rotation, parentObject.transform);
            tempHandle.SetActive(true);

            RectTransform tempHandleRectTransform = tempHandle.GetComponent<RectTransform>();

            // Same spacing shifted by half the width. With width 800 and 2 tasks, handles sit at
            // 600 and 800.
            float posx = ((i + 1) * handleOffset) + (panelRectTransform.rect.width / 2);
            tempHandleRectTransform.anchoredPosition = new Vector3(posx, 0, 0);

            ProgressbarHandle handle = tempHandle.GetComponent<ProgressbarHandle>();
            handleList.Add(handle);
        }

    }

    // Delegated method
    private void CreateHandles()
    {
        // Each event adds a full new set of handles; existing handles are not removed.
        CreateTaskPreBlast();
        CreateTaskPostBlast();
    }

    #endregion




    /// <summary>
    /// Finds the handle already holding this task, or gives the task to the first handle without
    /// one, then colours it and updates progress.
    /// </summary>
    private void UpdateTaskObjects(TaskData taskData)
    {
        // Find handle with same taskobject
        ProgressbarHandle tempHandle = handleList.Find(x => x.TaskObject != null && x.TaskObject == taskData.TaskObject);


        // If handle is not found
        if (tempHandle == null)
        {
            // Set handle taskobject and color
            for (int i = 0; i < handleList.Count; i++)
            {
                // If slot is empty
                if (handleList[i].TaskObject == null)
                {
                    // Set taskobject and handle color
                    handleList[i].TaskObject = taskData.TaskObject;
                    // A correct answer colours the handle right and marks it ready, which counts
                    // toward progress.
                    if (taskData.CorrectAnswer)
                    {
                        handleList[i].ChangeHandleColor(true);
                        handleList[i].TaskIsReady = true;
                    }
                    else
                    {
                        // A free slot that is already marked ready is left untouched.
                        if (handleList[i].TaskIsReady)
                        {
                            break;
                        }

                        // A wrong first answer still claims the slot without marking it ready, so
                        // a later correct answer for the same task finds this handle and turns it
                        // right.
                        handleList[i].ChangeHandleColor(false);
                    }
                    break;
                }
            }
        }
        // Only change color
        else
        {
            // If task was done correct
            if (taskData.CorrectAnswer)
            {
                // Set correct colors
                tempHandle.ChangeHandleColor(true);
                tempHandle.TaskIsReady = true;
            }
            else
            {
                // If handle is not ready
                if (!tempHandle.TaskIsReady)
                {
                    // Set default
                    tempHandle.ChangeHandleColor(false);
                }
            }
        }

        UpdateProgress();

    }


    /// <summary>
    /// Each pre-blast handle is worth 0.5 / preBlastCount and each post-blast handle 0.5 /
    /// postBlastCount. Counting stops at the first not-ready or empty handle. With 4 pre-blast and
    /// 2 post-blast tasks and the first 5 ready, the fill is 4*0.125 + 0.25 = 0.75.
    /// </summary>
    private void UpdateProgress()
    {
        float progress = 0f;


        // Add up correct tasks
        for (int i = 0; i < handleList.Count; i++)
        {
            // When found incorrect task
            if (!handleList[i].TaskIsReady || handleList[i].TaskObject == null)
            {
                break;
            }

            // Preblast = half of progressbar
            if (handleList[i].TaskObject._taskPhase == TaskPhase.PreBlast)
            {
                progress += (1f / preBlastCount) * 0.5f;
            }
            // Postblast = half of progressbar
            else
            {
                progress += (1f / postBlastCount) * 0.5f;
            }
        }

        newFillAmount = progress;
        fillAmounUpdated = true;
    }


}
