/*
 * Lets the player drop through a platform by holding down. After maxWaitTime seconds of continuous
 * down input, the collider is disabled. Any jump turns the collider back on.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Core;

public class OneWayPlatform : MonoBehaviour
{
    private Collider2D col;


    public float maxWaitTime;
    private float waitTime;

    CustomInputSystem input;

    // Start is called before the first frame update
    void Awake()
    {
        col = GetComponent<Collider2D>();
        input = CustomInputSystem.current;
        // The handler is added in Awake and removed in OnDestroy, so it stays subscribed even
        // while this component is disabled.
        CustomInputSystem.Inputs.Player.Jump.performed += ResetPlatform;
        waitTime = maxWaitTime;
    }

    void OnDestroy()
    {
        CustomInputSystem.Inputs.Player.Jump.performed -= ResetPlatform;
    }

    private void ResetPlatform(InputAction.CallbackContext obj)
        {
        col.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

        // Down must read exactly -1; releasing it refills the timer, so with maxWaitTime 0.3 the
        // player must hold down about 18 frames at 60 fps.
        if (input.Movement.upDown == -1)
        {
            waitTime -= Time.deltaTime;

            if (waitTime <= 0)
            {
                col.enabled = false;
                // The timer refills after a drop, so holding down longer only disables the
                // collider again every maxWaitTime.
                waitTime = maxWaitTime;
            }
        }
        else
        {
            waitTime = maxWaitTime;
        }
    }
}
