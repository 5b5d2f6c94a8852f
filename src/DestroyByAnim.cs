/*
 * Breakable object that shows a highlight material when the player is near, and on a hit disables
 * its collider, plays a break sound and runs a destroy animation.
 */
using UnityEngine;

public class DestroyByAnim : MonoBehaviour
{
    Animator anim;
    Collider2D col;
    public Material[] mats;
    public float range;
    Transform Player;
    SpriteRenderer sr;
    void Awake()
    {
        anim = GetComponent<Animator>();
        col = GetComponent<BoxCollider2D>();
        sr = GetComponent<SpriteRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Read in Start so PlayerControllerCore.current has been set during the other objects'
        // Awake.
        Player = PlayerControllerCore.current.transform;
    }


        // Update is called once per frame
    void Update()
    {
        // mats needs at least two entries: index 1 within range, index 0 otherwise.
        if (Vector3.Distance(transform.position, Player.position) < range)
        {
            sr.material = mats[1];

        }
        else
        {
            sr.material = mats[0];
        }
    }

    public void GetHit()
    {
        // Disabling the collider first keeps the object from being hit again while the animation
        // plays.
        col.enabled = false;
        AudioManager.current.PlaySFXRandom(new string[] { "breakVase", "breakVase2" });
        anim.SetTrigger("Destroy");

    }

    public void DestroyThis()
    {
        Destroy(gameObject);
    }
}
