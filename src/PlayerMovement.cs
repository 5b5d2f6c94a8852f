/*
 * Drives the player's horizontal speed, jumping, falling and sliding. Each frame Update raycasts
 * for ground and slopes, buffers jump and slide presses made just before landing, picks the
 * animation state, ramps moveSpeed along curves and tilts the body to the slope; FixedUpdate then
 * turns moveSpeed into Rigidbody velocity. The Jump, Fall and Slide coroutines write velocity
 * directly and share currentlyJumping and core.Sliding with Update, which reads them to decide
 * when to start a fall or lock input. core is taken in Awake and coreRb in Start, so core.rb must
 * be set by then.
 */
using Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using MarkupAttributes;
using Cinemachine;

[RequireComponent(typeof(PlayerControllerCore))]
public class PlayerMovement : MarkedUpMonoBehaviour, IPartOfPlayer
{
    [TabScope("Player Settings","Movement|References|Ground & Slopes|Slide|Jump", true)]

    [Tab("./References")]
    PlayerControllerCore core;
    Rigidbody2D coreRb;

    [Tab("../Movement")]
    [SerializeField] private bool isOnSlope;
    /// <summary>
    /// Set each frame from short rays under groundSensors; isPreGrounded uses the same sensors with
    /// a ray longer by groundBonusCheckDistance (0.2 + 0.5 = 0.7 units by default).
    /// </summary>
    public bool isGrounded;
    [SerializeField] private bool isPreGrounded;
    /// <summary>
    /// PreJump and PreSlide hold a press made while near but not on the ground, so it takes effect
    /// on landing.
    /// </summary>
    bool PreJump;
    /// <summary>
    /// Runs from 0 to 1 and is the input to the acceleration and deceleration curves. It moves by
    /// 1/accelerationTime per frame, so accelerationTime counts frames, not seconds.
    /// </summary>
    public float AccelerationProgress;
    public float moveSpeed;

    [Tab("../Ground & Slopes")]
    [SerializeField] Transform[] groundSensors;
    [SerializeField] public Transform SlopeCheckPos;
    [SerializeField] private float groundCheckDistance = 0.2f;
    [SerializeField] private float groundBonusCheckDistance = 0.5f;
    [SerializeField] private float slopeCheckDistance = 0.4f;
    [SerializeField] private float lastSlopeAngle;
    [SerializeField] private float slopeSideAngle;
    [SerializeField] private float slopeDownAngle;
    /// <summary>
    /// Unit tangent of the ground under SlopeCheckPos, the normal turned 90 degrees
    /// counterclockwise; on level ground it is (-1, 0).
    /// </summary>
    [SerializeField] private Vector2 slopeNormalPerp = new Vector2(0,0);
    [SerializeField] private LayerMask whatIsGround;

    [Tab("../Jump")]
    public MovementCurves curves = new MovementCurves();
    [SerializeField] float minJumpTime;
    public bool currentlyJumping;
    
    
    /// <summary>
    /// jumpForce scales jumpUpCurve and fallGravityMultiplier scales fallCurve to give vertical
    /// speeds.
    /// </summary>
    public float jumpForce=10, fallGravityMultiplier=10;
    public bool CurrentlyJumping => currentlyJumping;

    [Serializable] public struct MovementCurves
    {
        public AnimationCurve accelerationCurve;
        public AnimationCurve decelerationCurve;
        public float accelerationTime;

        public AnimationCurve jumpUpCurve;
        public float jumpTime;

        public AnimationCurve fallCurve;
        public float fallTime;
    }

    [Tab("../Slide")]
    public float slideTime;
    public bool CanSlide;
    public ParticleSystem SlideParticles;
    public ParticleSystem SlideParticles2;

    [HorizontalGroup("./Colors", 100)]
    public Color[] realityParticlesColor;
    public Color[] nonrealityParticlesColor;
    bool PreSlide;
    Coroutine slideRoutine;

    private void Awake()
    {
        this.core = this.GetComponent<PlayerControllerCore>();
    }
    private void Start()
    {
        this.coreRb = core.rb;
    }

