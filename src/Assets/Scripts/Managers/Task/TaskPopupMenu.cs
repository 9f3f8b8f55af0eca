/*
 * Runs the multiple-choice popup for whichever task TaskManager has selected. Calling
 * UpdateTaskPopupMenuState(true) shows the buttons and fills in the task texts. It then replays
 * the stored answer marks from TaskHistoryManager, hides unused wrong-answer buttons and orders
 * and letters the buttons. While the component is enabled it also listens to
 * TaskHistoryManager.UpdateCheckMarkAction, so a new answer updates its mark at once. The answer
 * buttons call ExecuteCorrect, ExecuteIncorrect1 or ExecuteIncorrect2, which forward to the
 * selected task. Closing the menu clears that task, so the Execute methods only work while the
 * menu is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Obdeto;

public class TaskPopupMenu : MonoBehaviour
{
    /// <summary>
    /// Root of the visible popup; UpdateTaskPopupMenuState toggles it and UpdateTransform moves its
    /// RectTransform.
    /// </summary>
    [SerializeField] private GameObject buttonContainer;
    [SerializeField] private GameObject selectedObject;
    /// <summary>
    /// The correct-answer button, which a buttonOrder value of 0 refers to.
    /// </summary>
    [SerializeField] private TaskPopupButton _button;
    private RectTransform _buttonRectTransform;
    /// <summary>
    /// Indexed directly as [0] and [1], so at least two entries are needed; buttonOrder values 1
    /// and 2 refer to them.
    /// </summary>
    [SerializeField] private TaskPopupButton[] _incorrectButtons;
    private RectTransform[] _incorrectButtonsRectTransforms;
    [SerializeField] private Text _taskName;
    [SerializeField] private Text _correctText;
    /// <summary>
    /// Filled in SetMenu, one entry per IncorrectTask string, using the localized text.
    /// </summary>
    [SerializeField] private Text[] _incorrectText = new Text[2];
    private TaskObject selectedTaskObject;
    private GraphicRaycaster gr;
    /// <summary>
    /// Slot i of this array and of _incorrectMarks belongs to TaskNumber i + 1 in ShowCheckMark, so
    /// both arrays need three entries.
    /// </summary>
    [SerializeField] private GameObject[] _correntCheckMarks = new GameObject[3];
    [SerializeField] private GameObject[] _incorrectMarks = new GameObject[3];
    [SerializeField] private GameObject aLetterObject;
    [SerializeField] private GameObject bLetterObject;
    [SerializeField] private GameObject cLetterObject;
    /// <summary>
    /// Rebuilt in play order each time a randomized menu opens; its position decides each button's
    /// letter.
    /// </summary>
    [SerializeField] private List<TaskPopupButton> newButtonOrder = new List<TaskPopupButton>();
    public GraphicRaycaster GraphicRaycaster => gr;
    public GameObject SelectedObject { get { return selectedObject; } set { selectedObject = value; } }
    /// <summary>
    /// Caches the RectTransforms that UpdateButtonOrder reorders, so the menu must not open before
    /// Start has run.
    /// </summary>
    private void Start()
    {
        gr = GetComponent<GraphicRaycaster>();
        _buttonRectTransform = _button.GetComponent<RectTransform>();
        _incorrectButtonsRectTransforms = new RectTransform[_incorrectButtons.Length];
        for (int i = 0; i < _incorrectButtonsRectTransforms.Length; i++)
        {
            _incorrectButtonsRectTransforms[i] = _incorrectButtons[i].GetComponent<RectTransform>();
        }
    }

    void OnEnable()
    {
        TaskHistoryManager.UpdateCheckMarkAction += ShowCheckMark;
    }
    void OnDisable()
    {
        TaskHistoryManager.UpdateCheckMarkAction -= ShowCheckMark;
    }
    /// <summary>
    /// Shows one wrong-answer button and letter per wrong answer. For example, a count of 1 shows
    /// the first button and B and hides the second button and C. Any count above 2 gives the same
    /// result as 2, and the A letter is never touched here.
    /// </summary>
    void HandleButtonVisibility()
    {
        switch (selectedTaskObject._incorrectAnswerCount)
        {
            case 0:
                _incorrectButtons[0].gameObject.SetActive(false);
                _incorrectButtons[1].gameObject.SetActive(false);
                bLetterObject.SetActive(false);
                cLetterObject.SetActive(false);
                break;
            case 1:
                _incorrectButtons[0].gameObject.SetActive(true);
                _incorrectButtons[1].gameObject.SetActive(false);
                bLetterObject.SetActive(true);
                cLetterObject.SetActive(false);
                break;
            case 2:
                _incorrectButtons[0].gameObject.SetActive(true);
                _incorrectButtons[1].gameObject.SetActive(true);
                bLetterObject.SetActive(true);
                cLetterObject.SetActive(true);
                break;
            default:
                _incorrectButtons[0].gameObject.SetActive(true);
                _incorrectButtons[1].gameObject.SetActive(true);
                bLetterObject.SetActive(true);
                cLetterObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Each SetAsLastSibling moves a button to the end of its parent's children, so calling it in
    /// sequence leaves the siblings in that sequence.
    /// </summary>
    void UpdateButtonOrder()
    {

        // Randomized path, for example buttonOrder [2,0,1]: the second wrong button, then the
        // correct one, then the first wrong one. They get A, B and C by position. Values other
        // than 0 to 2 are skipped, so the later buttons move up a letter.
        if (selectedTaskObject._RandomizeButtonOrder == true)
        {
            newButtonOrder.Clear();
            for (int i = 0; i < selectedTaskObject.buttonOrder.Count; i++)
            {
                switch (selectedTaskObject.buttonOrder[i])
                {
                    case 0:
                        _buttonRectTransform.SetAsLastSibling();
                        newButtonOrder.Add(_button);
                        break;
                    case 1:
                        _incorrectButtonsRectTransforms[0].SetAsLastSibling();
                        newButtonOrder.Add(_incorrectButtons[0]);
                        break;
                    case 2:
                        _incorrectButtonsRectTransforms[1].SetAsLastSibling();
                        newButtonOrder.Add(_incorrectButtons[1]);
                        break;
                    default:
                        break;
                }
            }
            for (int i = 0; i < newButtonOrder.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        newButtonOrder[i].SetLetterText("A");
                        break;
                    case 1:
                        newButtonOrder[i].SetLetterText("B");
                        break;
                    case 2:
                        newButtonOrder[i].SetLetterText("C");
                        break;
                    default:
                        break;
                }
            }
            // Returning here keeps the fixed ordering below from undoing the shuffle.
            return;
        }
        // Fixed order: the correct button is A, the first wrong button is B, and every later wrong
        // button is labelled C.
        _buttonRectTransform.SetAsLastSibling();
        _button.SetLetterText("A");
        for (int i = 0; i < _incorrectButtonsRectTransforms.Length; i++)
        {
            _incorrectButtonsRectTransforms[i].SetAsLastSibling();
            if (i == 0)
            {
                _incorrectButtons[i].SetLetterText("B");
            }
            else
            {
                _incorrectButtons[i].SetLetterText("C");
            }
        }
    }

    /// <summary>
    /// Clamps the position of the TaskPopupMenu inside the screen
    /// </summary>
    void UpdateTransform()
    {
        // With nothing selected there is no world point to follow, so the position is left as it
        // is.
        if (selectedObject == null)
            return;
        RectTransform rt = buttonContainer.GetComponent<RectTransform>();
        Vector2 size = rt.sizeDelta;

        // Screen y counts up from the bottom, so subtracting Screen.height moves it into the range
        // from -Screen.height to 0. Example: on a 1920x1080 screen with a 400x300 container and
        // the object at (1800, 900), x becomes 2250 and is clamped to 1920, while y becomes -180,
        // which lies within -780 to 0 and is kept.
        Vector3 targetPosition = Camera.main.WorldToScreenPoint(selectedObject.transform.position) + new Vector3(size.x + 50, -Screen.height);
        targetPosition.x = Mathf.Clamp(targetPosition.x, size.x, Screen.width);
        targetPosition.y = Mathf.Clamp(targetPosition.y, -Screen.height + size.y, 0);

        rt.anchoredPosition = targetPosition;
    }

    /// <summary>
    /// Maps TaskNumber 1, 2 and 3 to mark slots 0, 1 and 2 and shows exactly one mark of that pair.
    /// Any other number is ignored. A later entry for the same slot overwrites an earlier one.
    /// </summary>
    private void ShowCheckMark(TaskData taskData)
    {
        switch (taskData.TaskNumber)
        {
            case 1:
                if (taskData.CorrectAnswer)
                {
                    _correntCheckMarks[0].SetActive(true);
                    _incorrectMarks[0].SetActive(false);
                }
                else
                {
                    _correntCheckMarks[0].SetActive(false);
                    _incorrectMarks[0].SetActive(true);
                }

                break;
            case 2:
                if (taskData.CorrectAnswer)
                {
                    _correntCheckMarks[1].SetActive(true);
                    _incorrectMarks[1].SetActive(false);
                }
                else
                {
                    _correntCheckMarks[1].SetActive(false);
                    _incorrectMarks[1].SetActive(true);
                }

                break;
            case 3:
                if (taskData.CorrectAnswer)
                {
                    _correntCheckMarks[2].SetActive(true);
                    _incorrectMarks[2].SetActive(false);
                }
                else
                {
                    _correntCheckMarks[2].SetActive(false);
                    _incorrectMarks[2].SetActive(true);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Turns off every mark in both arrays; it is used before replaying history and when the menu
    /// closes.
    /// </summary>
    public void HideCheckMarks()
    {
        for (int i = 0; i < _correntCheckMarks.Length; i++)
        {
            _correntCheckMarks[i].SetActive(false);
        }
        for (int i = 0; i < _incorrectMarks.Length; i++)
        {
            _incorrectMarks[i].SetActive(false);
        }
    }
    /// <summary>
    /// Only the wrong-answer texts go through LocalizationManager; the correct text is assigned as
    /// stored.
    /// </summary>
    private void SetMenu()
    {
        selectedTaskObject = TaskManager.Instance.SelectedTaskObject;
        selectedObject = TaskManager.Instance.SelectedObject;
        _taskName.text = selectedTaskObject.TaskName;
        _correctText.text = selectedTaskObject.CorrectTask;
        for (int i = 0; i < selectedTaskObject.IncorrectTask.Length; i++)
        {
            _incorrectText[i].text = LocalizationManager.Instance.GetLocalization(selectedTaskObject.IncorrectTask[i]);
        }
        // Clearing first stops marks from the previously opened task staying visible. A null
        // history leaves all marks hidden.
        HideCheckMarks();
        List<TaskData> taskData = TaskHistoryManager.Instance.GetHistoryData(selectedTaskObject);
        if (taskData != null)
        {
            for (int i = 0; i < taskData.Count; i++)
            {
                TaskData tD = taskData[i];
                // A task shared by several objects keeps one history, so only entries whose object
                // list contains the selected object are shown.
                if (selectedTaskObject.MultipleTasks)
                {
                    if (tD.TaskGameObjectList.Contains(selectedObject))
                    {
                        ShowCheckMark(tD);
                    }
                }
                else
                {
                    ShowCheckMark(tD);
                }

            }
        }
        UISoundManager.instance.PlayFeedbackQuestion();
    }
    public void UpdateTaskPopupMenuState(bool state)
    {
        buttonContainer.SetActive(state);
        if(state == true)
        {
            // SetMenu must run first, because the next two calls read the selectedTaskObject it
            // assigns.
            SetMenu();
            HandleButtonVisibility();
            UpdateButtonOrder();
        }
        else
        {
            // Dropping the task here means the Execute methods only work while the menu is open.
            selectedTaskObject = null;
            HideCheckMarks();
        }
    }

    public void ExecuteCorrect()
    {
        selectedTaskObject.PlayAnswerSound(selectedTaskObject._taskPhase, true);
        selectedTaskObject.ExecuteCorrect();
    }
    public void ExecuteIncorrect1()
    {
        selectedTaskObject.PlayAnswerSound(selectedTaskObject._taskPhase, false);
        // Flags the first wrong answer as used before the task runs its own handling of it.
        selectedTaskObject.InCorrectAnswersUsed[0] = true;
        selectedTaskObject.ExecuteIncorrect1();

    }
    public void ExecuteIncorrect2()
    {
        selectedTaskObject.PlayAnswerSound(selectedTaskObject._taskPhase, false);
        selectedTaskObject.InCorrectAnswersUsed[1] = true;
        selectedTaskObject.ExecuteIncorrect2();
    }
}
