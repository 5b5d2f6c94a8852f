/*
 * Plays through WorldLevel frame by frame with the World harness and checks what the player meets
 * there: reality switches, orbs, platforms, enemies, spikes, vases, rooms, pause, music and the
 * crown ending. Each test starts from ToWorld, so it begins on a wiped save unless told to keep
 * it. Checks mostly read names, active flags and materials found by World.Find, and sounds are
 * checked through the "sound: name" lines captured with World.Output.
 */
using System.Linq;
using Cinemachine;
using Core;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// What the world holds: listeners, pickups, platforms, enemies, death, vases, rooms, pause, music
/// and the ending, through the scenes that the start builds.
/// </summary>
public class WorldTests
{
    /// <summary>
    /// Read fresh each time, because a death reload replaces the player object.
    /// </summary>
    float Y => World.Player.transform.position.y;

    [Fact]
    public void WorldReactsToTheReality()
    {
        World.ToWorld();
        SpriteRenderer backdrop = World.Find("Backdrop").GetComponent<SpriteRenderer>();
        EnemyScript enemy = World.Find<EnemyScript>();
        float Eq()
        {
            AudioManager.current.MixerGroup.audioMixer.GetFloat("EQ", out float eq);
            return eq;
        }
        // Pressing Switch enters the dream, and 30 frames run before the backdrop, props, audio EQ
        // and enemy are checked.
        World.Press(World.Input.Switch);
        World.Run(30);
        Assert.Equal("BackdropNight", backdrop.sprite.name);
        Assert.Equal("BackdropDream", backdrop.material.name);
        Assert.Equal(0.2f, backdrop.color.g);
        Assert.True(World.Find("DreamStars").activeSelf);
        Assert.False(World.Find("Flower1").activeSelf);
        Assert.True(World.Find("Thorn1").activeSelf);
        Assert.Equal(Color.white, World.Find("TestObject").GetComponent<SpriteRenderer>().color);
        // In the dream the mixer's EQ reads 300; back in reality it reads 22000.
        Assert.Equal(300, Eq());
        Assert.False(World.Find("Orb").activeSelf);
        Assert.True(enemy.CanMove);
        Assert.True(Effects.current.GetVolume("BloomDream").weight > 0);
        Assert.Contains(Object.FindObjectsOfType<FadeToColor>(), f => f.name == "Echo");
        GameObject statue = World.Find("Statue");
        Assert.Equal("StatueFriendly", statue.GetComponent<SpriteRenderer>().material.name);
        Assert.Equal("StatueVFX", statue.transform.GetChild(0).name);

        // SwitchReality flips back directly, without the input, and one frame is enough for each
        // checked object to update.
        RealitySwitcher.SwitchReality();
        World.Run(1);
        Assert.Equal("BackdropDay", backdrop.sprite.name);
        Assert.False(World.Find("DreamStars").activeSelf);
        Assert.True(World.Find("Flower1").activeSelf);
        Assert.False(World.Find("Thorn1").activeSelf);
        Assert.Equal(Color.red, World.Find("TestObject").GetComponent<SpriteRenderer>().color);
        Assert.Equal(22000, Eq());
        Assert.True(World.Find("Orb").activeSelf);
        Assert.False(enemy.CanMove);

        // An inactive keeper with AppearingObject and an inactive child is kept across a reload of
        // WorldLevel; two frames later its child must still be inactive.
        GameObject keeper = new GameObject("Keeper");
        keeper.AddComponent<AppearingObject>();
        GameObject kid = new GameObject("KeeperKid");
        kid.transform.SetParent(keeper.transform);
        kid.SetActive(false);
        Object.DontDestroyOnLoad(keeper);
        keeper.SetActive(false);
        UnityEngine.SceneManagement.SceneManager.LoadScene("WorldLevel");
        World.Run(2);
        Assert.False(kid.activeSelf);
    }

    [Fact]
    public void OrbsRefillInRealityAndTheHugeOrbStaysTaken()
    {
        World.ToWorld();
        // Starting from 4, touching the orb at x 5 in reality fills energy to 20 and hides the
        // orb.
        World.Energy.Energy = 4;
        string output = World.Output(() =>
        {
            World.Put(5, 0);
            World.Run(3);
        });
        Assert.Equal(20, World.Energy.Energy);
        Assert.Contains("sound: energyPickup", output);
        Assert.False(World.Find("Orb").activeSelf);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "SparkExplosion" && p.main.startColor.color.Equals(Color.cyan));

