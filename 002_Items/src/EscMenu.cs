/*
 * Toggles a pause menu on the Esc action: showing it sets time scale to zero and gives UI focus to
 * a chosen object, and hiding it restores time scale to one.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class EscMenu : MonoBehaviour
{
    public GameObject escShowItem;
    private InputActions _inputActions;

    [SerializeField] private GameObject firstSelection;

    private void Awake()
    {
        _inputActions = new InputActions();
        _inputActions.Player.Esc.performed += ctx => OnEsc();
    }
    private void OnEnable()
    {
        _inputActions.Player.Esc.Enable();
    }

    private void OnDisable()
    {
        _inputActions.Player.Esc.Disable();
    }

    private void OnEsc()
    {
        // The menu's own active flag is the only toggle state, so activating it elsewhere changes
        // what the next Esc does.
        if (escShowItem.activeSelf)
        {
            escShowItem.SetActive(false);
            Time.timeScale = 1f;
        }
        else
        {
            escShowItem.SetActive(true);
            EventSystemManager.Instance.SetFirstSelected(firstSelection);
            Time.timeScale = 0f;
        }
    }
}
