/*
 * Spends and refills the player's energy for time spent in Unreality. StartSwitch enters Unreality
 * only with full energy. RealitySwitcher's event then swaps the sprite material and starts
 * unreality, which drains Energy by one every half second and switches back at zero. Switching
 * back starts recovering, which adds two per half second while CanRecoverEnergy is set;
 * RecoverAllEnergy refills it at once.
 */
using Core;
using System.Collections;
using UnityEngine;
using MarkupAttributes;

public class PlayerSwitch : MonoBehaviour
{
    public int BaseEnergy;
    public int Energy;

    public bool RealitySwitchActive;
    public bool RecoveringEnergy;
    public bool CanRecoverEnergy;

    public PlayerControllerCore core;

    private void OnEnable()
    {
        RealitySwitcher.SwitchEvent += SwitchEvent;
    }

    void SwitchEvent(bool dream)
    {
        Debug.Log("Switch Eventtt");

        if (dream)
        {
            core.spriteRenderer.material = core.mats[1];
            core.switchParticles.Stop();
            StartCoroutine(unreality());
        }
        else
        {
            core.spriteRenderer.material = core.mats[0];
            RecoveringEnergy = true;
            StartCoroutine(recovering());
            StopCoroutine(unreality());
            // Clearing RealitySwitchActive ends the unreality loop at its next check.
            RealitySwitchActive = false;

        }
    }
    private void OnDisable()
    {
        RealitySwitcher.SwitchEvent -= SwitchEvent;
    }

    //Start time until SwitchReality to bad reality
    public void StartSwitch()
    {
        if (!RealitySwitchActive && Energy == BaseEnergy)
        {
            RealitySwitchActive = true;
            RealitySwitcher.SwitchReality();
        }
        else
        {
            if (RealitySwitchActive)
            {
                Debug.Log("AlreadySwitched");
            }
            else
            {
                if (Energy < BaseEnergy)
                {
                    Debug.Log("Low energy... Recovering by picking an orb");
                }
            }
        }
    }
    public void RecoverAllEnergy() // recover fast after getting new orb
    {
        core.switchParticles.Play();
        Energy = BaseEnergy;
        StopCoroutine(recovering());
    }
    IEnumerator unreality()
    {
        while (RealitySwitchActive)
        {
            // One unit per 0.5 s, so Energy / 2 is the seconds left. With BaseEnergy 20 the switch
            // lasts 10 s, and "switchmid" plays when Energy reaches 12, six seconds before the
            // end.
            Energy--;
            if (Energy % 2 == 0)
            {
                Debug.Log("Reality ending in: " + (Energy / 2).ToString() + "s");
                if(Energy/2==6)
                {
                    AudioManager.current.PlaySFX("switchmid");
                }
            }

            if (Energy == 0)
            {
                // SwitchReality raises the event synchronously, which clears RealitySwitchActive,
                // so the loop ends without another wait.
                RealitySwitcher.SwitchReality();
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
    IEnumerator recovering()
    {
        while (RecoveringEnergy)
        {
            if (CanRecoverEnergy)
            {
                // Example: from 0 with BaseEnergy 20, ten steps of 2 refill it in 5 s; any
                // overshoot is clamped below.
                Energy = Energy + 2;
                Debug.Log(string.Format("Energy: {0}/{1}", Energy, BaseEnergy));
            }
            if (Energy >= BaseEnergy)
            {
                Energy = BaseEnergy;
                Debug.Log("Recovering Finished");
                RecoveringEnergy = false;
                StopCoroutine(recovering());
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
