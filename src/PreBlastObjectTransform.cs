/*
 * Captures the local position and rotation of each transform in defaulTransformArray at Start. It
 * puts them back when TaskManager raises PostBlastPhaseStarted. The two lists are parallel to the
 * array by index, so the array must not change between capture and restore.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreBlastObjectTransform : MonoBehaviour
{
    List<Vector3> defaultPositions = new List<Vector3>();
    List<Quaternion> defaultRotations = new List<Quaternion>();

    [SerializeField] private Transform[] defaulTransformArray;

    private void Start()
    {
        GetDefaultPosAndRot();
    }

    private void OnEnable()
    {
        // The restore is tied to the post-blast event only while this component is enabled.
        TaskManager.PostBlastPhaseStarted += ReturnDefaultTransform;
    }

    private void OnDisable()
    {
        TaskManager.PostBlastPhaseStarted -= ReturnDefaultTransform;
    }

    private void GetDefaultPosAndRot()
    {
        for (int i = 0; i < defaulTransformArray.Length; i++)
        {
            // Local values are stored, so the restore is relative to each object's parent.
            Vector3 pos = defaulTransformArray[i].transform.localPosition;
            Quaternion rot = defaulTransformArray[i].transform.localRotation;

            defaultPositions.Add(pos);
            defaultRotations.Add(rot);
        }
    }

    public void ReturnDefaultTransform()
    {
        for (int i = 0; i < defaulTransformArray.Length; i++)
        {
            // This local variable hides the component's own transform property; only the array
            // entries are moved.
            Transform transform = defaulTransformArray[i].transform;
            transform.localPosition = defaultPositions[i];
            transform.localRotation = defaultRotations[i];
        }
    }
}
