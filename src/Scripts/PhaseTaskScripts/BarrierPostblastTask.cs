/*
 * Runs the post-blast barrier question: the barriers start closed and cars queue behind them, and
 * opening them is the answer that scores. While the task is unfinished, FixedUpdate drives
 * CarAnger. Once a 60 second countdown runs out with the barriers still closed, CarAnger takes
 * away points and makes stopped cars honk. ExecuteIncorrect1 opens the barriers, awards the points
 * and marks completion. FixedUpdate then latches _isDone, and from then on both answer methods
 * return at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BarrierPostblastTask : TaskObject
{
    public List<GameObject> BarrierList
    {
        set { barrierList = value; }
    }

    public Vector3[] ClosedAngles
    {
        set { closedAngles = value; }
    }

    public Vector3[] OpenAngles
    {
        set { openAngles = value; }
    }

    /// <summary>
    /// Count of closed barriers, changed only by OpenBarrier and CloseBarrier.
    /// </summary>
    public int _closedInt = 2;

    private List<GameObject> barrierList = new List<GameObject>();
    private Vector3[] closedAngles;
    private Vector3[] openAngles;
    private bool _isClosed = true;
    public bool IsClosed
    {
        get { return _isClosed; }
    }
    /// <summary>
    /// Seconds the barriers may stay closed before penalties begin; CarAnger counts it down only
    /// while they are closed and the game is not paused.
    /// </summary>
    private float _timer = 60;

    [SerializeField] private List<GameObject> _vehicles;
    [SerializeField] private Collider _noCarZone;
    //randomize timer

    private float _honkTimer;

    /// <summary>
    /// Caps the penalty: RemovePoint is started only while fewer than 10 points have been taken.
    /// </summary>
    private int _negativePoints = 0;
    private bool _canRemovePoint = true;

    private bool _isDone = false;

    public List<GameObject> Vehicles
    {
        get { return GameManager.Instance.CarCreator.CarList; }
    }

    private void FixedUpdate()
    {
        if (!CompletedCorrectly)
            CarAnger();
        if(!_isDone && CompletedCorrectly)
        {
            _isDone = true;
        }
    }

    public override void CreateObjects()
    {
        CloseBarriers(false);
    }

    void CarAnger()
    {
        if (GameManager.Instance.gamePaused)
            return;
        if (_isClosed)
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0)
            {
                // Each RemovePoint call blocks the next for 10 seconds, so points go at about 60,
                // 70, ... 150 seconds of closed time, and the tenth ends the penalties.
                if (_negativePoints < 10 && _canRemovePoint)
                {
                    StartCoroutine(RemovePoint());
                }
                _honkTimer -= Time.deltaTime;
                //Soita torvea randomilla
                if(_honkTimer <= 0)
                {
                    int i = Random.Range(0, Vehicles.Count);
                    CarNavMesh cr = Vehicles[i].GetComponent<CarNavMesh>();
                    if(cr != null)
                    {
                        // Only a car slower than 0.1 honks; if the picked car is moving, the
                        // interval is still reset and no car honks this round.
                        if(cr.CurrentSpeed < 0.1f)
                        {
                            cr.SetAngerParticleEnabled(true);
                            cr.PlayHonkSound();
                        }

                    }
                    _honkTimer = Random.Range(1f, 5f);
                }
            }
        }
        else
        {
            _timer = 60;
        }
    }

    /// <summary>
    /// Clears _canRemovePoint before the wait so that FixedUpdate, which runs many times within the
    /// 10 seconds, cannot start a second removal.
    /// </summary>
    IEnumerator RemovePoint()
    {
        _canRemovePoint = false;
        ScoreManager.Instance.AddScore(-1);
        _negativePoints++;
        yield return new WaitForSeconds(10);
        _canRemovePoint = true;
    }

    void OpenBarriers()
    {
        for (int i = 0; i < taskObjectList.Count; i++)
        {
            Animator ac = taskObjectList[i].GetComponent<Animator>();
            if (ac != null)
            {
                ac.SetBool("isClose", false);
            }
        }
        
    }

    private void CloseBarriers(bool playSound)
    {
        for (int i = 0; i < taskObjectList.Count; i++)
        {
            Animator ac = taskObjectList[i].GetComponent<Animator>();
            if (ac != null)
            {
                ac.SetBool("isClose", true);
            }
        }
    }

    /// <summary>
    /// Changes the count only when the animator's state actually flips, so repeated calls for the
    /// same index leave _closedInt unchanged.
    /// </summary>
    private void OpenBarrier(int index)
    {
        Animator ac = taskObjectList[index].GetComponent<Animator>();
        if (ac != null)
        { 
            if (ac.GetBool("isClose"))
            {
                _closedInt--;
                ac.SetBool("isClose", false);
            }
        }
    }

    private void CloseBarrier(int index)
    {
        Animator ac = taskObjectList[index].GetComponent<Animator>();
        if (ac != null)
        {
            if (!ac.GetBool("isClose"))
            {
                _closedInt++;
                ac.SetBool("isClose", true);
            }
        }
    }

    /// <summary>
    /// Closing is recorded as a wrong answer and changes no score.
    /// </summary>
    public override void ExecuteCorrect()
    {
        if (_isDone)
            return;
        _isClosed = true;
        TaskHistoryManager.Instance.AddNewTask(this, 1, false, this.gameObject);
        CloseBarriers(true);
    }

    /// <summary>
    /// Opening is the scored answer here: history records it as right, and 10 points are added
    /// once, guarded by canChangeScore.
    /// </summary>
    public override void ExecuteIncorrect1()
    {
        if (_isDone)
            return;
        _isClosed = false;
        TaskHistoryManager.Instance.AddNewTask(this, 2, true, this.gameObject);
        if (canChangeScore)
        {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }
        CompletedCorrectly = true;
        HasBeenAnsweredCorrectly = true;
        OpenBarriers();
    }

    public void AddVehicle(GameObject vehicle)
    {
        Vehicles.Add(vehicle);
    }
}
