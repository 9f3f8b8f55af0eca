/*
 * In-game pause menu that shows or hides a container and switches the player's input set to match.
 * Opening enables the explosion controls. Closing returns to dialogue controls if a dialogue is
 * visible, otherwise to normal player controls. The keyboard toggle also hides the wiki menu and
 * plays open and close sounds. The button-driven OpenMenu refuses to open while the wiki is
 * visible. The player controller and wiki references are found in Start, so these methods need
 * Start to have run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Obdeto;
using UnityEngine.InputSystem;

public class IngameMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject _menuContainer;
    [SerializeField]
    private UISound _uiSound;

    private PlayerController _playerController;
    private WikiMenu _wikiMenu;
    /// <summary>
    /// Uses activeInHierarchy, so it is also false when a parent object is inactive.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            return _menuContainer.activeInHierarchy;
        }
    }

    void Start()
    {
        _playerController = FindObjectOfType<PlayerController>();
        _wikiMenu = FindObjectOfType<WikiMenu>();
    }

    #region Open & Close menu
    public void OpenMenu()
    {
        // Opening from a button is blocked while the wiki is showing. The keyboard path instead
        // closes the wiki.
        if (_wikiMenu.IsVisible)
        {
            return;
        }

        _playerController.EnableExplosionControls();
        _menuContainer.SetActive(true);
    }

    public void ToggleMenuKeyboard(InputAction.CallbackContext value)
    {
        if(value.performed)
        {
            // Hides the wiki first so the two panels never show at once.
            _wikiMenu.IsVisible = false;

            _menuContainer.SetActive(!_menuContainer.activeInHierarchy);

            // Reads the state after the toggle to decide which controls and sound to use.
            if (_menuContainer.activeInHierarchy)
            {
                _playerController.EnableExplosionControls();
                _uiSound.PlayOpenMenuSound();
                return;
            }
            else
            {
                _uiSound.PlayCloseMenuSound();
                // Closing during a dialogue hands input back to the dialogue controls rather than
                // free movement.
                if (DialogueManager.Instance.IsVisible)
                {
                   _playerController.EnableDialogueControls();
                }
                else
                {
                   _playerController.EnablePlayerControls();
                }
            }
        }
    }

    /// <summary>
    /// Same control restore as the keyboard close path, but without a sound.
    /// </summary>
    public void CloseMenu()
    {
        if (DialogueManager.Instance.IsVisible)
        {
            _playerController.EnableDialogueControls();
        }
        else
        {
            _playerController.EnablePlayerControls();
        }
        _menuContainer.SetActive(false);
    }
    #endregion

    #region OnClick button events
    public void ReturnToMenu()
    {
        // Loads by scene name, so a scene called MainMenu must be in the build settings.
        SceneManager.LoadScene("MainMenu");
    }

    public void ExitGame()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }
    #endregion
}
