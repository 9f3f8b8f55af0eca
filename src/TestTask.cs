/*
 * Declares a task type that adds nothing to TaskObject.
 */
using UnityEngine;

public class TestTask : TaskObject
{

}