    // Update is called once per frame
    void Update()
    {
        //bool check
        isGrounded = RaycastFromAllSensors();
        isPreGrounded = RaycastFromAllSensorsPreGround();
        IsOnSlope();

        core.Jumping = currentlyJumping;


        if(!core.Dying)
        {
            if (!isGrounded && currentlyJumping && core.currentAnimation != states.Jump && Mathf.Abs(coreRb.velocity.y) > 2)
            {
                core.ChangeState(states.Jump);
            }

            if (moveSpeed != 0 && isGrounded && !core.Sliding && core.currentAnimation != states.Run)
            {
                core.ChangeState(states.Run);
            }

            if (moveSpeed == 0 && isGrounded && !core.Sliding && core.currentAnimation != states.Idle)
            {
                core.ChangeState(states.Idle);
            }
        }


        // Near the ground but not on it, a press is buffered instead of acted on; a jump press
        // wins over a held Fire.
        if (isPreGrounded && !isGrounded)
        {
            if (CustomInputSystem.Inputs.Player.Jump.triggered)
            {
                PreJump = true;
            }
            else if (CustomInputSystem.Inputs.Player.Fire.IsPressed() && !PreJump)
            {
                PreSlide = true;
            }
        }
        else
        {
            // startedJump keeps a jump and a slide from starting in the same frame when both are
            // pressed or buffered.
            bool startedJump = false;
            if (CustomInputSystem.Inputs.Player.Jump.triggered || PreJump)
            {
                if (!currentlyJumping && isGrounded)
                {
                    PreJump = false;
                    StartCoroutine(Jump());
                    startedJump = true;
                }
            }
            if (!startedJump && (CustomInputSystem.Inputs.Player.Fire.triggered || PreSlide))
            {
                if (CanSlide && isGrounded)
                {
                    Effects.current.ScreenShake(.1f, 1, .3f);
                    slideRoutine = StartCoroutine(Slide());
                }
            }
        }


        if (!isGrounded && !CurrentlyJumping && !core.Sliding)
        {
            // Fall sets currentlyJumping before its first yield, so this test fails next frame and
            // only one fall is started.
            StartCoroutine(Fall(0));
        }


        if (CustomInputSystem.current.Movement.leftRight == 0)
        {
            if (!CustomInputSystem.Inputs.Player.Jump.IsPressed() && !PreJump && !core.Sliding && isOnSlope && isGrounded)
            {
                // With no horizontal input on a slope, freezing all axes keeps gravity from
                // sliding the player down. Input, a held or buffered jump, or a slide puts it back
                // to rotation only.
                coreRb.constraints = RigidbodyConstraints2D.FreezeAll;
            }
            else
            {
                coreRb.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
        }
        else
        {
            coreRb.constraints = RigidbodyConstraints2D.FreezeRotation;
        }


        //------------------------------------------------------------------Looking direction (right,left)
        if (!core.Sliding)
        {
            // Facing is locked during a slide so the slide keeps its direction.
            if (CustomInputSystem.current.Movement.leftRight > 0)
            {
                core.FacingRight = true;
            }
            else if (CustomInputSystem.current.Movement.leftRight < 0)
            {
                core.FacingRight = false;
            }   
        }


        if (core.Sliding)
        {
            if (core.FacingRight)
            {
                moveSpeed = core.speed;
            }
            else
            {
                moveSpeed = -core.speed;
            }
        }
        else
        {
            if (CustomInputSystem.current.Movement.leftRight != 0)
            {
                if (AccelerationProgress < 1)
                {
                    // Example: accelerationTime 10 adds 0.1 per frame, so full core.speed is
                    // reached on the tenth frame, with the curve giving the fraction in between.
                    AccelerationProgress += 1/curves.accelerationTime;
                    if (core.FacingRight)
                    {
                        moveSpeed = core.speed * curves.accelerationCurve.Evaluate(AccelerationProgress);
                    }
                    else if (!core.FacingRight)
                    {
                        moveSpeed = -core.speed * curves.accelerationCurve.Evaluate(AccelerationProgress);
                    }
                }
                else
                {
                    AccelerationProgress = 1;
                    if (core.FacingRight)
                    {
                        moveSpeed = core.speed;
                        core.FacingRight = true;
                    }
                    else if (!core.FacingRight)
                    {
                        moveSpeed = -core.speed;
                        core.FacingRight = false;
                    }
                }
            }
            else if (CustomInputSystem.current.Movement.leftRight == 0 && AccelerationProgress > 0 && !core.Sliding)
            {
                // Deceleration runs the same progress back down; once it reaches zero or below,
                // the final branch zeroes speed and progress.
                AccelerationProgress -= 1 / curves.accelerationTime;
                if (core.FacingRight)
                {
                    moveSpeed = core.speed * curves.decelerationCurve.Evaluate(AccelerationProgress);
                }
                else if (!core.FacingRight)
                {
                    moveSpeed = -core.speed * curves.decelerationCurve.Evaluate(AccelerationProgress);
                }
            }
            else
            {
                moveSpeed = 0;
                AccelerationProgress = 0;
            }
        }

        if (core.Dying)
        {
            moveSpeed = 0;
            AccelerationProgress = 0;
        }

        // Vector2.Angle is unsigned, so the sign comes from the tangent: a positive tangent y
        // means the ground falls to the right, and the body tilts clockwise (negative z).
        float tiltAngle = lastSlopeAngle;

        if(slopeNormalPerp.y>0)
        {
            tiltAngle = lastSlopeAngle * -1;
        }


        if (isGrounded && core.Sliding)
        {
            // Only slopes near 22 to 30, 45 or 0 degrees rotate the body; other angles keep the
            // previous rotation. Sliding uses the full tilt, running half of it.
            if (lastSlopeAngle > 22 && lastSlopeAngle < 30 || (lastSlopeAngle > 44 && lastSlopeAngle < 46) || lastSlopeAngle > -1 && lastSlopeAngle < 1)
            {
                core.ChangeRotation(new Vector3(0, 0, tiltAngle));
            }
        }
        else if (isGrounded && !core.Sliding)
        {
            if (lastSlopeAngle > 22 && lastSlopeAngle < 30 || (lastSlopeAngle > 44 && lastSlopeAngle < 46) || lastSlopeAngle > -1 && lastSlopeAngle < 1)
            {
                core.ChangeRotation(new Vector3(0, 0, tiltAngle/2));
            }
        }
        else
        {
            core.ChangeRotation(new Vector3(0, 0, 0));
        }

       
        if (!core.FacingRight)
        {
            // Degrees to radians: a 30 degree slope gives about 0.524 rad. A left-facing player
            // turns the particles pi around Y, so the Z sign flips.
            SlideParticles.startRotation3D = new Vector3(0, Mathf.PI, tiltAngle * Mathf.Deg2Rad);
        }
        else
        {
            SlideParticles.startRotation3D = new Vector3(0, 0, -tiltAngle * Mathf.Deg2Rad);
        }
        if(core.Dying)
        {
            // While dying, velocity is pinned and all axes frozen every frame, so the velocity
            // written in FixedUpdate does not move the body.
            coreRb.velocity = new Vector2(0, 1);
            coreRb.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }
    void FixedUpdate()
    {
        if (core.Sliding)
        {
            // During a slide the velocity is written back unchanged, leaving the Slide coroutine's
            // value in place.
            coreRb.velocity = new Vector2(core.rb.velocity.x, core.rb.velocity.y);
        }
        else if (isGrounded && !isOnSlope)
        {
            coreRb.velocity = new Vector2(moveSpeed, coreRb.velocity.y);
        }
        else if (isGrounded && isOnSlope)
        {

            if (!CustomInputSystem.Inputs.Player.Jump.IsPressed())
            {
                // Moves along the slope tangent. Example: 30 degree ground falling to the right
                // gives tangent (-0.866, 0.5), and moveSpeed 5 yields x = 4.33 + 0.22 = 4.55 and y
                // = -2.5, so walking right follows the slope down.
                coreRb.velocity = new Vector2(moveSpeed * Mathf.Abs(slopeNormalPerp.x) - slopeNormalPerp.x /4, moveSpeed * -slopeNormalPerp.y);
            }
            else
            {
                // Holding jump keeps the current vertical velocity, so the Jump coroutine controls
                // height on slopes.
                coreRb.velocity = new Vector2(moveSpeed, core.rb.velocity.y);
            }
        }
        else
        {
            coreRb.velocity = new Vector2(moveSpeed, core.rb.velocity.y);
        }

    }
    public IEnumerator Slide()
    {
        if (!core.Dying)
        {
            
            CanSlide = false;
            var main = SlideParticles.main;
            var main2 = SlideParticles2.main;

            if (RealitySwitcher.CurrentReality == Realities.Reality)
            {
                main.startColor = realityParticlesColor[0];
                main2.startColor = realityParticlesColor[1];
                AudioManager.current.PlaySFX("SlideNormal");
            }
            else
            {
                main.startColor = nonrealityParticlesColor[0];
                main2.startColor = nonrealityParticlesColor[1];
                AudioManager.current.PlaySFX("SlideHarmful1");
            }

            SlideParticles.Play();
            SlideParticles2.Play();

            // Example: core.speed 8 while running at 8 starts the slide at 8/2 + 8 = 12 and eases
            // to 8 * 3/4 = 6. Both values are negated when facing left.
            float SlidingSpeed = Math.Abs(moveSpeed) / 2 + core.speed;
            float EndSlidingSpeed = core.speed / 4 * 3;
            float bonusSpeed = 0;

            //slide effects
            core.ChangeState(states.Slide);

            if(!core.FacingRight)
            {
                SlidingSpeed = SlidingSpeed * -1;
                EndSlidingSpeed = EndSlidingSpeed * -1;
            }

            core.Sliding = true;
            // One step for each whole number below slideTime. Each step eases linearly from
            // SlidingSpeed to EndSlidingSpeed by i/slideTime.
            for (int i = 0; i < slideTime; i++)
            {
                float CurrentSpeed = Mathf.Lerp(SlidingSpeed, EndSlidingSpeed, i/slideTime) + Mathf.Sign(SlidingSpeed) * bonusSpeed*Time.deltaTime;

                if (!isOnSlope)
                {
                    coreRb.velocity = new Vector2(CurrentSpeed, coreRb.velocity.y);
                    // On flat ground bonusSpeed becomes 2 after the first step, adding 2 *
                    // deltaTime in the slide direction.
                    bonusSpeed = 2;
                }
                else
                {

                    // Tangent y below zero while facing right, or above zero while facing left,
                    // means the slide climbs the slope: speed is scaled by the squared tangent x,
                    // the vertical share is halved, and the bonus is dropped.
                    if ((slopeNormalPerp.y < 0 && core.FacingRight) || (slopeNormalPerp.y > 0 && !core.FacingRight))
                    {
                        coreRb.velocity = new Vector2(CurrentSpeed * slopeNormalPerp.x * slopeNormalPerp.x, CurrentSpeed * -slopeNormalPerp.y/2);
                        bonusSpeed = 0;

                    }
                    else
                    {
                        // Going down the slope with Fire held and speed under 12, i goes back to 0
                        // so the ease restarts from SlidingSpeed and the bonus grows by 0.02 per
                        // step; the slide goes on while both conditions hold.
                        if (CustomInputSystem.Inputs.Player.Fire.IsPressed() && Mathf.Abs(CurrentSpeed) < 12)
                        {
                            i = 0;
                            bonusSpeed += 0.02f;
                        }
                        else if (!CustomInputSystem.Inputs.Player.Fire.IsPressed())
                        {
                            bonusSpeed = 0;
                        }

                        coreRb.velocity = new Vector2(CurrentSpeed * slopeNormalPerp.x * slopeNormalPerp.x * 3 / 2, CurrentSpeed * -slopeNormalPerp.y * 5 / 2);
                    }
                }
                
                yield return new WaitForSeconds(0.01f * Time.deltaTime);
            }
            core.ChangeRotation(new Vector3(0, 0, 0));
            // CanSlide stays false for one second after the slide; Jump also turns it back on when
            // a jump ends.
            Invoke("CanSlideAgain", 1f);
            EndSlide();
        }
    }
    /// <summary>
    /// Clears the buffered slide and the Sliding flag, stops the stored slide coroutine if there is
    /// one, and stops both particle systems. Jump calls it to cancel a slide.
    /// </summary>
    public void EndSlide()
    {
        PreSlide = false;
        core.Sliding = false;
        if (slideRoutine != null)
        {
            StopCoroutine(slideRoutine);
        }

        SlideParticles.Stop();
        SlideParticles2.Stop();

    }
    public void CanSlideAgain()//slide cooldown
    {
        CanSlide = true;
    }
    IEnumerator Jump()
    {
        if(!core.Dying)
        {
            EndSlide();
            StopCoroutine(Fall(0));
            // After a WaitForFixedUpdate, Time.deltaTime reads the fixed step, so jumpTime
            // advances in physics seconds.
            float maxJumpTime = curves.jumpTime;
            currentlyJumping = true;
            AudioManager.current.PlaySFX("jump");

            for (float jumpTime = 0; jumpTime < maxJumpTime; jumpTime += Time.deltaTime)
            {
                // Before minJumpTime the jump always rises; after it, releasing jump ends the rise
                // early for a short hop.
                if (jumpTime < minJumpTime || CustomInputSystem.Inputs.Player.Jump.IsPressed())
                {
                    coreRb.velocity = new Vector2(coreRb.velocity.x, curves.jumpUpCurve.Evaluate(jumpTime / maxJumpTime) * jumpForce);
                }
                else
                {
                    break;
                }
                yield return new WaitForFixedUpdate();
            }
            CanSlideAgain();
            // Every jump ends in Fall, which keeps currentlyJumping true until the player lands.
            StartCoroutine(Fall(0));
        }
    }
    IEnumerator Fall(float start)
    {
        if(!core.Dying)
        {
            currentlyJumping = true;
            float maxFallTime = curves.fallTime;
            // start is the fraction of fallTime to skip, and every call here passes 0. For
            // fallTime seconds the downward speed follows fallCurve; the loop below then holds
            // fallCurve(1) as terminal speed until landing.
            for (float fallTime = start * maxFallTime; fallTime < maxFallTime; fallTime += Time.deltaTime)
            {
                if (isGrounded)
                {
                    break;
                }
                coreRb.velocity = new Vector2(coreRb.velocity.x, -curves.fallCurve.Evaluate(fallTime / maxFallTime) * fallGravityMultiplier);
                yield return new WaitForFixedUpdate();
            }
            while (!isGrounded)
            {
                coreRb.velocity = new Vector2(coreRb.velocity.x, -curves.fallCurve.Evaluate(1) * fallGravityMultiplier);
                yield return new WaitForFixedUpdate();
            }
            // Only landing clears currentlyJumping, which lets Update start a new jump.
            currentlyJumping = false;
        }
    }
    bool OnGroundSensor(Transform sensor)
    {
        RaycastHit2D hit;
        Vector3 position;

        position = sensor.position;
        // Only colliders on whatIsGround layers count; the debug ray is green on a hit and red on
        // a miss.
        hit = Physics2D.Raycast(position, Vector2.down, groundCheckDistance, whatIsGround);
        if (hit.collider != null)
        {
            Debug.DrawRay(position, Vector2.down * groundCheckDistance, Color.green);
            return true;
        }
        else
        {
            Debug.DrawRay(position, Vector2.down * groundCheckDistance, Color.red);
            return false;
        }
    }
    bool CloseToGroundSensor(Transform sensor)
    {
        RaycastHit2D hit;
        Vector3 position;


        position = sensor.position;
        hit = Physics2D.Raycast(position, Vector2.down, groundCheckDistance + groundBonusCheckDistance, whatIsGround);
        if (hit.collider != null)
        {
            Debug.DrawRay(position, Vector2.down * (groundCheckDistance + groundBonusCheckDistance), Color.blue);
            return true;
        }
        else
        {
            Debug.DrawRay(position, Vector2.down * (groundCheckDistance + groundBonusCheckDistance), Color.red);
            return false;
        }
    }

    bool RaycastFromAllSensors()
    {
        // Grounded if any sensor hits; an empty array reads as not grounded.
        foreach (var sensor in groundSensors)
        {
            if (OnGroundSensor(sensor))
                return true;
        }
        return false;
    }
    bool RaycastFromAllSensorsPreGround()
    {
        foreach (var sensor in groundSensors)
        {
            if (CloseToGroundSensor(sensor))
                return true;
        }
        return false;
    }
    private void IsOnSlope()
    {
        Vector2 checkPos = new Vector2(SlopeCheckPos.position.x, SlopeCheckPos.position.y);

        // The side rays follow the body's right axis and mark a slope when anything on the ground
        // layers is within slopeCheckDistance in front or behind.
        RaycastHit2D slopeHitFront = Physics2D.Raycast(checkPos, transform.right, slopeCheckDistance, whatIsGround);
        RaycastHit2D slopeHitBack = Physics2D.Raycast(checkPos, -transform.right, slopeCheckDistance, whatIsGround);

        if (slopeHitFront)
        {
            isOnSlope = true;
            slopeSideAngle = Vector2.Angle(slopeHitFront.normal, Vector2.up);
        }
        else if (slopeHitBack)
        {
            isOnSlope = true;
            slopeSideAngle = Vector2.Angle(slopeHitBack.normal, Vector2.up);
        }
        else
        {
            slopeSideAngle = 0.0f;
            isOnSlope = false;
        }

        RaycastHit2D slopeDown;

        slopeDown = Physics2D.Raycast(checkPos, Vector2.down, slopeCheckDistance, whatIsGround);
        if (slopeDown)
        {
            slopeNormalPerp = Vector2.Perpendicular(slopeDown.normal).normalized;
            slopeDownAngle = Vector2.Angle(slopeDown.normal, Vector2.up);
            // A change in ground angle since the last hit also counts as a slope. lastSlopeAngle
            // only updates on a hit, so it keeps the last ground's angle while airborne.
            if (slopeDownAngle != lastSlopeAngle)
            {
                isOnSlope = true;
            }
            lastSlopeAngle = slopeDownAngle;

            Debug.DrawRay(slopeDown.point, slopeNormalPerp, Color.blue);
            Debug.DrawRay(slopeDown.point, slopeDown.normal, Color.green);
        }
    }
}