        // The player steps away and comes back in the dream, where the orb gives nothing, so
        // energy set to 10 does not rise.
        World.Put(-3, 0);
        World.Run(2);
        World.Press(World.Input.Switch);
        World.Energy.Energy = 10;
        World.Put(5, 0);
        World.Run(3);
        Assert.True(World.Energy.Energy <= 10);
        RealitySwitcher.SwitchReality();

        // Reaching x 52 starts the huge orb's animation and removes its trigger; the orb itself is
        // taken at x 55, which fills energy from 3 to 20.
        World.Put(52, 0);
        World.Run(3);
        Assert.True(World.Find("HugeOrb").GetComponent<Animator>().GetBool("Go"));
        Assert.Null(World.Find("HugeOrbTrigger"));
        World.Energy.Energy = 3;
        World.Put(55, 0);
        World.Run(3);
        Assert.Equal(20, World.Energy.Energy);
        Assert.Null(World.Find("HugeOrb"));
        // Taking it stores HugeOrb as 1, and a world loaded with the save kept starts without the
        // orb.
        Assert.Equal(1, SaveSystem.GetInt("HugeOrb"));
        World.ToWorld(true);
        Assert.Null(World.Find("HugeOrb"));
    }

    [Fact]
    public void PlatformsDropThroughAndBreakInTheDream()
    {
        World.ToWorld();
        PlayerMovement movement = World.Player.GetComponent<PlayerMovement>();
        Collider2D oneWay = World.Find("OneWayPlatform").GetComponent<Collider2D>();
        // Dropped above the one-way platform, the player lands and rests at y 1.9.
        World.Put(10.5f, 2.5f);
        World.Run(1);
        World.Run(40);
        Assert.Equal(1.9f, Y, 2);
        // Holding down for 25 frames turns the platform's collider off, so the player falls below
        // y 0.05; a jump turns it back on.
        World.Hold(0, -1);
        World.Run(25);
        Assert.False(oneWay.enabled);
        Assert.True(World.RunUntil(() => Y < 0.05f, 120));
        World.Hold(0);
        World.Press(World.Input.Jump);
        Assert.True(oneWay.enabled);

        // In reality the breakable platform allows the same drop-through without breaking.
        BreakablePlatformScript platform = World.Find<BreakablePlatformScript>();
        Collider2D col = platform.GetComponent<Collider2D>();
        World.Put(16.5f, 2.5f);
        World.Run(1);
        Assert.True(World.RunUntil(() => movement.isGrounded, 120));
        World.Hold(0, -1);
        World.Run(25);
        Assert.False(col.enabled);
        World.Hold(0);
        World.Press(World.Input.Jump);
        Assert.True(col.enabled);

        World.Run(60);
        // In the dream, standing on it sets broken and turns its collider off, and the player
        // falls through.
        World.Press(World.Input.Switch);
        World.Put(16.5f, 2.5f);
        Assert.True(World.RunUntil(() => platform.broken, 120));
        Assert.False(col.enabled);
        Assert.True(World.RunUntil(() => Y < 0.05f, 120));
        RealitySwitcher.SwitchReality();
        // Energy is set back to BaseEnergy before the next Switch press, and after that press the
        // platform must be whole again within 60 frames.
        World.Energy.Energy = World.Energy.BaseEnergy;
        World.Press(World.Input.Switch);
        Assert.True(World.RunUntil(() => !platform.broken, 60));
        Assert.True(col.enabled);
    }

    [Fact]
    public void EnemiesChaseStopAtEdgesStabAndDieToASlide()
    {
        World.ToWorld();
        EnemyScript enemy = World.Find<EnemyScript>();
        // In reality the enemy stays at x 40 with the player at 36.
        World.Put(36, 0);
        World.Run(10);
        Assert.Equal(40, enemy.transform.position.x, 2);
        // In the dream it moves toward the player, notices it and stabs it, and it can no longer
        // attack once the player is dying.
        World.Press(World.Input.Switch);
        World.Run(20);
        Assert.True(enemy.transform.position.x < 39.9f);
        Assert.True(enemy.Noticed);
        string output = World.Output(() => Assert.True(World.RunUntil(() => World.Player.Dying, 120)));
        Assert.Contains("sound: enemyStab", output);
        Assert.False(enemy.CanAttack);

        World.ToWorld();
        enemy = World.Find<EnemyScript>();
        // With the player at 49, the chasing enemy ends between x 45 and 46 and VoidCheck reads
        // false.
        World.Put(49, 0);
        World.Press(World.Input.Switch);
        World.Run(240);
        Assert.InRange(enemy.transform.position.x, 45, 46);
        Assert.False(enemy.VoidCheck);

        World.ToWorld();
        enemy = World.Find<EnemyScript>();
        World.Press(World.Input.Switch);
        // Holding right at x 38.2 and pressing Fire slides into the enemy, which dies, loses its
        // Weapon and is destroyed while the player lives.
        World.Put(38.2f, 0);
        World.Hold(1);
        World.Run(1);
        output = World.Output(() =>
        {
            World.Press(World.Input.Fire);
            Assert.True(World.RunUntil(() => enemy.Dying, 30));
            World.Run(1);
        });
        Assert.Contains("sound: enemykill", output);
        Assert.Null(World.Find("Weapon"));
        Assert.False(World.Player.Dying);
        // The == null check is Unity's test for a destroyed object.
        Assert.True(World.RunUntil(() => enemy == null, 90));
    }

    [Fact]
    public void SpikesKillAndTheWorldReloadsAtTheSavedPlace()
    {
        World.ToWorld();
        PlayerControllerCore dead = World.Player;
        World.Put(35, 0);
        World.Hold(1);
        // Walking right from x 35 enters room 1, which saves CameraPoint and PlayerPos; the saved
        // x is kept to check the respawn.
        Assert.True(World.RunUntil(() => SaveSystem.GetInt("CameraPoint") == 1, 60));
        World.Hold(0);
        float saved = SaveSystem.GetVector3("PlayerPos").x;
        World.Press(World.Input.Switch);
        string output = World.Output(() =>
        {
            World.Put(47, -1.5f);
            World.Run(30);
        });
        Assert.True(dead.Dying);
        // Death returns to reality, slows time, freezes the body, turns off its collider and
        // leaves no switch sound playing.
        Assert.Equal(Realities.Reality, RealitySwitcher.CurrentReality);
        Assert.Contains("sound: death", output);
        Assert.True(World.Find("OverlayAction").activeSelf);
        Assert.True(Time.timeScale < 1);
        Assert.Equal(states.Death, dead.currentAnimation);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, dead.rb.constraints);
        Assert.False(dead.col.enabled);
        Assert.DoesNotContain(AudioManager.current.GetComponentsInChildren<AudioSource>(), s => s.clip?.name == "switch" && s.isPlaying);
        Assert.NotNull(dead.GetComponentInChildren<ParticleSystem>());

        // Within 600 frames a new player replaces the dead one, standing at the saved x to one
        // place.
        Assert.True(World.RunUntil(() => World.Player != dead && World.Player != null, 600));
        World.Run(1);
        Assert.Equal(saved, World.Player.transform.position.x, 1);
        Assert.False(World.Find("OverlayAction").activeSelf);
    }

    [Fact]
    public void VasesGlowNearAndBreakWhenSlidInto()
    {
        World.ToWorld();
        SpriteRenderer vase = World.Find("Vase").GetComponent<SpriteRenderer>();
        // The vase's material goes from VaseFar to VaseNear as the player walks in from x 23.
        Assert.Equal("VaseFar", vase.material.name);
        World.Put(23, 0);
        World.Hold(1);
        World.Run(2);
        Assert.Equal("VaseNear", vase.material.name);
        string output = World.Output(() =>
        {
            // Fire while moving right slides into the vase; the break sound plays, its collider
            // turns off and the vase is destroyed.
            World.Press(World.Input.Fire);
            World.Run(20);
        });
        Assert.Contains("sound: breakVase", output);
        Assert.False(vase.GetComponent<Collider2D>().enabled);
        Assert.True(World.RunUntil(() => vase == null, 60));
    }

    [Fact]
    public void RoomsSaveAndMoveTheCamera()
    {
        World.ToWorld();
        Assert.Null(World.Find("Scene Camera"));
        // The camera collider's width follows a 16:9 view of height 24: 24 × 16 / 9 ≈ 42.667,
        // checked to three places.
        Assert.Equal(24f * 16 / 9, Camera.main.GetComponent<BoxCollider2D>().size.x, 3);
        Assert.Equal(10, Camera.main.transform.position.x, 1);
        World.Put(34, 0);
        World.Hold(1);
        // Entering room 1 plays the woosh sound and saves a position past x 35.
        string output = World.Output(() => World.RunUntil(() => SaveSystem.GetInt("CameraPoint") == 1, 120));
        Assert.Contains("sound: woosh", output);
        Assert.True(SaveSystem.GetVector3("PlayerPos").x > 35);
        World.Run(1);
        // A frame later the dolly's path position is 1 and the camera has moved from x 10 to 60.
        Assert.Equal(1, CameraPoints.current.vCam.GetCinemachineComponent<CinemachineTrackedDolly>().m_PathPosition);
        Assert.Equal(60, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void PauseStopsPlayShowsTheMenuAndResumes()
    {
        World.ToWorld();
        PauseMenuScript pause = World.Find<PauseMenuScript>();
        World.Press(World.Input.Pause);
        Assert.True(pause.Paused);
        // Pausing sets the speed multiplier to 0 at once; the menu, with Resume selected, shows
        // after frames run.
        Assert.Equal(0, TimeManager.GlobalSpeedMultiplier);
        World.Run(30);
        Assert.True(World.Find("Resume").activeSelf);
        Assert.Equal("Resume", EventSystem.current.currentSelectedGameObject.name);
        // Holding right while paused leaves the player at x 0.
        World.Hold(1);
        World.Run(10);
        Assert.Equal(0, World.Player.transform.position.x, 2);

        World.Click("TimeOff");
        Assert.False(World.Find("TimeWatch").activeSelf);
        World.Click("TimeOn");
        Assert.True(World.Find("TimeWatch").activeSelf);

        // Resume hides the menu buttons, unpauses and puts the multiplier back to 1.
        World.Click("Resume");
        World.Run(30);
        Assert.False(World.Find("Resume").activeSelf);
        Assert.False(World.Find("TimeOff").activeSelf);
        Assert.False(pause.Paused);
        Assert.Equal(1, TimeManager.GlobalSpeedMultiplier);

        World.Press(World.Input.Pause);
        World.Run(30);
        // The Menu button unpauses at once, and the Menu scene then loads.
        World.Click("Menu");
        Assert.False(pause.Paused);
        Assert.True(World.RunUntil(() => World.Scene == "Menu", 60));
    }

    [Fact]
    public void TrackSwitchCrossfadesAndUnknownNamesFadeToSilence()
    {
        World.ToWorld();
        CrossfadeAudioManager music = World.Find<CrossfadeAudioManager>();
        // At x 21 the action track fades in on one source while mystery fades out on the other; 90
        // frames later both volumes are mid-fade.
        World.Put(21, 0);
        World.Run(3);
        Assert.Equal("action", music.currentTrack.title);
        Assert.Equal("action", music.FadeInSource.clip.name);
        Assert.Equal("mystery", music.FadeOutSource.clip.name);
        World.Run(90);
        Assert.InRange(music.FadeInSource.volume, 0.2f, 0.8f);
        Assert.InRange(music.FadeOutSource.volume, 0.2f, 0.8f);

        // An unknown title gives the Null track with no clip on the fade-in source, so the old
        // track fades to silence.
        AudioUtility.PlayTrack("nothing");
        Assert.Null(music.FadeInSource.clip);
        Assert.Equal("action", music.FadeOutSource.clip.name);
        Assert.Equal("Null", music.currentTrack.title);
        World.Run(200);
        Assert.Equal(0, music.FadeOutSource.volume, 2);

        Track credits = AudioManager.current.tracks.GetTrack("credits");
        // With the credits fade times cut to 0.5, the crossfade is finished within 60 frames.
        credits.fadeInTime = credits.fadeOutTime = 0.5f;
        AudioUtility.PlayTrack("credits");
        World.Run(60);
        Assert.Equal(1, music.FadeInSource.volume, 2);
        Assert.Equal(0, music.FadeOutSource.volume, 2);
    }

    [Fact]
    public void CrownPlaysTheEndingAndWipesTheSave()
    {
        World.ToWorld();
        CinemachineVirtualCamera cam = GameObject.FindGameObjectWithTag("VCam").GetComponent<CinemachineVirtualCamera>();
        Animator crown = World.Find("Crown").GetComponent<Animator>();
        float size = Camera.main.orthographicSize;
        // Reaching x 70.3 plays credits, starts the crown's animation with x scale -1, and hides
        // the player's sprite and light.
        World.Put(70.3f, 0);
        World.Run(3);
        Assert.Equal("credits", World.Find<CrossfadeAudioManager>().currentTrack.title);
        Assert.True(crown.GetBool("Go"));
        Assert.Equal(-1, crown.transform.localScale.x);
        Assert.False(World.Player.spriteRenderer.enabled);
        Assert.False(World.Player.light.activeSelf);
        // The camera lens zooms in within 200 frames, the end text appears by frame 380, and then
        // the Menu scene loads.
        World.Run(200);
        Assert.True(cam.m_Lens.OrthographicSize < size);
        Assert.False(World.Find("EndText").activeSelf);
        World.Run(180);
        Assert.True(World.Find("EndText").activeSelf);
        Assert.True(World.RunUntil(() => World.Scene == "Menu", 35 * 60));
        // After the ending CameraPoint reads 0, and the main camera is back at its starting size.
        Assert.Equal(0, SaveSystem.GetInt("CameraPoint"));
        World.Run(1);
        Assert.Equal(size, Camera.main.orthographicSize);
    }
}
