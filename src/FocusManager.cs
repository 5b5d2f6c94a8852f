/*
 * Keeps gamepad UI navigation working by watching each frame for a gamepad connecting or
 * disconnecting. On connect it selects the tagged play button in the Menu scene, or the tagged
 * pause button while paused. On disconnect it clears the selection. The static current is set in
 * OnEnable so other scripts can reach it. Most focus helpers do nothing without a gamepad, but
 * FocusButton and LoseFocus always act.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;


public class FocusManager : MarkedUpMonoBehaviour
{
    public GameObject PauseResumeButton;
    public static FocusManager current;
    public bool GamepadConnected;
    public PauseMenuScript pauseScript;



    private void Update()
    {
        // GamepadConnected holds the state seen last frame, so the selection changes only when the
        // connection state changes, not on every frame.
        if (GamepadConnected)
        {
            if (Gamepad.current == null)
            {
                LoseFocus();
                GamepadConnected = false;
            }
        }
        else
        {
            if (Gamepad.current != null)
            {
                // Outside the Menu scene and when not paused, a newly connected gamepad only sets
                // the flag and selects nothing.
                if (SceneManager.GetActiveScene().name == "Menu")
                    FindFocusMenu();
                else if (pauseScript.Paused)
                    FindFocusPause();
                GamepadConnected = true;
            }
        }
    }



    protected override void OnEnable()
    {
        base.OnEnable();
        current = this;
    }

    public void FocusPauseMenu()
    {
        if (Gamepad.current != null)
            EventSystem.current.SetSelectedGameObject(PauseResumeButton);
    }
    public void FocusButton(Button button)
    {
        button.Select();
    }
    public void FindFocusMenu()
    {
        if (Gamepad.current != null)
        {
            // If no object carries the tag, FindGameObjectWithTag returns null and the selection
            // is cleared.
            var playButton = GameObject.FindGameObjectWithTag("PlayButtonMenu");

            EventSystem.current.SetSelectedGameObject(playButton);
        }
    }
    public void FindFocusPause()
    {
        if (Gamepad.current != null)
        {
            var pauseButton = GameObject.FindGameObjectWithTag("PauseButton");

            EventSystem.current.SetSelectedGameObject(pauseButton);
        }
    }
    public void FocusThis(GameObject gameobject)
    {
        if (Gamepad.current != null)
            EventSystem.current.SetSelectedGameObject(gameobject);
    }

    public void LoseFocus()
    {
        EventSystem.current.SetSelectedGameObject(null);
    }





}
