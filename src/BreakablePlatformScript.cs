/*
 * A platform that breaks when the player lands on it from above in Unreality; it drives the
 * Animator bools Break and Restore, and switches material and particles on the reality event.
 * Holding down for maxWaitTime seconds disables the collider so the player drops through, and a
 * jump turns the collider back on if the platform is not broken. While broken is set, Update
 * forces the collider off every frame.
 */
using Core;
using UnityEngine;
using UnityEngine.InputSystem;

public class BreakablePlatformScript : MonoBehaviour, IChangeable
{
    Animator anim;
    Material normalMat;
    SpriteRenderer spriteRenderer;
    public Material unrealMat;
    BoxCollider2D col;
    GameObject player;

    public ParticleSystem particles;
    public bool broken;
    public bool StartBroken;
    public float maxWaitTime;
    float waitTime;
    CustomInputSystem input;
    private void OnEnable()
    {
        anim = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        col = GetComponent<BoxCollider2D>();
        player = GameObject.FindGameObjectWithTag("Player");

        normalMat = spriteRenderer.material;

        RealitySwitcher.SwitchEvent += Change;

        input = CustomInputSystem.current;
        CustomInputSystem.Inputs.Player.Jump.performed += ResetPlatform;

        waitTime = maxWaitTime;

        if (StartBroken)
        {
            anim.SetBool("Break", true);
            anim.SetBool("Restore", false);
        }
    }

    /// <summary>
    /// Entering Unreality restores the platform through the Restore bool. Returning to reality only
    /// swaps the material and particles back and leaves the break state as it is.
    /// </summary>
    public void Change(bool unReality)
    {
        if (unReality)
        {
            anim.SetBool("Restore", true);
            anim.SetBool("Break", false);
            spriteRenderer.material = unrealMat;
            particles.Play();
        }
        else
        {
            particles.Stop();
            spriteRenderer.material = normalMat;
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (RealitySwitcher.CurrentReality == Realities.Unreality)
            {
                // Only pivots are compared, so a player whose pivot is below the platform's pivot
                // does not break it on contact.
                if (player.transform.position.y > transform.position.y)
                {
                    anim.SetBool("Break", true);
                    anim.SetBool("Restore", false);
                }
            }
        }
    }

    private void RestoreBoolReset()
    {
        anim.SetBool("Restore", false);
        col.enabled = true;
        broken = false;
        Debug.Log("restored");
    }
    /// <summary>
    /// Once Break is cleared, only broken records the state, and Update keeps the collider off
    /// while broken is set.
    /// </summary>
    private void BreakBoolReset()
    {
        broken = true;

        anim.SetBool("Break", false);
        col.enabled = false;
        Debug.Log("¨broken");
    }

    private void OnDisable()
    {
        RealitySwitcher.SwitchEvent -= Change;
        CustomInputSystem.Inputs.Player.Jump.performed -= ResetPlatform;
    }

    private void ResetPlatform(InputAction.CallbackContext obj)
    {
        if (broken == false)
            col.enabled = true;
    }

    private void Update()
    {
        if (broken == false)
        {
            // With maxWaitTime 0.5, the collider drops after half a second of holding down and the
            // timer refills. Letting go at any point also refills it.
            if (input.Movement.upDown == -1)
            {
                waitTime -= Time.deltaTime;
                if (waitTime <= 0)
                {
                    col.enabled = false;
                    waitTime = maxWaitTime;
                }
            }
            else
            {
                waitTime = maxWaitTime;
            }
        }

        if (broken == true)
            col.enabled = false;
    }
}
