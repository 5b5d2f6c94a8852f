/*
 * Checks how the world scene loads from saved values and how the player runs, jumps, slides,
 * switches reality and is disabled. Tests enter through World.ToWorld, steer with World.Hold on
 * the horizontal axis and World.Press or the Press and Release methods of World.Input actions, and
 * then read position, animation state and PlayerMovement fields. The helper properties at the top
 * are evaluated on every access, so they always reflect the current World.Player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using UnityEngine;
using Xunit;

/// <summary>
/// The world's load and the player's moves, through the scenes that the start builds.
/// </summary>
public class PlayerTests
{
    PlayerMovement Movement => World.Player.GetComponent<PlayerMovement>();
    float X => World.Player.transform.position.x;
    float Y => World.Player.transform.position.y;

    /// <summary>
    /// A landing needs ground contact and the end of the jump state together.
    /// </summary>
    bool Landed() => Movement.isGrounded && !Movement.currentlyJumping;

    [Fact]
    public void WorldLoadsInRealityAtTheSavedRoom()
    {
        World.ToWorld();
        Assert.Equal(Realities.Reality, RealitySwitcher.CurrentReality);
        // The camera path has two points, named 1 and 2, and its second waypoint sits at x 60.
        Assert.Equal(new[] { "1", "2" }, CameraPoints.current.pointsForCamera.Select(p => p.name));
        Assert.Equal(60, CameraPoints.current.cameraPath.m_Waypoints[1].position.x);
        Assert.Equal("mystery", World.Find<CrossfadeAudioManager>().currentTrack.title);

        // Saving room 1 and a position of x 50, then reloading with ToWorld(true), must place the
        // player at 50, set the dolly to path position 1 and switch the music from mystery to
        // main.
        SaveSystem.SetInt("CameraPoint", 1);
        SaveSystem.SetVector3("PlayerPos", new Vector3(50, 0));
        World.ToWorld(true);
        Assert.Equal(50, X, 1);
        Assert.Equal(1, CameraPoints.current.vCam.GetCinemachineComponent<Cinemachine.CinemachineTrackedDolly>().m_PathPosition);
        Assert.Equal("main", World.Find<CrossfadeAudioManager>().currentTrack.title);
    }

    [Fact]
    public void RunAcceleratesFacesAndDecelerates()
    {
        World.ToWorld();
        // Holding right, the speed after 3 steps must lie strictly between 0 and full, which shows
        // acceleration. After 30 steps the player is at full speed in the Run animation with scale
        // x 1.
        World.Hold(1);
        World.Run(3);
        Assert.InRange(Movement.moveSpeed, 0.01f, World.Player.speed - 0.01f);
        World.Run(27);
        Assert.Equal(states.Run, World.Player.currentAnimation);
        Assert.Equal(World.Player.speed, Movement.moveSpeed);
        Assert.True(X > 1);
        Assert.Equal(1, World.Player.transform.localScale.x);

        // Releasing decays the speed the same way, reaching 0 and Idle within 23 steps. Holding
        // left for 5 steps flips scale x to -1.
        World.Hold(0);
        World.Run(3);
        Assert.InRange(Movement.moveSpeed, 0.01f, World.Player.speed - 0.01f);
        World.Run(20);
        Assert.Equal(0, Movement.moveSpeed);
        Assert.Equal(states.Idle, World.Player.currentAnimation);

        World.Hold(-1);
        World.Run(5);
        Assert.False(World.Player.FacingRight);
        Assert.Equal(-1, World.Player.transform.localScale.x);
    }

    [Fact]
    public void JumpRisesHigherWhileHeldAndLandsAndBuffers()
    {
        World.ToWorld();
        // Peak presses jump, releases it after held steps, tracks the highest y over 90 steps and
        // then waits for a landing. A 1-step tap must clear 0.3, and a 40-step hold must rise at
        // least 0.3 higher.
        float Peak(int held)
        {
            float top = 0;
            World.Input.Jump.Press();
            for (int i = 0; i < 90; i++)
            {
                if (i == held)
                {
                    World.Input.Jump.Release();
                }
                World.Run(1);
                top = Math.Max(top, Y);
            }
            Assert.True(World.RunUntil(Landed, 120));
            return top;
        }
        float tap = 0;
        string output = World.Output(() => tap = Peak(1));
        float held = Peak(40);
        Assert.Contains("sound: jump", output);
        Assert.True(tap > 0.3f);
        Assert.True(held > tap + 0.3f);
        Assert.Equal(0, Y, 2);
        Assert.Equal(states.Idle, World.Player.currentAnimation);

        // Dropped from y 3, jump is pressed while the player is still falling above 0.5. A jump
        // must follow within 10 steps of landing, so the early press is buffered.
        World.Put(0, 3);
        Assert.True(World.RunUntil(() => Y < 0.5f, 120));
        World.Press(World.Input.Jump);
        Assert.True(World.RunUntil(() => Y < 0.05f, 60));
        World.Run(10);
        Assert.True(Y > 0.3f);

        Assert.True(World.RunUntil(Landed, 120));
        // After a slide and a jump, holding fire must start a slide within 60 steps. Releasing
        // fire must not end that slide within 5 steps.
        World.Press(World.Input.Fire, 2);
        World.Press(World.Input.Jump);
        World.Input.Fire.Press();
        Assert.True(World.RunUntil(() => World.Player.Sliding, 60));
        World.Input.Fire.Release();
        World.Run(5);
        Assert.True(World.Player.Sliding);
    }

    [Fact]
    public void SlideUsesRealityColoursSoundAndCooldownAndSlopesTilt()
    {
        World.ToWorld();
        // One step of right input sets the facing before the slide.
        World.Hold(1);
        World.Run(1);
        World.Hold(0);
        float start = X;
        // In Reality the slide plays SlideNormal and colours its particles with
        // realityParticlesColor[0]. It goes from Slide to SlideIdle within 20 steps and covers
        // more than 2 units. CanSlide then stays false for a cooldown shorter than 70 steps.
        string output = World.Output(() => World.Press(World.Input.Fire, 2));
        Assert.Contains("sound: SlideNormal", output);
        Assert.True(World.Player.Sliding);
        Assert.Equal(states.Slide, World.Player.currentAnimation);
        Assert.True(Movement.SlideParticles.isPlaying);
        Assert.Equal(Movement.realityParticlesColor[0], Movement.SlideParticles.main.startColor.color);
        World.Run(20);
        Assert.Equal(states.SlideIdle, World.Player.currentAnimation);
        Assert.True(World.RunUntil(() => !World.Player.Sliding, 60));
        float flat = X - start;
        Assert.True(flat > 2);
        Assert.False(Movement.CanSlide);
        Assert.False(Movement.SlideParticles.isPlaying);
        Assert.True(World.RunUntil(() => Movement.CanSlide, 70));

        // In Unreality the slide plays SlideHarmful1 and uses the second particle system, coloured
        // with nonrealityParticlesColor[1].
        World.Press(World.Input.Switch);
        output = World.Output(() => World.Press(World.Input.Fire, 2));
        Assert.Contains("sound: SlideHarmful1", output);
        Assert.Equal(Movement.nonrealityParticlesColor[1], Movement.SlideParticles2.main.startColor.color);
        Assert.True(World.RunUntil(() => !World.Player.Sliding, 60));

        // At (-8, 3) the player settles and holds still on the slope. Walking left must tilt
        // playerAnimTransform while the player stays grounded above y 1.
        World.Put(-8, 3);
        World.Run(60);
        start = X;
        World.Run(60);
        Assert.Equal(start, X, 3);
        World.Hold(-1);
        Assert.True(World.RunUntil(() => Math.Abs(World.Player.playerAnimTransform.rotation.z) > 0.05f, 120));
        Assert.True(Movement.isGrounded && Y > 1);

        // A held slide from (-12, 4) down the slope must travel more than 2 units further than the
        // flat slide measured above.
        World.Put(-12, 4);
        World.Hold(1);
        World.Run(30);
        World.Hold(0);
        start = X;
        World.Input.Fire.Press();
        Assert.True(World.RunUntil(() => World.Player.Sliding, 10));
        Assert.True(World.RunUntil(() => !World.Player.Sliding, 300));
        World.Input.Fire.Release();
        Assert.True(X - start > flat + 2);
    }

    [Fact]
    public void SwitchEntersTheDreamDrainsReturnsAndRecovers()
    {
        World.ToWorld();
        // The player object is turned off and on before switching, so the switch must still work
        // after that cycle.
        World.Player.gameObject.SetActive(false);
        World.Player.gameObject.SetActive(true);
        List<bool> heard = new List<bool>();
        // heard records each SwitchEvent argument: true on entering Unreality and false on
        // returning.
        BoolEvent listener = heard.Add;
        RealitySwitcher.SwitchEvent += listener;
        string output = World.Output(() => World.Press(World.Input.Switch));
        Assert.Equal(Realities.Unreality, RealitySwitcher.CurrentReality);
        Assert.Equal(new[] { true }, heard);
        Assert.Contains("sound: switch", output);
        Assert.True(World.Find("DreamOverlay").activeSelf);
        World.Run(60);
        // After 60 steps in the dream, DreamFXOn must be past half weight and the energy must lie
        // between 17 and 18.
        Assert.True(Effects.current.GetVolume("DreamFXOn").weight > 0.5f);
        Assert.InRange(World.Energy.Energy, 17, 18);

        // Left in the dream, the switcher must return to Reality by itself within 700 steps,
        // playing switchmid and hiding DreamOverlay.
        output = World.Output(() => World.RunUntil(() => RealitySwitcher.CurrentReality == Realities.Reality, 700));
        RealitySwitcher.SwitchEvent -= listener;
        Assert.Equal(new[] { true, false }, heard);
        Assert.Contains("sound: switchmid", output);
        Assert.False(World.Find("DreamOverlay").activeSelf);

        // Right after the return, a switch is refused with a Low energy log. Once energy refills
        // to BaseEnergy within 400 steps, switching works again.
        output = World.Output(() => World.Press(World.Input.Switch));
        Assert.Equal(Realities.Reality, RealitySwitcher.CurrentReality);
        Assert.Contains("Low energy", output);
        Assert.True(World.RunUntil(() => World.Energy.Energy == World.Energy.BaseEnergy, 400));
        World.Press(World.Input.Switch);
        Assert.Equal(Realities.Unreality, RealitySwitcher.CurrentReality);
    }

    [Fact]
    public void DisableControllerStopsThePlayer()
    {
        World.ToWorld();
        // The velocity is set first to show that DisableController zeroes the x velocity, not just
        // the input. Held input afterwards must leave the player at x 0.
        World.Player.rb.velocity = new Vector2(3, 0);
        World.Player.DisableController();
        Assert.False(Movement.enabled || World.Energy.enabled || World.Player.enabled);
        Assert.False(World.Player.pauseScript.enabled || World.Player.deathScript.enabled);
        Assert.Equal(0, World.Player.rb.velocity.x);
        World.Hold(1);
        World.Run(20);
        Assert.Equal(0, X, 2);
    }
}
