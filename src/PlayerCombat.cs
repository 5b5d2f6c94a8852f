/*
 * Reacts to the player's physics contacts and runs the death sequence. The four contact callbacks
 * (collision and trigger, enter and stay) share one rule set: an object with an IEnemy component
 * goes to SlideCollision, a "Spikes" tag kills the player, and a "Vase" tag breaks the vase only
 * while sliding. Kill is guarded by core.Dying, so stay callbacks that repeat each physics step
 * run the death sequence once.
 */
using Core;
using UnityEngine;

public class PlayerCombat : MarkedUpMonoBehaviour, IKillable
{
    PlayerControllerCore core;

    //particles or effects after death
    public GameObject VFX;
    protected override void OnEnable()
    {
        base.OnEnable();
        // core is looked up on each enable, and every handler and Kill reads it.
        core = GetComponent<PlayerControllerCore>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The enemy check comes first, so an enemy that is also tagged Spikes or Vase is handled
        // only as an enemy.
        if (collision.gameObject.GetComponent<IEnemy>() != null)
        {
            SlideCollision(collision.gameObject);

        }
        else if (collision.gameObject.tag == "Spikes")
        {
            Effects.current.ScreenShake(0.1f, 5, 0.3f);
            Effects.current.FlashVolume("DreamFXOn", 0.3f);
            Kill();
        }
        else if (collision.gameObject.tag == "Vase" && core.Sliding)
        {
            // A Vase-tagged object needs a DestroyByAnim component for this hit to reach it.
            collision.gameObject.GetComponent<DestroyByAnim>().GetHit();
            Effects.current.ScreenShake(0.1f, 3, 0.3f);
        }

    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<IEnemy>() != null)
        {
            SlideCollision(collision.gameObject);
        }
        else if (collision.gameObject.tag == "Spikes")
        {
            Effects.current.ScreenShake(0.1f, 5, 0.3f);
            Effects.current.FlashVolume("DreamFXOn", 0.3f);
            Kill();
        }
        else if (collision.gameObject.tag == "Vase" && core.Sliding)
        {

            collision.gameObject.GetComponent<DestroyByAnim>().GetHit();
            Effects.current.ScreenShake(0.1f, 3, 0.3f);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<IEnemy>() != null)
        {
            SlideCollision(collision.gameObject);
        }
        else if (collision.gameObject.tag == "Spikes")
        {
            Effects.current.ScreenShake(0.1f, 5, 0.3f);
            Effects.current.FlashVolume("DreamFXOn", 0.3f);
            Kill();
        }
        else if (collision.gameObject.tag == "Vase" && core.Sliding)
        {
            collision.gameObject.GetComponent<DestroyByAnim>().GetHit();
            Effects.current.ScreenShake(0.1f, 3, 0.3f);
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<IEnemy>() != null)
        {
            SlideCollision(collision.gameObject);
        }
        else if (collision.gameObject.tag == "Spikes")
        {
            Effects.current.ScreenShake(0.1f, 5, 0.3f);
            Effects.current.FlashVolume("DreamFXOn", 0.3f);
            Kill();
        }
        else if (collision.gameObject.tag == "Vase" && core.Sliding)
        {
            collision.gameObject.GetComponent<DestroyByAnim>().GetHit();
            Effects.current.ScreenShake(0.1f, 3, 0.3f);
        }
    }

    private void SlideCollision(GameObject enemy)//cool when sliding on bad reality
    {
        // Sliding is read from the shared PlayerControllerCore.current instance, not from the
        // local core. Contact while walking or in Reality does nothing here.
        if (PlayerControllerCore.current.Sliding && RealitySwitcher.CurrentReality == Realities.Unreality)
        {
            Effects.current.ScreenShake(0.2f, 5, 0.3f);
            Effects.current.FlashVolume("DreamFXOn", 0.5f);
            enemy.GetComponent<IEnemy>().GetHit();
        }
    }
    public void Kill()
    {
        if(!core.Dying)
        {
            // Leaving Unreality first raises the switch-to-reality event, so PlayerSwitch ends its
            // countdown and starts recovering energy.
            if (RealitySwitcher.CurrentReality == Realities.Unreality)
            {
                RealitySwitcher.SwitchReality();
            }
            AudioManager.current.StopSFX("switchmid");
            AudioManager.current.StopSFX("switch");
            AudioManager.current.PlaySFX("death");
            Instantiate(VFX, transform);
            Effects.current.EnableOverlay("OverlayAction");
            TimeManager.SlowMotion(0.5f, 0.3f);
            Effects.current.ScreenShake(0.1f, 3, 0.3f);

            core.ChangeState(states.Death);
            // Once Dying is set, further Kill calls return at once and the movement code stops
            // input and motion.
            core.Dying = true;
            core.rb.isKinematic = false;
            core.rb.constraints = RigidbodyConstraints2D.FreezeAll;
            Debug.Log("Player dies...");

            // With the collider disabled, no more contact callbacks reach this component.
            core.col.enabled = false;
        }
    }
}
