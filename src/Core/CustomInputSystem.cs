/*
 * Reads the Player Move action every frame into the shared Movement fields: the raw vector, the
 * horizontal sign and the rounded vertical. It also converts the mouse position to world space
 * through the main camera. A static current instance and a static Inputs action set are set up in
 * Awake, enabled in OnEnable and disabled in OnDisable. When isTimeAffected is true, the move
 * vector is scaled by TimeManager.GlobalSpeedMultiplier.
 */
using System;
using UnityEngine;
using Core;
using UnityEngine.InputSystem;

public enum AppearingType
{
    Real,
    Unreal
}


namespace Core
{
    public class CustomInputSystem : BetterMonoBehaviour
    {
        public static CustomInputSystem current;
        public static Inputs Inputs;
        [Serializable]
        public class MovementSetup
        {
            public Vector2 eightDir;
            public float leftRight;
            public float upDown;
        }
        public bool isTimeAffected = true;

        public MovementSetup Movement;
        public Vector2 worldMousePos;
        private Camera cam;

        protected override void OnEnable()
        {
            base.OnEnable();
            // Awake runs before OnEnable on the same object, so Inputs already exists here.
            Inputs.Enable();
        }

        private void Awake()
        {
            if (current != this)
            {
                current = this;
            }
            else
            {
                Destroy(this);
            }

            if (Movement == null)
            {
                Movement = new MovementSetup();
            }

            // Inputs is static, so it is created once and then shared by every later instance.
            if (Inputs == null)
            {
                Inputs = new Inputs();
            }
        }

        private void Start()
        {
            cam = Camera.main;
        }

        void Update()
        {
            Vector2 move;
            if (isTimeAffected)
            {
                // For example, a multiplier of 0.5 turns (1, 0) into (0.5, 0), and a multiplier of
                // 0 stops all movement.
                move = Inputs.Player.Move.ReadValue<Vector2>() * TimeManager.GlobalSpeedMultiplier;
                
            }
            else
            {
                move = Inputs.Player.Move.ReadValue<Vector2>();
            }

            Movement.eightDir = move;

            // leftRight is -1, 0 or 1, so any nonzero horizontal input, even 0.1, counts as a full
            // step.
            if (move.x != 0)
            {
                Movement.leftRight = Mathf.Sign(move.x);
            }
            else
            {
                Movement.leftRight = 0;
            }
            // Mathf.Round maps 0.4 to 0 and 0.6 to 1, and rounds exactly 0.5 to the even value 0.
            Movement.upDown = Mathf.Round(move.y);
            if (Mouse.current != null)
            {
                // With no mouse device the old world position is kept. The Vector3 result is
                // truncated to x and y.
                worldMousePos = cam.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Inputs.Disable();
        }
    }
}
