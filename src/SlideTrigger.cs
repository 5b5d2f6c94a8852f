/*
 * Switches PlayerControllerCore.current into the SlideIdle state whenever GoToSlideIdle is
 * invoked.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SlideTrigger : MonoBehaviour
{
    public void GoToSlideIdle()
    {
        PlayerControllerCore.current.ChangeState(states.SlideIdle);
    }
}
