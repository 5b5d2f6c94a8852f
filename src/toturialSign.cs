/*
 * Shows the controller sprite while any gamepad is present and the keyboard sprite otherwise. It
 * rechecks every frame, so the sign follows devices plugged in or removed at runtime.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class toturialSign : MonoBehaviour
{
    public Sprite keyboardSprite;
    public Sprite controllerSprite;
    private SpriteRenderer sr;
    private Transform player;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    public void Update()
    {
        // Gamepad.current is null when no gamepad is connected.
        if (Gamepad.current != null)
        {
            sr.sprite = controllerSprite;
        }
        else
        {
            sr.sprite = keyboardSprite;
        }
    }
}
