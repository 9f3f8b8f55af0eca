/*
 * Both side buttons reopen the small dialogue through DialogueManager. ChangeTVAnimationState sets
 * the TV animator's Highlighted and Normal bools opposite to each other.
 */
using UnityEngine;
using UnityEngine.UI;

public class SideButtons : MonoBehaviour
{
    [SerializeField]
    private Button rtvhButton;
    [SerializeField]
    private Button tvButton;

    [SerializeField]
    private Animator tvAnimator;

    // Start is called before the first frame update
    void Start()
    {
        rtvhButton.onClick.AddListener(CharacterButtonOnClicked);
        // Both buttons share one handler, so they behave the same.
        tvButton.onClick.AddListener(CharacterButtonOnClicked);
    }

    private void CharacterButtonOnClicked()
    {
        DialogueManager.Instance.SetSmallDialogueActive();
    }

    public void ChangeTVAnimationState(bool state)
    {
        if(state)
        {
            // Both bools are set together so exactly one of them is true.
            tvAnimator.SetBool("Highlighted", true);
            tvAnimator.SetBool("Normal", false);
        }
        else
        {
            tvAnimator.SetBool("Highlighted", false);
            tvAnimator.SetBool("Normal", true);
        }
    }

}
