/*
 * Shows a hover panel for a task object: its name, its answer options labelled A, B and C, and a
 * history row with a check mark for each earlier attempt. While enabled, it listens to the static
 * ProgressbarHandle show and hide events. ShowPanel fills the answer rows from the TaskObject in
 * fixed or randomized order, then rebuilds the history from TaskHistoryManager. History panels are
 * pooled: created only when more are needed, and hidden rather than destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Obdeto;
using UnityEngine.EventSystems;

public class TaskProgressPanel : MonoBehaviour, IPointerExitHandler
{

    [SerializeField] private GameObject taskProgressPanel;
    [SerializeField] private Text taskNameText;

    [SerializeField] private List<TaskProgressPanelTask> taskList;

    [SerializeField] private GameObject historyPanelTemplate;
    [SerializeField] private GameObject historyPanelTemplateParent;

    private TaskObject selectedObject;
    private List<GameObject> historyPanels = new List<GameObject>();
    private List<TaskProgressPanelTask> newPanelOrder = new List<TaskProgressPanelTask>();

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
        // disabled panel.
        ProgressbarHandle.ShowTaskProgressEvent += ShowPanel;
        ProgressbarHandle.HideTaskProgressEvent += HidePanel;
    }

    private void OnDisable()
    {
        ProgressbarHandle.ShowTaskProgressEvent -= ShowPanel;
        ProgressbarHandle.HideTaskProgressEvent -= HidePanel;
    }

    private void ShowPanel(TaskObject taskObject, Vector3 position)
    {
        selectedObject = taskObject;

        // Only x follows the event position; y and z stay where the panel was placed.
        taskProgressPanel.transform.localPosition = new Vector3(position.x, taskProgressPanel.transform.localPosition.y, taskProgressPanel.transform.localPosition.z);

        taskProgressPanel.SetActive(true);

        taskNameText.text = taskObject.TaskName;

        if (!taskObject._RandomizeButtonOrder)
        {
            // The correct text is shown as given, while incorrect entries are looked up through
            // LocalizationManager. taskList needs at least _incorrectAnswerCount + 1 rows.
            taskList[0].SetPanel(taskObject.CorrectTask);
            taskList[0].SetLetterText("A");

            for (int i = 0; i < taskObject._incorrectAnswerCount; i++)
            {
                taskList[i + 1].SetPanel(LocalizationManager.Instance.GetLocalization(taskObject.IncorrectTask[i]));
            
                // The first incorrect answer gets B and any later ones get C, so two incorrect
                // answers give A, B, C.
                if (i == 0)
                {
                    taskList[i + 1].SetLetterText("B");
                }
                else
                {
                    taskList[i + 1].SetLetterText("C");
                }
            }
        }
        else
        {
            newPanelOrder.Clear();
            for (int i = 0; i < taskObject.buttonOrder.Count; i++)
            {
                string taskText;

                // A buttonOrder value of 0 means the correct answer, and k means IncorrectTask[k -
                // 1]. For example, [2, 0, 1] puts IncorrectTask[1], the correct answer and
                // IncorrectTask[0] in rows 0 to 2.
                if (taskObject.buttonOrder[i] == 0)
                {
                    taskText = taskObject.CorrectTask;
                }
                else
                {
                    taskText = LocalizationManager.Instance.GetLocalization(taskObject.IncorrectTask[taskObject.buttonOrder[i] - 1]);
                }

                taskList[i].SetPanel(taskText);
                newPanelOrder.Add(taskList[i]);
            }

            // Letters follow row position, not which answer is in the row; rows past the third get
            // no letter.
            for (int i = 0; i < newPanelOrder.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        newPanelOrder[i].SetLetterText("A");
                        break;

                    case 1:
                        newPanelOrder[i].SetLetterText("B");
                        break;

                    case 2:
                        newPanelOrder[i].SetLetterText("C");
                        break;
                }
            }
        }


        //setting up history panels
        List<TaskData> taskDataList = TaskHistoryManager.Instance.GetHistoryData(taskObject);
        UpdateHistoryPanel(taskDataList);
    }

    private void HidePanel()
    {
        taskProgressPanel.SetActive(false);

        for (int i = 0; i < taskList.Count; i++)
        {
            taskList[i].ResetPanel();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Moving the pointer off the panel hides it, the same as the hide event.
        HidePanel();
    }

    private void UpdateHistoryPanel(List<TaskData> taskDataList)
    {
        HideHistoryPanels();

        // With no template, no parent or no history entries, every pooled panel simply stays
        // hidden.
        if (historyPanelTemplate != null && historyPanelTemplateParent != null && taskDataList.Count > 0)
        {
            for (int i = 0; i < taskDataList.Count; i++)
            {
                GameObject historyPanel;

                if (i < historyPanels.Count)
                {
                    // Activate the preallocated panel
                    historyPanel = historyPanels[i];
                    historyPanel.SetActive(true);
                }
                else
                {
                    // Create a new panel
                    historyPanel = Instantiate(historyPanelTemplate);
                    historyPanel.transform.SetParent(historyPanelTemplateParent.transform, false);
                    // New panels go first among the parent's children, ahead of ones created
                    // earlier.
                    historyPanel.transform.SetAsFirstSibling();
                    historyPanel.SetActive(true);

                    // Add the allocated panel to the list
                    historyPanels.Add(historyPanel);
                }

                TaskHistoryPanel taskHistory = historyPanel.GetComponent<TaskHistoryPanel>();

                bool correctAnswer = false;
                int taskNumber = 0;

                if (selectedObject._RandomizeButtonOrder)
                {
                    correctAnswer = taskDataList[i].CorrectAnswer;
                    // Maps the stored 1-based TaskNumber to the row it was shown in. With
                    // buttonOrder [2, 0, 1], TaskNumber 1 finds value 0 at index 1, giving row
                    // number 2 and letter B. A value not in the list gives -1 + 1 = 0, so no
                    // letter.
                    taskNumber = selectedObject.buttonOrder.IndexOf(taskDataList[i].TaskNumber - 1) + 1;
                }
                else
                {
                    correctAnswer = taskDataList[i].CorrectAnswer;
                    taskNumber = taskDataList[i].TaskNumber;
                }



                string taskLetter = "";

                // Numbers 1 to 3 mark the matching answer row; when several entries name the same
                // row, the last entry's result stays on its check mark.
                switch (taskNumber)
                {
                    case 1:
                        taskLetter = "A";
                        taskList[0].SetCheckMark(correctAnswer);
                        break;

                    case 2:
                        taskLetter = "B";
                        taskList[1].SetCheckMark(correctAnswer);
                        break;

                    case 3:
                        taskLetter = "C";
                        taskList[2].SetCheckMark(correctAnswer);
                        break;

                    default:
                        taskLetter = "";
                        break;
                }

                taskHistory.SetPanel(taskLetter, correctAnswer);
            }
        }
    }

    private void HideHistoryPanels()
    {
        // Turn off all preallocated panels
        for (int i = 0; i < historyPanels.Count; i++)
        {
            historyPanels[i].SetActive(false);
        }
    }
}
