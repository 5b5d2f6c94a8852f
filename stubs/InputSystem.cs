// Stand-in for the engine's Input System package (UnityEngine.InputSystem): actions whose device
// state the program that runs the frames sets, and the gamepad and mouse it connects.
using System;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    public class InputAction
    {
        readonly InputActionType type;
        bool actionEnabled;
        float pressed;
        Vector2 vector;
        int performedFrame = -1;

        public InputAction(string name, InputActionType type)
        {
            this.name = name;
            this.type = type;
        }

        public string name { get; }

        public event Action<CallbackContext> performed;

        /// <summary>
        /// True during the frame that follows the press.
        /// </summary>
        public bool triggered => actionEnabled && performedFrame == Time.frameCount;

        public void Enable() => actionEnabled = true;
        public void Disable() => actionEnabled = false;

        public T ReadValue<T>() where T : struct
        {
            if (!actionEnabled)
            {
                return default;
            }
            if (typeof(T) == typeof(Vector2))
            {
                return (T)(object)vector;
            }
            return (T)(object)(type == InputActionType.Button ? pressed : vector.magnitude);
        }

        /// <summary>
        /// The device presses the button: it reads 1 and the action is performed.
        /// </summary>
        public void Press()
        {
            pressed = 1;
            performedFrame = Time.frameCount + 1;
            if (actionEnabled)
            {
                performed?.Invoke(new CallbackContext());
            }
        }

        public void Release() => pressed = 0;

        /// <summary>
        /// The device sets a 2D value, as a stick or the arrow keys do.
        /// </summary>
        public void Set(Vector2 value) => vector = value;

        public struct CallbackContext
        {
        }
    }

    public class Vector2Control
    {
        internal Vector2 value;

        public Vector2 ReadValue() => value;
    }

    public class Gamepad
    {
        /// <summary>
        /// Null while no gamepad is connected; the program connects one by setting it.
        /// </summary>
        public static Gamepad current { get; set; }
    }

    public class Mouse
    {
        public static Mouse current { get; set; } = new Mouse();

        public Vector2Control position { get; } = new Vector2Control();
    }
}
