/*
 * Marks an object where a task can be done. Selecting it shows its child renderers and deselecting
 * hides them. DoTask reports completion to the linked TaskObject according to that object's mode.
 * The link is assigned from outside, and with none set DoTask does nothing.
 */
using UnityEngine;

public class TargetObject : MonoBehaviour
{
    [SerializeField]
    private bool _insideArea = true;

    private TaskObject _taskObject;
    private Collider _objectCollider;
    private Renderer[] _renderers;

    public TaskObject TaskObject { get => _taskObject; set => _taskObject = value; }
    public bool InsideArea { get => _insideArea; }
    public Collider ObjectCollider { get => _objectCollider; }

    private void Awake()
    {
        _objectCollider = GetComponent<Collider>();
        // Renderers are collected once in Awake, so children added later are not shown or hidden.
        _renderers = GetComponentsInChildren<Renderer>();
    }

    public void SelectObject()
    {
        SetRenderersEnabled(true);
    }

    public void DeselectObject()
    {
        SetRenderersEnabled(false);
    }

    public void DoTask()
    {
        if (_taskObject == null)
            return;
        // Modes other than Build and Dig fall through without a call.
        switch (_taskObject.TaskMode)
        {
            case TaskMode.Build:
                _taskObject.TaskBuildCompleted();
                break;
            case TaskMode.Dig:
                _taskObject.TaskDigCompleted();
                break;
        }
    }

    void SetRenderersEnabled(bool enabled)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = enabled;
        }
    }
}
