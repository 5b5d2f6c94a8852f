/*
 * Shows the pickup's visuals in reality and hides them in unreality by listening to the reality
 * switch event. Pickup hides the visuals and plays an explosion and a sound.
 */
using UnityEngine;

public class EnergyPickupScript : MonoBehaviour, IChangeable
{
    public ParticleSystem particles;
    public GameObject Components;

    private void OnEnable() {
        RealitySwitcher.SwitchEvent += Change;

    }
    /// <summary>
    /// When unReality is true, Components is deactivated and the particles stop; otherwise both
    /// come back.
    /// </summary>
    public void Change(bool unReality)
    {
        if (unReality)
        {
            Components.SetActive(false); particles.Stop();
        }
        else
        {
            Components.SetActive(true);
            particles.Play();
        }
    }

    public void Pickup()
    {
        Components.SetActive(false);
        particles.Stop();
        Effects.current.DoExplosion("SparkExplosion", transform.position, Color.cyan);
        AudioManager.current.PlaySFX("energyPickup");
    }

    private void OnDisable() {
        RealitySwitcher.SwitchEvent-= Change;
    }

}
