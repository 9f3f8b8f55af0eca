using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns _carCount copies of the car object and releases them, along with the object itself, one
/// at a time.
/// </summary>
public class CarCreator : MonoBehaviour
{
    /// <summary>
    /// List of all the car objects
    /// </summary>
    private List<GameObject> _carList = new List<GameObject>();
    /// <summary>
    /// The prefab
    /// </summary>
    [SerializeField] private GameObject _carObject;
    [SerializeField] private int _carCount;
    private BarrierTask _barrierTask;
    private BarrierPostblastTask _barrierPostBlast;

    public List<GameObject> CarList { get { return _carList; } set { _carList = value; } }

    private void Awake()
    {
        _barrierTask = FindObjectOfType<BarrierTask>();
        _barrierPostBlast = FindObjectOfType<BarrierPostblastTask>();
        StartCoroutine(CreateCars());
    }

    /// <summary>
    /// Instantiates (spawns) the cars and gives each a random direction.
    /// After each car is activated, waits for a random amount of time
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateCars()
    {
        // Waits until the end of the first frame, after Start has run on the scene's other
        // objects.
        yield return new WaitForEndOfFrame();
        CarList = new List<GameObject>();
        // The scene object counts as a car too, so the list holds _carCount + 1 cars. It is
        // deactivated so it is released like the copies.
        CarList.Add(_carObject);
        _carObject.SetActive(false);
        for(int i = 0; i < _carCount; i++)
        {
            GameObject obj = Instantiate(_carObject);
            obj.transform.parent = transform;
            CarList.Add(obj);
            obj.SetActive(false);
        }
        for(int i = 0; i < CarList.Count; i++)
        {
            CarNavMesh car = CarList[i].GetComponent<CarNavMesh>();
            // Random.Range with int bounds excludes the maximum, so this gives 0 or 1 with even
            // odds.
            car._directionFlipped = (Random.Range(0,2) == 0)  ? true : false;
            CarList[i].SetActive(true);
            car.ResetCar(true);
            // Staggers each release by 2.5 to 10 seconds.
            yield return new WaitForSeconds(Random.Range(2.5f, 10));
        }
    }
}
