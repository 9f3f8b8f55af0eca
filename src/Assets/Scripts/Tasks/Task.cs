/*
 * Declares no members, so it behaves exactly like HighlightableObject.
 */
using UnityEngine;

public class Task : HighlightableObject
{
}
