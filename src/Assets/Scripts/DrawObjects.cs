/*
 * Spawns random prefabs at a random set of distinct Location entries when CreateObjects is called,
 * parented to this object, and returns the objects it created.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawObjects : MonoBehaviour
{
    [SerializeField] private List<GameObject> prefabObjects = new List<GameObject>();
    [SerializeField] private List<Location> locations = new List<Location>();

    private List<Location> pickedLocations = new List<Location>();

    /// <summary>
    /// Neither pickedLocations nor this list is cleared here. Each CreateObjects call therefore
    /// spawns at every location held so far and returns the same growing list.
    /// </summary>
    private List<GameObject> createdObjects = new List<GameObject>();

    private int pickedLocationsCount;
    
    public List<GameObject> CreatedObjects { get => createdObjects; }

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
                // The upper bound is exclusive, so 4 locations give between 1 and 3 picks, and the
                // loop below keeps picking until that many distinct entries are held.
                pickedLocationsCount = Random.Range(1, locations.Count);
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
        Location pickedLocation = locations[randomLocation];
        // Location is a class without an equality override, so Contains compares references and
        // two entries with equal values still count as different.
        if (!pickedLocations.Contains(pickedLocation))
        {
            pickedLocations.Add(pickedLocation);
        }
    }
    public List<GameObject> CreateObjects()
    {
        DrawNewLocations();
        for (int i = 0; i < pickedLocations.Count; i++)
        {

            Location pickedLoc = pickedLocations[i];
            // Each location gets its own random prefab, so repeats across locations are possible.
            int randomObject = Random.Range(0, prefabObjects.Count);
            GameObject newObj = Instantiate(prefabObjects[randomObject], pickedLoc.Position, pickedLoc.Rotation, gameObject.transform);
            createdObjects.Add(newObj);
        }

        // The list itself is returned rather than a copy, so changes the caller makes are seen
        // here.
        return createdObjects;
    }
}
