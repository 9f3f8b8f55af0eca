/*
 * Shows a menu with wiki and instruction subpanels. Opening it is refused while the IngameMenu is
 * visible and switches the player to explosion controls. Closing restores dialogue controls if a
 * dialogue is showing, otherwise normal player controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class WikiMenu : MonoBehaviour
{
    [SerializeField]
    GameObject _wikiContainer;
    [SerializeField]
    GameObject _instructionsContainer;
    PlayerController _playerController;
    IngameMenu _ingameMenu;

    [SerializeField]
    GameObject _menuContainer;

    /// <summary>
    /// activeInHierarchy reads false whenever a parent is inactive, even if the container itself is
    /// active.
    /// </summary>
    public bool IsVisible { get => _menuContainer.activeInHierarchy; set => _menuContainer.SetActive(value); }

    // Start is called before the first frame update
    void Start()
    {
        _playerController = FindObjectOfType<PlayerController>();
        _ingameMenu = FindObjectOfType<IngameMenu>();
    }

    public void OpenMenu() 
    {
        if (_ingameMenu.IsVisible)
            return;

        _playerController.EnableExplosionControls();
        _menuContainer.SetActive(true);
    }

    public void CloseMenu() 
    {
        if (DialogueManager.Instance.IsVisible)
            _playerController.EnableDialogueControls();
        else
            _playerController.EnablePlayerControls();
        

        _menuContainer.SetActive(false);
    }

    public void OpenWiki()
    {
        _wikiContainer.SetActive(true);
    }

    public void CloseWiki()
    {
        _wikiContainer.SetActive(false);
    }

    public void OpenInstructions()
    {
        _instructionsContainer.SetActive(true);
    }

    public void CloseInstructions()
    {
        _instructionsContainer.SetActive(false);
    }

    /// <summary>
    /// Restores the player's controls and hides both subpanels as well as the menu.
    /// </summary>
    public void CloseAll()
    {
        CloseMenu();
        CloseWiki();
        CloseInstructions();
    }
}
