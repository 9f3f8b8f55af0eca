/*
 * Task prop whose beam eases each FixedUpdate toward closed (no rotation) or open (90 degrees
 * about z); a correct answer closes it and the first incorrect answer opens it.
 */
using UnityEngine;

public class TaskOpenClose : TaskObject
{

    [SerializeField]
    private GameObject beamObject;

    private bool _isClosed = true;

   


    public override void ChildUpdate()
    {
        Vector3 targetRotaton;
        if (_isClosed ==true)
        {
            targetRotaton = new Vector3(0, 0, 0);
        }
        else
        {
            targetRotaton = new Vector3(0, 0, 90);
        }
        // Each step covers about 5% of the remaining angle.
        Quaternion rotation = Quaternion.Lerp(beamObject.transform.rotation, Quaternion.Euler(targetRotaton), 0.05f);
        beamObject.transform.rotation = rotation;
    }
    public override void ExecuteCorrect()
    {
       _isClosed = true;
    }
    public override void ExecuteIncorrect1()
    {
       _isClosed = false;
    }
}
