/*
 * Player state identifiers passed to PlayerControllerCore.ChangeState, as SlideTrigger does with
 * SlideIdle.
 */
using UnityEngine;

public enum states
{
    Run, Slide, SlideIdle, Death, Jump, Idle, Empty
}
