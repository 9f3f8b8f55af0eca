/*
 * Runs a singleton dialogue box that plays a queue of dialogues entry by entry. It shows a sliding
 * text panel and portrait panel, types each entry's text one character at a time with typing
 * sounds, and advances on ContinueDialogue. Callers fill the queue (StartDialogueSingle,
 * StartDialogueMultiple, or ClearDialogueQueue plus AddDialogueToQueue) and then StartDialogue
 * runs. The shared state is _dialogueQueue, _queueIndex, _dialogueIndex, _loadedDialogue and the
 * _loadedText/_parsedText pair. Update eases both panels toward positions chosen by the _isVisible
 * and _isCharVisible flags. A separate timed small panel shows hints and closes itself after a
 * countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later instance destroys its own GameObject.
    /// </summary>
    private static DialogueManager instance;
    public static DialogueManager Instance { get { return instance; } }

    [SerializeField] private ScoreScreen _scoreScreen;
    /// <summary>
    /// Each frame, Update uses this flag to pick the dialogue panel target, unlock the cursor and
    /// pick the input mode. StartDialogueNumerator sets it true and the end of the queue sets it
    /// false.
    /// </summary>
    [SerializeField] private bool _isVisible;
    public bool IsVisible { get { return _isVisible; } }

    /// <summary>
    /// Drives the portrait panel slide; Update forces it false whenever the dialogue panel is
    /// hidden.
    /// </summary>
    [SerializeField] private bool _isCharVisible;
    [SerializeField] private bool _InEnglish;

    /// <summary>
    /// Anchored positions: the visible one is read from the layout in Awake, the hidden one lies
    /// off screen, and the target is what UpdateTransforms eases toward.
    /// </summary>
    private Vector3 _charHiddenPos, _charVisiblePos, _charTargetPos;
    private Vector3 _diagHiddenPos, _diagVisiblePos, _diagTargetPos;

    /// <summary>
    /// Alpha starts at 0, so the dark overlay begins transparent and fades in once dialogue shows.
    /// </summary>
    private Color _darkPanelColor = new Color(0, 0, 0, 0);

    /// <summary>
    /// SetDialogueInfo indexes this array: 0 to 2 are the first character's Normal, Excited and
    /// Disappointed sprites, and 3 to 5 the other character's.
    /// </summary>
    [SerializeField] private GameObject[] _CharacterGameObjs;
    [SerializeField] private RectTransform _charTransform;
    [SerializeField] private RectTransform _diagTransform;
    [SerializeField] private Image _charImage;
    [SerializeField] private Image _darkPanel;
    [SerializeField] private Text _nameText;
    [SerializeField] private Text _diagText;
    /// <summary>
    /// _loadedText is the full text of the current entry and _parsedText the part typed so far;
    /// ContinueDialogue compares their lengths to choose between finishing and advancing.
    /// </summary>
    [SerializeField] private string _loadedText;
    [SerializeField] private string _parsedText;

    private AudioSource _audioSource;
    [SerializeField] private AudioClip[] typingClips;

    /// <summary>
    /// _queueIndex selects the current dialogue in this list and _dialogueIndex the entry inside
    /// _loadedDialogue.
    /// </summary>
    private List<Dialogue> _dialogueQueue = new List<Dialogue>();
    [SerializeField] private Dialogue _loadedDialogue;

    private CameraMovement _cameraMovement;
    private PlayerController _playerController;
    private WikiMenu _wikiMenu;
    private IngameMenu _ingameMenu;

    private int _dialogueIndex;
    /// <summary>
    /// Set by SkipDialogue; ParseText stops typing when it sees it.
    /// </summary>
    private bool _skipDialogue;
    private int _queueIndex;

    [SerializeField] private GameObject _smallTextPanelGO;
    [SerializeField] private Text _smallTextPanelText;
    /// <summary>
    /// Kept so a running hint countdown can be stopped before another one starts.
    /// </summary>
    private Coroutine _smallDialogueCoroutine;

    private void Awake()
    {
        // If instance exists and it is other than this object, destroy this object
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Positions must be captured here, before any UpdateTransforms call moves the panels,
        // because the layout position at this point becomes the visible one.
        GetPositions();
    }

    private void Start()
    {
        // Update dereferences the menus and player controller while dialogue is visible, so these
        // objects must exist in the scene.
        _audioSource = GetComponent<AudioSource>();
        _cameraMovement = FindObjectOfType<CameraMovement>();
        _playerController = FindObjectOfType<PlayerController>();
        _wikiMenu = FindObjectOfType<WikiMenu>();
        _ingameMenu = FindObjectOfType<IngameMenu>();

        _smallTextPanelText.text = LocalizationManager.Instance.GetLocalization("_gameIntroSmall");
    }

    /// <summary>
    /// The hidden positions shift each panel off screen by its own size. Example: a portrait panel
    /// 400 wide gets hidden x = -400, and a dialogue panel 300 tall gets hidden y = -150.
    /// </summary>
    private void GetPositions()
    {
        // Get character panel visible position
        _charVisiblePos = _charTransform.anchoredPosition;

        // Calculate character panel hidden position and set is as default value
        _charHiddenPos = _charVisiblePos;
        _charHiddenPos.x = -_charTransform.sizeDelta.x;
        _charTargetPos = _charHiddenPos;
        // Both panels snap to hidden at start, so the first dialogue slides them in.
        _charTransform.anchoredPosition = _charTargetPos;

        // Get dialogue panel visible position
        _diagVisiblePos = _diagTransform.anchoredPosition;

        // Calculate dialogue panel hidden position and set is as default value
        _diagHiddenPos = _diagVisiblePos;
        _diagHiddenPos.y = -_diagTransform.sizeDelta.y / 2;
        _diagTargetPos = _diagHiddenPos;
        _diagTransform.anchoredPosition = _diagTargetPos;
    }

    private void Update()
    {
        // Update diagTargetPos
        if (_isVisible)
        {
            _diagTargetPos = _diagVisiblePos;

            // Enable cursor
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;

            // While dialogue shows, an open wiki or in-game menu gets explosion controls;
            // otherwise dialogue controls are re-applied every frame.
            if (_wikiMenu.IsVisible || _ingameMenu.IsVisible)
            {
                _playerController.EnableExplosionControls();
            }
            else
            {
                _playerController.EnableDialogueControls();
            }
        }
        else
        {
            _diagTargetPos = _diagHiddenPos;
        }

        // Update charTargetPos
        _charTargetPos = _isCharVisible ? _charVisiblePos : _charHiddenPos;

        UpdateTransforms();

        // If dialogue is not visible, hide character panel and stop playing audio
        if (!_isVisible)
        {
            // Resetting the portrait flag makes the next dialogue slide the portrait in again.
            _isCharVisible = false;
            _audioSource.Stop();
            StopCoroutine(ParseText());
        }
    }

    /// <summary>
    /// Each frame moves 10% of the remaining distance, so the motion eases out and its speed
    /// depends on frame rate. Example: overlay alpha goes 0, 0.05, 0.095 and so on toward 0.5.
    /// </summary>
    private void UpdateTransforms()
    {
        // Update dark panel opacity
        float a = _isVisible ? 0.5f : 0;
        _darkPanelColor.a = Mathf.Lerp(_darkPanelColor.a, a, 0.1f);
        _darkPanel.color = _darkPanelColor;

        // Update character transform
        _charTransform.anchoredPosition = Vector3.Lerp(_charTransform.anchoredPosition, _charTargetPos, 0.1f);

        // Update dialogue transform
        _diagTransform.anchoredPosition = Vector3.Lerp(_diagTransform.anchoredPosition, _diagTargetPos, 0.1f);
    }

    /// <summary>
    /// Resets the typing state and entry index only; the queue index and loaded dialogue stay as
    /// they are.
    /// </summary>
    public void ClearDialogue()
    {
        _parsedText = "";
        _diagText.text = _parsedText;
        _dialogueIndex = 0;
        _skipDialogue = false;
    }

    /// <summary>
    /// Needs a non-empty queue, _queueIndex in range and at least one entry, otherwise the indexing
    /// throws. The portrait is set from entry 0 before the reset, and then the coroutine shows the
    /// panel and starts typing.
    /// </summary>
    public void StartDialogue()
    {
        _loadedDialogue = _dialogueQueue[_queueIndex];
        SetDialogueInfo(_dialogueQueue[_queueIndex].Entries[0]);
        ClearDialogue();
        StartCoroutine(StartDialogueNumerator());
    }

    /// <summary>
    /// Maps character and mood to one slot in _CharacterGameObjs. Any character other than the
    /// first uses slots 3 to 5, and unknown moods fall back to Normal. Example: the second
    /// character Excited gives index 4.
    /// </summary>
    private void SetDialogueInfo(DialogueInfo info)
    {
        // The name label uses the same two-way character check as the sprite choice.
        _nameText.text = info.character == Character.RoosaRuuti ? "Roosa Ruuti" : "Topi Teräsvilla";

        int index = 0;
        // Set character and mood according to character mood
        if (info.character == Character.RoosaRuuti)
        {
            switch (info.mood)
            {
                case Mood.Normal:
                    index = 0;
                    break;
                case Mood.Excited:
                    index = 1;
                    break;
                case Mood.Disappointed:
                    index = 2;
                    break;
                default:
                    index = 0;
                    break;
            }
        }
        else
        {
            switch (info.mood)
            {
                case Mood.Normal:
                    index = 3;
                    break;
                case Mood.Excited:
                    index = 4;
                    break;
                case Mood.Disappointed:
                    index = 5;
                    break;
                default:
                    index = 3;
                    break;
            }
        }

        // Enable only the chosen sprite
        for (int i = 0; i < _CharacterGameObjs.Length; i++)
        {
            // Exactly one sprite is active afterwards, or none if the array is shorter than the
            // chosen index.
            if (i == index)
            {
                _CharacterGameObjs[i].SetActive(true);
            }
            else
            {
                _CharacterGameObjs[i].SetActive(false);
            }
        }
    }

    // Press button to go trough dialogue
    public void ContinueDialogue()
    {
        // Presses while the panel is hidden do nothing. Otherwise the result is one of four:
        // finish the typing, type the next entry, start the next queued dialogue, or close and
        // hand control back.
        if (!_isVisible)
        {
            return;
        }

        StopCoroutine(ParseText());

        // The flag is read from the entry being left. The swap coroutine reads the indexes only
        // after its 1 s wait, so it shows the sprite for whichever entry is current by then.
        if (_loadedDialogue.Entries[_dialogueIndex].swapCharacter)
        {
            StartCoroutine(SwapCharacters());
        }

        // If diaglogue text is not at the end, then skip to the end of it. Otherwise progress to the next dialoge entries
        if (_parsedText.Length < _loadedText.Length)
        {
            SkipDialogue();
        }
        else
        {
            if (_dialogueIndex < _loadedDialogue.Entries.Length - 1)
            {
                _dialogueIndex++;
                _skipDialogue = false;

                _diagText.text = "";
                StartCoroutine(ParseText());
            }
            else
            {
                if (_queueIndex < _dialogueQueue.Count - 1)
                {
                    _queueIndex++;
                    // With a swap, the next dialogue starts after a 0.5 s delay. Without one,
                    // StartDialogue runs right away.
                    if (_loadedDialogue.Entries[_dialogueIndex].swapCharacter)
                    {
                        StartCoroutine(SwapCharactersAtEndOfDialogue());
                    }
                    else
                    {
                        StartDialogue();
                    }

                    // On the swap path these lines point the indexes at the next dialogue's first
                    // entry before SwapCharactersAtEndOfDialogue reads them. On the other path
                    // they repeat state StartDialogue already set.
                    _dialogueIndex = 0;
                    _skipDialogue = false;
                    _loadedDialogue = _dialogueQueue[_queueIndex];
                    _diagText.text = "";
                }
                else
                {
                    // End of the whole queue: the panels hide and the task phase decides what
                    // follows. Explosion shows the explode button, any other unfinished phase
                    // reopens the task popup, and both re-enable player controls; Completed only
                    // calls PostBlastCompleted.
                    _isVisible = false;
                    _isCharVisible = false;

                    if (TaskManager.Instance.CurrentPhase == TaskPhase.Explosion)
                    {
                        UIManager.Instance.ShowExplodeButton();

                        GameManager.Instance.EnablePlayerControls();
                    }
                    else if (TaskManager.Instance.CurrentPhase != TaskPhase.Completed)
                    {
                        UIManager.Instance.UpdateTaskPopupMenuState(true);

                        GameManager.Instance.EnablePlayerControls();
                    }
                    else
                    {
                        UIManager.Instance.PostBlastCompleted();
                    }
                }
            }
        }
    }

    public void SkipDialogue()
    {
        // Stops every coroutine on this component, including typing, portrait swaps and the hint
        // countdown. That is why an open hint panel gets its countdown restarted.
        StopAllCoroutines();
        if (_smallTextPanelGO.activeSelf) SetSmallDialogueActive();

        SetDialogueInfo(_dialogueQueue[_queueIndex].Entries[_dialogueIndex]);

        _isCharVisible = true;
        // Snaps the portrait into place instead of waiting for the eased slide.
        _charTransform.anchoredPosition = _charVisiblePos;

        // Stays true until ClearDialogue or advancing to the next entry resets it.
        _skipDialogue = true;
        _parsedText = _loadedText;
        _diagText.text = _parsedText;
    }

    /// <summary>
    /// On the first show it waits 0.3 s so the panels start sliding in before typing. When already
    /// visible, typing starts at once.
    /// </summary>
    IEnumerator StartDialogueNumerator()
    {
        // If dialogue panel is not visible, show it before parsing text
        if (!_isVisible)
        {
            _isVisible = true;
            _isCharVisible = true;

            yield return new WaitForSeconds(0.3f);
            StartCoroutine(ParseText());
        }
        else
        {
            // If visible, then update dialogue text immediately
            _isVisible = true;
            _isCharVisible = true;
            StartCoroutine(ParseText());
        }
    }

    /// <summary>
    /// The portrait slides out for 1 s, gets the sprite for the then-current entry, and returns
    /// only if dialogue is still showing.
    /// </summary>
    IEnumerator SwapCharacters()
    {
        _isCharVisible = false;
        yield return new WaitForSeconds(1f);
        SetDialogueInfo(_dialogueQueue[_queueIndex].Entries[_dialogueIndex]);

        if (_isVisible)
        {
            _isCharVisible = true;

        }
    }  
    
    /// <summary>
    /// Same hide-and-return with a 0.5 s wait, then starts the dialogue now at _queueIndex.
    /// </summary>
    IEnumerator SwapCharactersAtEndOfDialogue()
    {
        _isCharVisible = false;
        yield return new WaitForSeconds(.5f);
        SetDialogueInfo(_dialogueQueue[_queueIndex].Entries[_dialogueIndex]);

        if (_isVisible)
        {
            _isCharVisible = true;

        }
        StartDialogue();
    }
    /// <summary>
    /// Waits 1 s first if the portrait is hidden, so it can slide in, then reveals one character
    /// every 0.05 s. Example: "Hi!" takes about 0.15 s and plays two clips, for 'H' and 'i' but not
    /// '!'.
    /// </summary>
    IEnumerator ParseText()
    {
        _parsedText = "";
        _loadedText = _loadedDialogue.Entries[_dialogueIndex].Dialogue;

        // If character panel is not visible, wait before parsing text
        if (!_isCharVisible)
        {
            yield return new WaitForSeconds(1f);
        }

        // Parse dialogue text char by char
        SetDialogueInfo(_dialogueQueue[_queueIndex].Entries[_dialogueIndex]);

        for (int i = 0; i < _loadedText.Length; i++)
        {
            // _parsedText holds exactly i characters here, so inserting at i appends.
            _parsedText = _parsedText.Insert(i, _loadedText[i] + "");

            if (_skipDialogue)// If is skipped, break out of for loop and skip the rest of parsing
            {
                break;
            }

            // Play only when character is letter or number
            if (char.IsLetterOrDigit(_loadedText[i]))
            {
                // The int overload of Random.Range excludes its maximum, so the index runs from 0
                // to Length - 1.
                _audioSource.clip = typingClips[Random.Range(0, typingClips.Length)];
                _audioSource.Play();
            }

            _diagText.text = _parsedText;

            // Wait before parsing next characters
            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator ShowSmallDialogue(bool taskHint=true)
    {
        // Shows the hint panel and side buttons for up to 15 s. When taskHint is true, it closes
        // early once HintSystem reports the selected task as valid for a hint.
        _smallTextPanelGO.SetActive(true);
        UIManager.Instance.UpdateSideButtonsState(true);

        float timer = 15;
        while (timer > 0)
        {
            yield return new WaitForEndOfFrame();
            // Counted down in real frame time, so the 15 s holds at any frame rate.
            timer -= Time.deltaTime;

            if (HintSystem.Instance.IsTaskValidForHint(HintSystem.Instance.SelectedTask) & taskHint)
            {
                _smallTextPanelGO.SetActive(false);
                timer = 0;
            }

        }
        // Only a completed countdown picks a new hint and resets the side buttons.
        _smallTextPanelGO.SetActive(false);
        HintSystem.Instance.SelectNewHint();
        UIManager.Instance.UpdateSideButtonsState(false);

    }

    public void HideSmallDialogue()
    {
        // Stopping here skips the countdown's ending, so no new hint is selected and the side
        // buttons keep their state.
        if (_smallDialogueCoroutine != null) StopCoroutine(_smallDialogueCoroutine);
        _smallTextPanelGO.SetActive(false);
    }

    public void AddDialogueToQueue(Dialogue dialogue)
    {
        _dialogueQueue.Add(dialogue);
    }
    /// <summary>
    /// Only the queue index resets; _dialogueIndex and _loadedDialogue keep their values until the
    /// next StartDialogue.
    /// </summary>
    public void ClearDialogueQueue()
    {
        _dialogueQueue.Clear();
        _queueIndex = 0;
    }

    public void StartDialogueSingle(Dialogue dialogue)
    {
        // Interrupts whatever is running, restarting an open hint's countdown, and replaces the
        // queue with this one dialogue.
        StopAllCoroutines();
        if (_smallTextPanelGO.activeSelf) SetSmallDialogueActive();

        // Reset queue index and queue 
        _queueIndex = 0;
        _dialogueQueue.Clear();

        // Add only one dialogue
        _dialogueQueue.Add(dialogue);

        _diagText.text = "";

        // Start first dialogue
        StartDialogue();

        UIManager.Instance.UpdateTaskPopupMenuState(false);
        // Hides the task popup and switches to dialogue input while the dialogue plays.
        GameManager.Instance.EnableDialogueControls();
    }

    /// <summary>
    /// Replaces the queue like StartDialogueSingle, but running coroutines keep going. An empty
    /// array makes StartDialogue throw on index 0.
    /// </summary>
    public void StartDialogueMultiple(Dialogue[] dialogues)
    {
        // Reset queue index and queue 
        _queueIndex = 0;
        _dialogueQueue.Clear();

        // Add all dialogues to queue
        for (int i = 0; i < dialogues.Length; i++)
        {
            _dialogueQueue.Add(dialogues[i]);
        }

        StartDialogue();

        UIManager.Instance.UpdateTaskPopupMenuState(false);

        GameManager.Instance.EnableDialogueControls();
    }

    public void StartSmallDialogue(Dialogue dialogue, bool taskHint = true)
    {
        // The panel gets the first entry's text. If Entries is empty, the previous text stays.
        for (int i = 0; i < dialogue.Entries.Length; i++)
        {
            _smallTextPanelText.text = dialogue.Entries[0].Dialogue;
        }

        if (_smallDialogueCoroutine != null) StopCoroutine(_smallDialogueCoroutine);
        _smallDialogueCoroutine = StartCoroutine(ShowSmallDialogue(taskHint));
    }

    /// <summary>
    /// Restarts the 15 s countdown with taskHint true and leaves the panel text unchanged.
    /// </summary>
    public void SetSmallDialogueActive()
    {
        if (_smallDialogueCoroutine != null) StopCoroutine(_smallDialogueCoroutine);
        _smallDialogueCoroutine = StartCoroutine(ShowSmallDialogue());
    }
}
