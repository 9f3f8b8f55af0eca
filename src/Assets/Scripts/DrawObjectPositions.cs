/*
 * Places random prefabs on start. It picks a random set of distinct location transforms and
 * instantiates a randomly chosen prefab at each one, parented to this object. Nothing is spawned
 * when no location is picked.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawObjectPositions : MonoBehaviour
{
    [SerializeField] private List<GameObject> prefabObjects = new List<GameObject>();
    [SerializeField] private List<Transform> locations = new List<Transform>();

    private List<Transform> pickedLocations = new List<Transform>();

    private int pickedLocationsCount;

    // Start is called before the first frame update
    void Start()
    {
        DrawNewLocations();
        if (pickedLocations.Count > 0)
        {
            CreateObjects();
        }
    }

    void DrawNewLocations()
    {
        try
        {
            if (locations.Count == 1)
            {
                PickOneLocation();
            }
            else if (locations.Count > 1)
            {
                // The int overload of Random.Range excludes its upper bound, so 4 locations give
                // between 1 and 3 picks.
                pickedLocationsCount = Random.Range(1, locations.Count);
                // Picks repeat until that many distinct transforms are held, because a pick that
                // is already held adds nothing.
                while (pickedLocations.Count < pickedLocationsCount)
                {
                    PickRandomLocation();
                }

            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("GetWorkCardObjects: " + e.Message);
        }
    }

    void PickOneLocation()
    {
        pickedLocations.Add(locations[0]);
    }

    void PickRandomLocation()
    {
        int randomLocation = Random.Range(0, locations.Count);
        Transform pickedLocation = locations[randomLocation];
        if (!pickedLocations.Contains(pickedLocation))
        {
            pickedLocations.Add(pickedLocation);
        }
    }
    void CreateObjects()
    {
        for (int i = 0; i < pickedLocations.Count; i++)
        {

            Transform pickedLoc = pickedLocations[i];
            // Each location gets its own random prefab, so the same prefab can appear at several
            // locations.
            int randomObject = Random.Range(0, prefabObjects.Count);
            Instantiate(prefabObjects[randomObject], pickedLoc.position, pickedLoc.rotation, gameObject.transform);
        }
    }
}
