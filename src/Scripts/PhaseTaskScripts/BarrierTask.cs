/*
 * Runs the pre-blast barrier question: the barriers start open, and the task completes on the
 * first physics step where they are closed and no car's position lies inside the _noCarZone
 * collider's bounds. ExecuteCorrect closes them and awards the points once. ExecuteIncorrect1
 * reopens them and records a wrong answer. After completion both return at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class BarrierTask : TaskObject
{
    public int _closedInt = 0;
    private bool _isClosed = false;
    public bool IsClosed
    {
        get { return _isClosed; }
    }

    [SerializeField] private List<GameObject> _vehicles;
    [SerializeField] private Collider _noCarZone;

    private bool _isDone = false;
    private void FixedUpdate()
    {
        if(!_isDone)
        {
            // Re-evaluated each step until done, so closing with a car still inside only delays
            // completion until the zone empties.
            CompletedCorrectly = !CheckIfCarsBetweenBarriers() && _isClosed;
            if(CompletedCorrectly)
            {
                HasBeenAnsweredCorrectly = true;
                TaskHistoryManager.Instance.AddNewTask(this, 1, true, this.gameObject);
                DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
                _isDone = true;
            }
        }
    }

    public List<GameObject> Vehicles
    {
        get { return GameManager.Instance.CarCreator.CarList; }
    }

    public override void CreateObjects()
    {
        OpenBarriers();
    }

    /// <summary>
    /// Tests only each car's transform position against the collider's axis-aligned bounds, so a
    /// car whose pivot is outside counts as clear even if its body overlaps.
    /// </summary>
    bool CheckIfCarsBetweenBarriers()
    {
        for (int i = 0; i < Vehicles.Count; i++)
        {
            Vector3 p = Vehicles[i].transform.position;
            if(_noCarZone.bounds.Contains(p))
            {
                return true;
            }
            
        }

        return false;
    }

    void OpenBarriers()
    {
        for (int i = 0; i < taskObjectList.Count; i++)
        {
            Animator ac = taskObjectList[i].GetComponent<Animator>();
            if (ac != null)
                ac.SetBool("isClose", false);
        }
    }

    void CloseBarriers()
    {
        for (int i = 0; i < taskObjectList.Count; i++)
        {
            Animator ac = taskObjectList[i].GetComponent<Animator>();
            if (ac != null)
                ac.SetBool("isClose", true);
        }
    }

    public override void ExecuteCorrect()
    {
        if (_isDone)
            return;
        _isClosed = true;
        CloseBarriers();
        if (canChangeScore)
        {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }
    }

    public override void ExecuteIncorrect1()
    {
        if (_isDone)
            return;
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, this.gameObject);
        _isClosed = false;
        OpenBarriers();
    }


    /// <summary>
    /// Adds to the shared list from CarCreator, not to a list held by this task.
    /// </summary>
    public void AddVehicle(GameObject vehicle)
    {
        Vehicles.Add(vehicle);
    }
}
