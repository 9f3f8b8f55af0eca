/*
 * Location is a serializable position and rotation pair that can be edited in inspector lists.
 * When TaskManager raises ChangeObjectLocations, ChangePositions moves its object to one of its
 * configured locations. It listens to the event only while the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Location
{
    [SerializeField] private Vector3 position;
    [SerializeField] private Quaternion rotation;

    public Vector3 Position { get => position; set => position = value; }
    public Quaternion Rotation { get => rotation; set => rotation = value; }
}

public class ChangePositions : MonoBehaviour
{
    [SerializeField] private List<Location> locations = new List<Location>();

    private List<Location> pickedLocations = new List<Location>();

    private Location pickedLocation;

    private int pickedLocationsCount;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled or destroyed
        // object from handling the static event.
        TaskManager.ChangeObjectLocations += DrawNewLocations;
    }

    void OnDisable()
    {
        TaskManager.ChangeObjectLocations -= DrawNewLocations;
    }

    void DrawNewLocations()
    {
        // A single entry is always chosen and more entries give a random pick. An empty list
        // leaves pickedLocation as it was, so ChangeLocation keeps the object where it is until
        // something has been picked.
        if (locations.Count == 1)
        {
            PickOneLocation();
        }
        else if (locations.Count > 1)
        {
            pickedLocationsCount = Random.Range(1, locations.Count);
            PickRandomLocation();
        }

        ChangeLocation();
    }

    void PickOneLocation()
    {
        pickedLocation = locations[0];
    }

    void PickRandomLocation()
    {
        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Count − 1, and the same location can come up on consecutive events.
        int randomLocation = Random.Range(0, locations.Count);
        pickedLocation = locations[randomLocation];
    }

    void ChangeLocation()
    {
        if (pickedLocation == null)
            return;
        this.transform.position = pickedLocation.Position;
        this.transform.rotation = pickedLocation.Rotation;
    }
}
