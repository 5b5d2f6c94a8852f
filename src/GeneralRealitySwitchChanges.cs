/*
 * Forwards the reality switch to events set up in the inspector. Switching to the dream world
 * invokes OnDreamWorld and flashes the "BloomDream" volume for RealitySwitcher.DreamTime.
 * Switching back invokes OnReality.
 */
using UnityEngine;
using UnityEngine.Events;
using MarkupAttributes;

public class GeneralRealitySwitchChanges : BetterMonoBehaviour
{
    public UnityEvent OnReality;
    public UnityEvent OnDreamWorld;

    public Color backdropColorReal;
    public Color backdropColorDream;

    protected override void OnEnable()
    {
        base.OnEnable();
        RealitySwitcher.SwitchEvent += SwitchEvent;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        RealitySwitcher.SwitchEvent -= SwitchEvent;
    }


    void SwitchEvent(bool isdream)
    {
        if (isdream)
        {
            OnDreamWorld?.Invoke();
            Effects.current.FlashVolume("BloomDream", RealitySwitcher.DreamTime);
        }
        else
        {
            OnReality?.Invoke();
        }
    }
}
