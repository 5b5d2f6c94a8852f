/*
 * Trigger that, on first contact in the Reality state, starts the orb's descent animation and
 * removes itself so the trigger fires only once.
 */
using UnityEngine;

public class HugeOrbTrigger : MonoBehaviour
{
    public HugeOrbScript1 script;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && RealitySwitcher.CurrentReality == Realities.Reality)
        {
            script.ComeDown();
            Destroy(gameObject);

        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && RealitySwitcher.CurrentReality == Realities.Reality)
        {
            script.ComeDown();
            Destroy(gameObject);

        }
    }
}
