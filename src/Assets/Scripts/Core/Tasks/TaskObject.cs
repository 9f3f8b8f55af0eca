/*
 * Base behaviour for interactive task props: it highlights selections, drags the object with the
 * mouse by steering rigidbody velocities, stands the object back up after a drop, keeps it inside
 * the play area and reports completion. Start runs the CreateObjects hook, stores the
 * taskObjectList transforms, builds the button order and then collects or creates the highlight
 * children and rigidbodies. Each FixedUpdate keeps the object in bounds and runs the flip and
 * upright logic and the ChildUpdate hook. Until CompletedCorrectly is true, it also drags toward
 * MousePos while DoTask has enabled dragging, and in Move mode checks placement against the
 * current target. Setting CompletedCorrectly notifies TaskManager, and LateUpdate then raises the
 * static OnTaskCompleted once per instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Obdeto;

public class TaskObject : MonoBehaviour
{
    protected Camera mainCamera;

    public TaskPhase _taskPhase;
    private TaskMode _taskMode;

    [SerializeField]
    protected List<GameObject> taskObjectList = new List<GameObject>();

    /// <summary>
    /// Holds references to the live Transform components, not snapshots, so later moves of the task
    /// objects show through these entries.
    /// </summary>
    List<Transform> _taskObjectDefaultTransform = new List<Transform>();

    /// <summary>
    /// Replaced in Start by every Rigidbody on this object and its children, so the inspector value
    /// does not survive into play.
    /// </summary>
    [SerializeField]
    private Rigidbody[] rigidbodys = new Rigidbody[1];

    Material _material;
    protected Rigidbody rb;
    protected Collider _collider;
    [SerializeField]
    private bool bluffObject;

    private bool _hasBeenAnsweredCorrectly = false;
    private bool _completedCorreclty = false;

    public bool _RandomizeButtonOrder;

    public List<int> buttonOrder;

    private Vector3 _prevPos;
    private Vector3 _currentPos;
    private Vector3 _deltaPos;
    private Vector3 _targetPos;
    [SerializeField]
    private float _dragHeightMultiplier = 1;
    [SerializeField]
    private string[] _incorrectTask = new string[2];

    [SerializeField]
    private Dialogue _correctDialogue;
    [SerializeField]
    private List<Dialogue> _incorrectDialogues = new List<Dialogue>();



    /// <summary>
    /// bool requirested UI manager
    /// </summary>
    public bool _dragObject = false;

    /// <summary>
    /// The entry picked by ChangeCurrentTargetObject becomes _currentTargetObject, which
    /// CheckIfObjectsInArea measures against.
    /// </summary>
    [SerializeField]
    private List<TargetObject> _targetObjectList = new List<TargetObject>();
    private TargetObject _currentTargetObject;

    private Vector3 _mousePos;
    /// <summary>
    /// _flipObject is true while FlipObjectCoroutine runs, and _rotateObject is true while bodies
    /// are turned upright; the collision freeze in FlipObject waits until both are false.
    /// </summary>
    private bool _flipObject = false, _rotateObject = false;
    public int _incorrectAnswerCount;


    /// <summary>
    /// Kept at two entries by OnValidate to match _incorrectTask.
    /// </summary>
    bool[] _incorrectAnswersUsed = new bool[2];

    [SerializeField]
    private string _taskName;
    [SerializeField]
    private string _correctTask;
    [SerializeField]
    private string _taskHint;
    [SerializeField]
    protected HighlightableObject[] highlightableObjects;
    [SerializeField]
    private bool multipleTasks = false;
    // mikäli halutaan objecti poistaa collisiosta tehtävän jälkeen.
    [SerializeField]
    private bool _disableCollisionAfterDone;

    /// <summary>
    /// Static, so one subscriber hears completions from every TaskObject in the scene.
    /// </summary>
    public static UnityAction OnTaskCompleted;

    public TaskMode TaskMode { get => _taskMode; set => _taskMode = value; }
    public List<GameObject> TaskObjectList { get => taskObjectList; set => taskObjectList = value; }
    /// <summary>
    /// Every assignment of true calls TaskManager.TaskCompleted, including a repeat assignment of
    /// true; the one-shot event is handled separately in LateUpdate.
    /// </summary>
    public bool CompletedCorrectly
    {
        get { return _completedCorreclty; }
        set
        {
            _completedCorreclty = value;

            if(CompletedCorrectly)
            {
                TaskManager.Instance.TaskCompleted();
            }
        }
    }

    public bool HasBeenAnsweredCorrectly { get => _hasBeenAnsweredCorrectly; set => _hasBeenAnsweredCorrectly = value; }
    public bool[] InCorrectAnswersUsed { get => _incorrectAnswersUsed; set => _incorrectAnswersUsed = value; }
    public bool BluffObject { get => bluffObject; set => bluffObject = value; }
    public Dialogue CorrectDialogue { get => _correctDialogue; set => _correctDialogue = value; }
    public List<Dialogue> InCorrectDialogues { get => _incorrectDialogues; set => _incorrectDialogues = value; }
    public Vector3 MousePos { get => _mousePos; set => _mousePos = value; }
    public List<TargetObject> TargetObjectList { get => _targetObjectList; set => _targetObjectList = value; }
    public TargetObject CurrentTargetObject { get => _currentTargetObject; set => _currentTargetObject = value; }
    public Rigidbody[] RigidBodys { get => rigidbodys; set => rigidbodys = value; }
    public Vector3 PrevPos { get => _prevPos; set => _prevPos = value; }
    /// <summary>
    /// The getter returns the localized text for the stored key, while the setter stores a key, so
    /// reading back a set value does not return what was written.
    /// </summary>
    public string TaskHint { get => LocalizationManager.Instance.GetLocalization(_taskHint); set => _taskHint = value; }
    public string TaskName
    {
        get
        {
            return LocalizationManager.Instance.GetLocalization(_taskName);
        }
    }
    public string CorrectTask
    {
        get
        {
            return LocalizationManager.Instance.GetLocalization(_correctTask);

        }
    }
    public string[] IncorrectTask
    {
        get
        {
            return _incorrectTask;
        }

    }

    public bool MultipleTasks { get => multipleTasks; set => multipleTasks = value; }
    public bool FlipWhenStopped { get; set; }

    private bool canInvokeTaskCompleted = true;


    // allow maximum amount of tasks so that inspector does not mess up things. 
    private void OnValidate()
    {
        // Inspector edits that change the array size are resized back to two entries on
        // validation.
        if (_incorrectTask.Length != 2)
            System.Array.Resize(ref _incorrectTask, 2);
        if (_incorrectTask.Length != 2)
            System.Array.Resize(ref _incorrectAnswersUsed, 2);
    }
    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        _collider = GetComponent<Collider>();
        mainCamera = Camera.main;

        // The material must sit in a Resources folder under this exact name; CreateChildObject
        // assigns it to each generated highlight mesh.
        _material = Resources.Load<Material>("HightlightMaterial");
    }
    protected bool canChangeScore = true;
    private void Start()
    {

        // CreateObjects runs first so that objects a subclass adds to taskObjectList are recorded
        // by SetDefaultTransforms.
        CreateObjects();
        SetDefaultTransforms();
        RandomizeButtonOrder();
        highlightableObjects = GetComponentsInChildren<HighlightableObject>();

        // Highlight children are generated only when none already exist under this object.
        if (highlightableObjects.Length == 0)
        {
            CreateHighlightableObject();
        }

        rigidbodys = GetComponentsInChildren<Rigidbody>();

        _prevPos = transform.position;
    }

    private void FixedUpdate()
    {
        CheckIfOutOfBounds();
        FlipObject();
        ChildUpdate();

        // Bounds, flipping and ChildUpdate still run after completion; only dragging and the
        // placement check stop.
        if (CompletedCorrectly)
            return;

        if (_dragObject)
        {
            // A drag cancels any upright rotation still in progress from an earlier drop.
            _rotateObject = false;
            Drag(MousePos);
        }

        if (!CompletedCorrectly && _currentTargetObject != null && this.TaskMode == TaskMode.Move)
        {
            CheckIfObjectsInArea();
        }
    }

    private void LateUpdate()
    {
        // canInvokeTaskCompleted makes the static event fire only once per instance, even though
        // CompletedCorrectly stays true on later frames.
        if(CompletedCorrectly && canInvokeTaskCompleted)
        {
            canInvokeTaskCompleted = false;
            OnTaskCompleted?.Invoke();
        }
    }

    public virtual void CreateObjects() { }
    public virtual void ChildUpdate() { }
    public virtual void HideObjects() { }

    void SetDefaultTransforms()
    {
        if (TaskObjectList.Count > 0)
        {
            for (int i = 0; i < TaskObjectList.Count; i++)
            {
                Transform t = TaskObjectList[i].gameObject.transform;
                _taskObjectDefaultTransform.Add(t);
            }
        }
    }
    /// <summary>
    /// Adds an invisible copy of this object's mesh, with the highlight material, as a child at
    /// this object's pose and stores its HighlightableObject at the given slot. This object needs a
    /// MeshFilter, and the highlightableObjects array must already be sized to hold the index.
    /// </summary>
    void CreateChildObject(int index)
    {
        GameObject obj = new GameObject();
        obj.transform.parent = transform;
        obj.transform.position = this.transform.position;
        obj.transform.rotation = this.transform.rotation;
        obj.transform.localScale = Vector3.one;
        MeshRenderer renderer = obj.AddComponent<MeshRenderer>();
        MeshFilter filter = obj.AddComponent<MeshFilter>();
        filter.mesh = this.GetComponent<MeshFilter>().mesh;
        renderer.material = _material;
        renderer.enabled = false;
        HighlightableObject highlight = obj.AddComponent<HighlightableObject>();
        highlightableObjects[index] = highlight;
    }



    /// <summary>
    /// Bulldozor Bladehan Task, Quest status chekcer to use everywhere
    /// </summary>
    bool CheckIfObjectsInArea()
    {
        // When InsideArea is true, every task object must lie within radius of the target. Example
        // with radius 5: an object 3 units away passes, and one 6 units away fails. When
        // InsideArea is false, an object fails only if it is within radius and inside the collider
        // bounds. Objects farther away pass in that case.
        bool includeObjects = _currentTargetObject.InsideArea;
        // The half-width of the collider bounds on x is used as the radius for every direction.
        float radius = _currentTargetObject.ObjectCollider.bounds.extents.x;
        foreach (GameObject i in taskObjectList)
        {
            float distance = Vector3.Distance(_currentTargetObject.transform.position, i.transform.position);
            if (_currentTargetObject.ObjectCollider.bounds.Contains(i.transform.position) != includeObjects && distance < radius || (_currentTargetObject.InsideArea && distance > radius))
            {
                return false;
            }
        }

        // Reached only when no task object failed; FixedUpdate stops calling this check once
        // CompletedCorrectly is true.
        TaskMoveCompleted();

        return true;
    }

    void CheckIfOutOfBounds()
    {
        // An object that falls below y -15 is put back 25 units above the ground found by a
        // downward ray cast from y 50 over the same x and z.
        if (transform.position.y < -15)
        {
            // do raycast to get y
            Vector3 newPos = transform.position;
            newPos.y = 50;
            RaycastHit hit;
            Physics.Raycast(newPos, Vector3.down, out hit, 100);

            transform.position = hit.point + Vector3.up * 25; 
        }

        // Every step, x and z are clamped to the range 0 to 1000.
        Vector3 targetPos = transform.position;
        targetPos.x = Mathf.Clamp(targetPos.x, 0, 1000);
        targetPos.z = Mathf.Clamp(targetPos.z, 0, 1000);
        transform.position = targetPos;
    }

    /// <summary>
    /// Builds a random ordering of the ids 0 to _incorrectAnswerCount by drawing until every id is
    /// present. Example: a count of 2 gives three distinct ids such as 2, 0, 1. When randomizing is
    /// off, the list is left empty.
    /// </summary>
    protected void RandomizeButtonOrder()
    {

        buttonOrder = new List<int>();
        if (_RandomizeButtonOrder == false)
        {
            return;
        }
        while (buttonOrder.Count < _incorrectAnswerCount + 1)
        {
            // The upper bound of the int overload of Random.Range is exclusive, so
            // _incorrectAnswerCount itself can be drawn.
            int id = Random.Range(0, _incorrectAnswerCount + 1);
            if (!buttonOrder.Contains(id))
            {
                buttonOrder.Add(id);
            }
        }
    }
    public virtual void CreateHighlightableObject()
    {

        if (transform.childCount > 0)
        {
            // The count is read before the loop because each CreateChildObject call adds a child,
            // which would otherwise extend the loop.
            int childCount = transform.childCount;
            highlightableObjects = new HighlightableObject[childCount];
            for (int i = 0; i < childCount; i++)
            {
                CreateChildObject(i);
            }
        }
        else
        {
            // With no children, a single highlight copy of this object's own mesh is made.
            highlightableObjects = new HighlightableObject[1];
            CreateChildObject(0);
        }
    }

    public virtual void UpdateHighlights()
    {

    }

    public virtual void TaskMoveCompleted()
    {

    }

    public virtual void TaskBuildCompleted()
    {

    }

    public virtual void TaskDigCompleted()
    {

    }

    public virtual void CheckSelect()
    {

    }

    public void Drag(Vector3 hitPoint)
    {

        Vector3 targetPos = new Vector3();
        RaycastHit hit;
        // Target objects, task objects and Ignore Raycast are masked out, so the ray finds the
        // ground under the cursor and not the dragged object.
        int mask = ~(LayerMask.GetMask("TargetObject") | LayerMask.GetMask("TaskObject") | LayerMask.GetMask("Ignore Raycast"));
        if (Physics.Raycast(mainCamera.ScreenPointToRay(hitPoint), out hit, 1000, mask))
        {
            foreach (Rigidbody rigid in rigidbodys)
            {
                rigid.useGravity = false;
                // The speed toward the cursor hit is the distance times 2.5, capped at 100.
                // Example: 10 units away gives 25, and 50 units away gives 125, which is capped to
                // 100.
                targetPos = Vector3.Normalize(hit.point - rigid.gameObject.transform.position) * Mathf.Clamp(Vector3.Distance(hit.point, rigid.gameObject.transform.position) * 2.5f, 0, 100);
                rigid.velocity = targetPos;
                // Layer 2 is Unity's built-in Ignore Raycast layer, so the dragged bodies stay out
                // of later casts.
                rigid.gameObject.layer = 2;

                var boundSize = rigid.GetComponent<Collider>().bounds.size.y;
                // The hover height is the collider height, with a floor of 5.
                boundSize = boundSize >= 5 ? boundSize : 5;

                var t = hit.point;

                // A second ray cast straight down from 50 above the hit finds the ground height
                // there, so the body hovers above the terrain and not above the first hit.
                Physics.Raycast(t + Vector3.up * 50, Vector3.down, out var hit2, 100, mask);

                t.y = hit2.point.y + boundSize;
                // Moves 5% of the way toward the hover point each step, alongside the velocity set
                // above.
                rigid.gameObject.transform.position = Vector3.Lerp(rigid.gameObject.transform.position, t, 0.05f);
            }

            if (Obdeto.UISoundManager.instance.dragSoundPlaying == false)
                Obdeto.UISoundManager.instance.PlayStartDragSound();
            // Uses the velocity computed for the last rigidbody in the loop.
            Obdeto.UISoundManager.instance.dragSpeed = targetPos.sqrMagnitude;
        }
    }

    public void StopDragging()
    {
        foreach (Rigidbody rigid in rigidbodys)
        {
            rigid.constraints = RigidbodyConstraints.None;
            rigid.useGravity = true;

            // Puts the bodies back on layer 10 so raycasts find them again.
            rigid.gameObject.layer = 10;
        }
        // Starts the self-righting sequence in FlipObject once the bodies slow down.
        FlipWhenStopped = true;

        if (Obdeto.UISoundManager.instance.dragSoundPlaying == true)

            Obdeto.UISoundManager.instance.PlayStopDragSound();
    }
    
    public void FlipObject()
    {
        foreach (Rigidbody rigid in rigidbodys)
        {
            Debug.DrawLine(rigid.transform.position, rigid.transform.position + Vector3.down * 5, Color.red, 1);
        }

        // Waits for the average velocity of the bodies to drop below 1 before starting the flip
        // coroutine, and starts it only once per drop.
        if (FlipWhenStopped)
        {
            Vector3 avgVelocity = Vector3.zero;
            for (int i = 0; i < rigidbodys.Length; i++)
            {
                avgVelocity += rigidbodys[i].velocity;
            }

            avgVelocity = avgVelocity / rigidbodys.Length;

            if (avgVelocity.magnitude < 1)
            {
                FlipWhenStopped = false;
                _flipObject = true;

                StartCoroutine(FlipObjectCoroutine());
            }
        }

        if (_rotateObject)
        {
            foreach (Rigidbody rigid in rigidbodys)
            {
                // Keeps only the yaw and turns toward upright by 5 degrees per step, then freezes
                // rotation once within 5 degrees of upright.
                Vector3 from = rigid.rotation.eulerAngles;
                Vector3 to = new Vector3(0, from.y, 0);

                rigid.transform.rotation = Quaternion.RotateTowards(Quaternion.Euler(from), Quaternion.Euler(to), 5);
                if (Quaternion.Angle(rigid.rotation, Quaternion.Euler(to)) < 5)
                {
                    rigid.constraints = RigidbodyConstraints.FreezeRotation;
                    _rotateObject = false;
                }
            }
        }

        // After completion, and once no flip or rotation is running, a body that moves at 1 or
        // less with ground within 3 units below is frozen and its collider disabled.
        if (_disableCollisionAfterDone && !_flipObject && !_rotateObject && CompletedCorrectly)
        {
            //check if rigidbody is stopped and then freeze it
            foreach (Rigidbody rigid in rigidbodys)
            {
                // Arvo siitä jos obj kaatuu tms
                if (rigid.velocity.magnitude <= 1 && Physics.Raycast(rigid.transform.position, Vector3.down, 3))
                {
                    rigid.constraints = RigidbodyConstraints.FreezeAll;
                    rigid.GetComponent<Collider>().enabled = false;
                }
            }
        }
    }

    IEnumerator FlipObjectCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        foreach (Rigidbody rigid in rigidbodys)
        {
            // A body whose up axis has a dot product below 0.9 with world up, which is tilted more
            // than about 26 degrees, is stopped and given an upward velocity change of 10.
            if (Vector3.Dot(rigid.rotation * Vector3.up, Vector3.up) < 0.9f)
            {
                rigid.velocity = Vector3.zero;
                rigid.AddForce(Vector3.up * 10, ForceMode.VelocityChange);
            }
        }
        // The extra 0.25 seconds lets the hop start before the upright rotation in FlipObject
        // takes over.
        yield return new WaitForSeconds(0.25f);
        _rotateObject = true;
        _flipObject = false;
    }
    /// <summary>
    /// Another way to drag. It ray casts with no layer mask and snaps each body to 5 above the hit
    /// height instead of easing toward it. Releasing restores gravity and layer 10 but, unlike
    /// StopDragging, does not start the self-righting sequence.
    /// </summary>
    public virtual void DragObject(bool state, Vector3 mousePos)
    {
        if (state)
        {
            Vector3 targetPos = new Vector3();
            RaycastHit hit;
            if (Physics.Raycast(mainCamera.ScreenPointToRay(mousePos), out hit, 1000))
            {
                foreach (Rigidbody rigid in rigidbodys)
                {
                    rigid.useGravity = false;
                    targetPos = Vector3.Normalize(hit.point - rigid.gameObject.transform.position) * Mathf.Clamp(Vector3.Distance(hit.point, rigid.gameObject.transform.position) * 2.5f, 0, 100);
                    rigid.velocity = targetPos;

                    Vector3 t = rigid.gameObject.transform.position;
                    t.y = hit.point.y + 5;
                    rigid.gameObject.transform.position = t;


                    rigid.gameObject.layer = 2;
                }
            }
        }
        else
        {

            foreach (Rigidbody rigid in rigidbodys)
            {
                rigid.constraints = RigidbodyConstraints.None;
                rigid.useGravity = true;
                rigid.gameObject.layer = 10;
            }

        }
    }

    public virtual void ExecuteCorrect()
    {
    }

    public virtual void ExecuteIncorrect1()
    {


    }

    public virtual void ExecuteIncorrect2()
    {

    }

    public virtual void ExecuteIncorrect3()
    {

    }

    /// <summary>
    /// Clean way to play task sounds from all task objects.
    /// </summary>
    /// <param name="phase"></param>
    /// <param name="correctAnswer"></param>
    public virtual void PlayAnswerSound(TaskPhase phase, bool correctAnswer)
    {
        // In PreBlast the feedback always matches correctAnswer. In PostBlast the first group of
        // task types plays the opposite feedback, and the second group only logs and plays
        // nothing. Other phases play no sound.
        switch (phase)
        {
            case TaskPhase.PreBlast:
                Obdeto.UISoundManager.instance.PlayFeedbackAnswer(correctAnswer);
                break;

            case TaskPhase.PostBlast:
                if(
                    (this is DitchTask) ||
                    (this is BarrierPostblastTask) ||
                    (this is FieldBarriersTask) ||
                    (this is SmallRocksTask)
                   )
                    Obdeto.UISoundManager.instance.PlayFeedbackAnswer(!correctAnswer);
                else

                if(
                    (this is ExcavatorPostblastTask) ||
                    (this is DitchTask) ||
                    (this is ContainersPostBlast) ||
                    (this is TurvavalliTask)
                   )
                    Debug.Log("Answering something too complicated to generalize.. Skipping TaskObject answer sounds, and playing a sound from the TaskObject itself.");

                else Obdeto.UISoundManager.instance.PlayFeedbackAnswer(correctAnswer);
                break;
        }
    }

    public void SelectObject()
    {
        for (int i = 0; i < highlightableObjects.Length; i++)
        {
            highlightableObjects[i].ShowSelection();
        }
    }
    /// <summary>
    /// Affects only the highlight entries whose ParentObject is the given object.
    /// </summary>
    public void SelectObject(GameObject selectedObject)
    {
        for (int i = 0; i < highlightableObjects.Length; i++)
        {
            if (highlightableObjects[i].ParentObject == selectedObject)
            {
                highlightableObjects[i].ShowSelection();
            }
        }
    }
    public void HighlightObject()
    {
        for (int i = 0; i < highlightableObjects.Length; i++)
        {
            highlightableObjects[i].ShowHighlight();
        }
    }
    public void HighlightObject(GameObject selectedObject)
    {
        for (int i = 0; i < highlightableObjects.Length; i++)
        {
            if (highlightableObjects[i].ParentObject == selectedObject)
            {
                highlightableObjects[i].ShowHighlight();
            }
        }
    }
    public virtual void DeselectObject()
    {
        for (int i = 0; i < highlightableObjects.Length; i++)
        {
            highlightableObjects[i].HideMaterial();
        }
        // Full deselection also resets the mode, so DoTask afterwards turns dragging off.
        TaskMode = TaskMode.None;
    }
    public void HideMaterial()
    {
        for (int i = 0; i < highlightableObjects.Length; i++)
        {
            highlightableObjects[i].HideMaterial();
        }
    }
    public void DeselectObject(GameObject selectedObject)
    {
        for (int i = 0; i < highlightableObjects.Length; i++)
        {
            if (highlightableObjects[i].ParentObject == selectedObject)
            {
                highlightableObjects[i].HideMaterial();
            }
        }
    }

    public void DoTask()
    {
        switch (TaskMode)
        {
            case TaskMode.None:

                _dragObject = false;
                break;
            case TaskMode.Move:
                // FixedUpdate then drags toward MousePos each step until EndTask or DoTask in None
                // mode clears this flag.
                _dragObject = true;
                UIManager.Instance.UpdateCursorDragAndDrobState(true);
                break;
        }
    }
    public virtual void EndTask()
    {
        // Only Move mode has drag state to undo; other modes leave everything unchanged.
        if (TaskMode == TaskMode.Move)
        {
            _dragObject = false;
            StopDragging();
            UIManager.Instance.UpdateCursorDragAndDrobState(false);
        }
    }
    /// <summary>
    /// Ket oikein ketä pois
    /// </summary>
    public void ChangeCurrentTargetObject(int index)
    {
        // The target at index becomes current, gets this object as its owner and is selected, and
        // all others are deselected. An index outside the list deselects every target but keeps
        // the previous current target.
        for (int i = 0; i < _targetObjectList.Count; i++)
        {
            if (i == index)
            {
                _currentTargetObject = _targetObjectList[i];
                _targetObjectList[i].TaskObject = this;
                _targetObjectList[i].SelectObject();
            }
            else
            {
                _targetObjectList[i].DeselectObject();
            }
        }
    }


    /// <summary>
    /// _currentTargetObject is not cleared here, so the placement check in FixedUpdate keeps using
    /// it in Move mode.
    /// </summary>
    public void DeselectTargetObjects()
    {
        for (int i = 0; i < _targetObjectList.Count; i++)
        {

            _targetObjectList[i].DeselectObject();
        }

        if (Obdeto.UISoundManager.instance.dragSoundPlaying == true)
            Obdeto.UISoundManager.instance.PlayStopDragSound();
    }

    public virtual void ExecuteTaskDelayed()
    {

    }
}
