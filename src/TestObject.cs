/*
 * Recolors its sprite when RealitySwitcher raises SwitchEvent: white on entering the dream and red
 * on returning to reality. It listens only while enabled.
 */
using Core;
using UnityEngine;

public class TestObject : MonoBehaviour, IChangeable
{
    private SpriteRenderer r;
    public Color c = Color.red;
    private void OnEnable()
    {
        RealitySwitcher.SwitchEvent += Change;
        // The renderer is fetched in OnEnable, so Change needs a SpriteRenderer on the same
        // object.
        r = GetComponent<SpriteRenderer>();
    }

    

    public void Change(bool dream)
    {
        if (dream)
        {
            r.color = Color.white;
        }
        else
        {
            r.color = Color.red;
        }
    }

    private void OnDisable()
    {
        RealitySwitcher.SwitchEvent -= Change;
    }
}
