/*
 * Creates the player's five input actions, Move as a value and four buttons, and switches them all
 * on or off together through All, which builds a new array on each read; the actions start
 * disabled, so nothing reads input until Enable is called.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions: the Player map that every script reads.
/// </summary>
public class Inputs
{
    public PlayerActions Player { get; } = new PlayerActions();

    public void Enable()
    {
        foreach (InputAction action in Player.All)
        {
            action.Enable();
        }
    }

    public void Disable()
    {
        foreach (InputAction action in Player.All)
        {
            action.Disable();
        }
    }

    public class PlayerActions
    {
        public InputAction Move { get; } = new InputAction("Move", InputActionType.Value);
        public InputAction Jump { get; } = new InputAction("Jump", InputActionType.Button);
        public InputAction Fire { get; } = new InputAction("Fire", InputActionType.Button);
        public InputAction Switch { get; } = new InputAction("Switch", InputActionType.Button);
        public InputAction Pause { get; } = new InputAction("Pause", InputActionType.Button);

        internal InputAction[] All => new[] { Move, Jump, Fire, Switch, Pause };
    }
}
