/*
 * Holds an ordered, inspector-set list of waypoint transforms that Patrol steps through by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatrolPoints : MonoBehaviour
{
    [SerializeField] private List<Transform> waypoints = new List<Transform>();
    public List<Transform> Waypoints { get { return waypoints; } set { waypoints = value; } }
}
