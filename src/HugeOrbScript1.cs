/*
 * Energy orb that can be collected once per save. When it is touched in the Reality state, it
 * refills the player's energy, plays effects, destroys itself and stores the HugeOrb flag, so
 * later loads remove it at Start.
 */
using UnityEngine;

public class HugeOrbScript1 : MonoBehaviour
{

    Animator anim;

    PlayerSwitch playerSwitch;
    CircleCollider2D col;
    public GameObject VFX;
    void Start()
    {
        anim = GetComponent<Animator>();
        playerSwitch = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerSwitch>();
        // Destroy is deferred to the end of the frame, so a saved pickup removes the orb before it
        // can be touched again.
        if (SaveSystem.GetInt("HugeOrb") == 1)
        {
            Destroy(gameObject);
        }
    }
    public void ComeDown()
    {
        anim.SetTrigger("Go");
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player" && RealitySwitcher.CurrentReality == Realities.Reality)
        {
            Pickup();


        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && RealitySwitcher.CurrentReality == Realities.Reality)
        {
            Pickup();

        }
    }

    /// <summary>
    /// The flag is written after Destroy; this still runs because Destroy only takes effect at the
    /// end of the frame.
    /// </summary>
    void Pickup()
    {
        Effects.current.ScreenShake(0.15f, 2, 0.2f);
        Instantiate(VFX, transform);
        playerSwitch.RecoverAllEnergy();
        Effects.current.DoExplosion("SparkExplosion", transform.position, Color.cyan);
        AudioManager.current.PlaySFX("energyPickup");
        Destroy(gameObject);
        SaveSystem.SetInt("HugeOrb",1);
    }
}
