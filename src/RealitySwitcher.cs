/*
 * Holds the game-wide reality state in static fields and toggles it. It raises SwitchEvent with
 * true when entering Unreality and false when returning, then plays the matching screen, overlay
 * and sound effects. Any caller can toggle it; an instance only resets the state on enable and
 * reacts to world loads.
 */
using Core;
using UnityEngine;

public class RealitySwitcher : BetterMonoBehaviour
{

    public static Realities CurrentReality;

    public static float DreamTime = 10f;

    public static BoolEvent SwitchEvent;

    protected override void OnEnable()
    {
        base.OnEnable();
        CurrentReality = Realities.Reality;
        GameManager.onWorldLoaded += WorldLoaded;
    }

    void WorldLoaded()
    {
        Debug.Log("enable trigger");
        // Setting Unreality first makes the switch below land in Reality and raise
        // SwitchEvent(false), so listeners such as PlayerSwitch start in their reality state.
        CurrentReality = Realities.Unreality;
        SwitchReality();
    }

    public static void SwitchReality()
    {
        if (CurrentReality == Realities.Reality)
        {
            CurrentReality = Realities.Unreality;
            SwitchEvent?.Invoke(true); // Bool if reality is swithing to nonreality - true
            Effects.current.FlashVolume("DreamFXOn", 2f);
            Effects.current.FlashVolume("Bloom", .2f);
            Effects.current.ScreenShake(.1f, 1, .3f);
            Effects.current.EnableOverlay("DreamOverlay");
            AudioManager.current.PlaySFX("switch");


        }
        else if (CurrentReality == Realities.Unreality)
        {
            CurrentReality = Realities.Reality;
            SwitchEvent?.Invoke(false); // false if it is switching to reality

            Effects.current.FlashVolume("DreamFXOff", 2f);
            Effects.current.FlashVolume("Bloom", 1f);
            Effects.current.DisableOverlay("DreamOverlay");
        }
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        GameManager.onWorldLoaded -= WorldLoaded;
    }
}
