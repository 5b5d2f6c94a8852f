/*
 * Handles collecting an energy pickup. When an object tagged Player enters the trigger in Reality,
 * it shakes the screen, spawns VFX under the pickup, refills the player's energy and hides the
 * pickup.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    public EnergyPickupScript energyPickupScript;
    PlayerSwitch playerSwitch;
    CircleCollider2D col;
    public GameObject VFX;

    void Awake()
    {
        // The scene must contain an object tagged Player that has a PlayerSwitch, or this lookup
        // fails in Awake.
        playerSwitch = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerSwitch>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && RealitySwitcher.CurrentReality == Realities.Reality)
        {
            Effects.current.ScreenShake(0.15f,2,0.2f);
            // The VFX is parented to the pickup's transform, so it moves and is destroyed with it.
            Instantiate(VFX,energyPickupScript.transform);
            playerSwitch.RecoverAllEnergy();
            energyPickupScript.Pickup();
        }
    }
}
