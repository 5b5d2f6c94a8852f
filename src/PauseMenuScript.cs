/*
 * Pauses and resumes play. Pause runs only when not already paused, when the current reality is
 * Reality, and when cantPauseEnd is false. It starts the pause transition and stops time. Resume
 * starts the reverse transition. ResumeEnd resets time and clears Paused. ShowUI and HideUI toggle
 * every SwitchableUI object.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Core;

public class PauseMenuScript : MarkedUpMonoBehaviour
{
    public GameObject[] SwitchableUI;
    public GameObject TimeWatch;
    public bool Paused;
    public static bool cantPauseEnd;

    public void Pause(InputAction.CallbackContext obj)
    {

        if (!Paused&&RealitySwitcher.CurrentReality == Realities.Reality && !cantPauseEnd)
        {
            Debug.Log("Pause");
            Paused = true;
            GameManager.current.TransitionManager.PauseMenuTransition();
            TimeManager.StopTime();
        }
    }

    private void Update() {
        // The pause button is polled here while held; the Paused guard turns repeat calls into
        // no-ops.
        if (CustomInputSystem.Inputs.Player.Pause.IsPressed()) {
            // A default context is passed because Pause does not read its argument.
            Pause(default(InputAction.CallbackContext));
        }
    }

    public void Resume()
    {   
        GameManager.current.TransitionManager.PauseMenuTransitionBack();
        }
    public void ResumeEnd()
    {
        Debug.Log("ResumeEnd");
        TimeManager.ResetTime(true);
        Paused = false;
    }

    public void ShowUI()
    {

        foreach (var obj in SwitchableUI)
            obj.SetActive(true);
        Focus();
    }

    public void Focus()
    {
        // SwitchableUI needs at least two entries, and the one at index 1 must carry a Button.
        FocusManager.current.FocusButton(SwitchableUI[1].GetComponent<Button>());
    }

    public void HideUI()
    {
        foreach (var obj in SwitchableUI)
            obj.SetActive(false);
    }

    public void LoadMenu()
    {
        HideUI();
        // Time is reset and Paused is cleared before the menu load starts.
        ResumeEnd();
        GameManager.current.TransitionManager.LoadLevel("Menu");
    }

    public void TurnTimeOff()
    {
        TimeWatch.SetActive(false);
    }
    public void TurnTimeON()
    {
        TimeWatch.SetActive(true);
    }
}
