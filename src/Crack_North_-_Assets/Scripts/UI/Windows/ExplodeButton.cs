/*
 * Hides the explode button once it is clicked, fires TaskManager's location-change action and
 * moves the task phase to PostBlast; ShowExplodeButton makes the button visible again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplodeButton : MonoBehaviour
{
    [SerializeField]
    private Button explodeButton;

    void Start()
    {
        explodeButton.onClick.AddListener(ExplodeButtonOnClicked);
    }

    public void ShowExplodeButton()
    {
        explodeButton.gameObject.SetActive(true);
    }

    private void ExplodeButtonOnClicked()
    {
        explodeButton.gameObject.SetActive(false);
        TaskManager.ChangeObjectLocations?.Invoke();
        TaskManager.Instance.CurrentPhase = TaskPhase.PostBlast;
    }
}
