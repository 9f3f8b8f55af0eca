using UnityEngine;

public class ObjectManager : MonoBehaviour
{
    HighlightableObject highlightableObject;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Empty virtual hooks meant to be overridden.
    /// </summary>
    public virtual void SetSelected()
    {

    }

    public virtual void ClearSelection()
    {

    }
}
