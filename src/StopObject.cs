/*
 * Reports each collider entering or leaving this trigger through StopGameObjectAction, true on
 * entry and false on exit, when subscribed.
 */
using UnityEngine;
using UnityEngine.Events;

public class StopObject : MonoBehaviour
{
    public static UnityAction<GameObject, bool> StopGameObjectAction;

    private void OnTriggerEnter(Collider other)
    {
        StopGameObjectAction?.Invoke(other.gameObject, true);
    }

    private void OnTriggerExit(Collider other)
    {
        StopGameObjectAction?.Invoke(other.gameObject, false);
    }
}
