/*
 * Exercises decorations, sound, screen effects, debug text, saving and scene queries inside the
 * world scene that World.ToWorld loads. Every test here starts with World.ToWorld, advances time
 * with World.Run or World.Await, and captures log text with World.Output so that sound and save
 * messages can be checked as plain strings. The assertions pin exact names and numbers that the
 * scene content must supply, such as a cloud drift of 0.5 over 60 steps or four IChangeable
 * objects.
 */
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// Decorations and the public calls the game rests on, inside the running world.
/// </summary>
public class CallsTests
{
    [Fact]
    public void DecorationsMoveFadeEchoAndComeAndGoWithScenes()
    {
        World.ToWorld();
        Transform cloud = World.Find("Cloud").transform;
        Transform rock = World.Find("FloatingRock").transform;
        SpriteRenderer glow = World.Find("Glow").GetComponent<SpriteRenderer>();
        float cloudX = cloud.position.x;
        float rockY = rock.position.y;
        World.Run(60);
        // The cloud must drift by 0.5 in x over the 60 steps, to one decimal place. The rock only
        // has to rise by more than 0.1, and the glow's red channel only has to drop below 1.
        Assert.Equal(cloudX + 0.5f, cloud.position.x, 1);
        Assert.True(rock.position.y > rockY + 0.1f);
        Assert.True(glow.color.r < 1);
        // Hills sit at half the camera's x, a parallax factor of 0.5, checked to two decimals.
        Assert.Equal(Camera.main.transform.position.x * 0.5f, World.Find("Hills").transform.position.x, 2);
        // EditorGizmos must not exist while the game runs.
        Assert.Null(World.Find("EditorGizmos"));

        EchoScript echo = World.Player.GetComponent<EchoScript>();
        // Enabling the echo must produce at least one FadeToColor named Echo within 30 steps.
        // After Disable, every one already made must be gone within 60 steps.
        echo.Enable();
        World.Run(30);
        Assert.Contains(Object.FindObjectsOfType<FadeToColor>(), f => f.name == "Echo");
        echo.Disable();
        World.Run(60);
        Assert.DoesNotContain(Object.FindObjectsOfType<FadeToColor>(), f => f.name == "Echo");

        // Keeper persists with includeChildren set to false, so its child Kid is expected to
        // vanish on the load. Kept uses the default setting and must carry KeptKid across.
        GameObject keeper = new GameObject("Keeper");
        keeper.AddComponent<DontDestroyOnLoad>().includeChildren = false;
        new GameObject("Kid").transform.SetParent(keeper.transform);
        GameObject kept = new GameObject("Kept");
        kept.AddComponent<DontDestroyOnLoad>();
        new GameObject("KeptKid").transform.SetParent(kept.transform);
        // The load runs inside World.Output so that its Scene Started log can be matched.
        string output = World.Output(() =>
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("WorldLevel");
            World.Run(2);
        });
        Assert.Contains("Scene Started", output);
        Assert.NotNull(World.Find("Keeper"));
        Assert.Null(World.Find("Kid"));
        Assert.NotNull(World.Find("KeptKid"));
    }

    [Fact]
    public void SoundEffectsPlayOnTheirOwnSourcesAndGo()
    {
        World.ToWorld();
        AudioManager audio = AudioManager.current;
        // Sources on the AudioManager object are counted, because each PlaySFX call is expected to
        // add one AudioSource there, routed to SFXMixerGroup.
        int before = audio.gameObject.GetComponents<AudioSource>().Length;
        string output = World.Output(() => audio.PlaySFX("jump"));
        Assert.Contains("sound: jump", output);
        AudioSource jump = audio.gameObject.GetComponents<AudioSource>().Last();
        Assert.Equal(before + 1, audio.gameObject.GetComponents<AudioSource>().Length);
        Assert.Same(audio.SFXMixerGroup, jump.outputAudioMixerGroup);
        // An unknown name adds no source, so the count stays at before + 1.
        audio.PlaySFX("nothing");
        Assert.Equal(before + 1, audio.gameObject.GetComponents<AudioSource>().Length);

        // Given a transform, the clip plays on an AudioSource placed on that object instead of the
        // manager.
        AudioUtility.PlaySFX("death", World.Player.transform);
        Assert.Equal("death", World.Player.GetComponent<AudioSource>().clip.name);
        // The array overload is expected to play one of the names. Matching "sound: breakVase"
        // covers both, since it is also a prefix of breakVase2.
        output = World.Output(() => AudioUtility.PlaySFX(new[] { "breakVase", "breakVase2" }));
        Assert.Contains("sound: breakVase", output);
        // An empty list counts as all existing. The pair with the unknown name nothing must be
        // rejected.
        Assert.True(audio.CheckIfExists(new string[0]));
        Assert.False(audio.CheckIfExists(new[] { "woosh", "nothing" }));

        // StopSFX stops the source at once, but the component is removed only after a step. jump
        // == null relies on Unity's equality for destroyed objects.
        audio.StopSFX("jump");
        Assert.False(jump.isPlaying);
        World.Run(1);
        Assert.True(jump == null);
        audio.StopSFX("jump");
        // The player's death source must also disappear on its own; World.Await reports whether
        // the condition came true.
        Assert.True(World.Await(() => World.Player.GetComponent<AudioSource>() == null));
    }

    [Fact]
    public void EffectsShakeSlowExplodeOverlayAndFlash()
    {
        World.ToWorld();
        Effects fx = Effects.current;
        World.Run(1);
        // ScreenShake(0.05f, 2, 1) must put the noise amplitude between 1 and 2 straight away and
        // later bring it back to 0. SlowMotion(0.05f, 0.5f) sets timeScale to 0.5 and must later
        // restore it to 1.
        fx.ScreenShake(0.05f, 2, 1);
        Assert.InRange(fx.perlin.m_AmplitudeGain, 1, 2);
        Assert.True(World.Await(() => fx.perlin.m_AmplitudeGain == 0));
        fx.SlowMotion(0.05f, 0.5f);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(World.Await(() => Time.timeScale == 1));

        fx.DoExplosion("WhiteExplosion", new Vector3(3, 2), Color.red);
        // The newest ParticleSystem is taken to be the explosion. It must keep the prefab name,
        // the red start colour and x of 3. The argument-less call spawns at the player's x, and
        // the first explosion must be destroyed after 70 steps.
        ParticleSystem boom = Object.FindObjectsOfType<ParticleSystem>().Last();
        Assert.Equal("WhiteExplosion", boom.name);
        Assert.Equal(Color.red, boom.main.startColor.color);
        Assert.Equal(3, boom.transform.position.x);
        fx.DoExplosion();
        Assert.Equal(World.Player.transform.position.x, Object.FindObjectsOfType<ParticleSystem>().Last().transform.position.x);
        World.Run(70);
        Assert.True(boom == null);

        // EnableOverlay returns the activated object, or null for a name with no overlay.
        Assert.True(fx.EnableOverlay("OverlayAction").activeSelf);
        fx.DisableOverlay("OverlayAction");
        Assert.False(World.Find("OverlayAction").activeSelf);
        Assert.Null(fx.EnableOverlay("nothing"));

        // A Bloom flash must be near full, 0.9 to 1, after 30 steps and back to 0 after 70 in all.
        // NullVolumes zeroes the weight even in the middle of a flash.
        fx.FlashVolume("Bloom", 1);
        World.Run(30);
        Assert.InRange(fx.GetVolume("Bloom").weight, 0.9f, 1);
        World.Run(40);
        Assert.Equal(0, fx.GetVolume("Bloom").weight, 3);
        fx.FlashVolume("Bloom", 1);
        World.Run(30);
        fx.NullVolumes();
        Assert.Equal(0, fx.GetVolume("Bloom").weight);
    }

    [Fact]
    public void DebugTextLogsAndSceneQueries()
    {
        World.ToWorld();
        // The options array styles the text. Without options the alignment defaults to Center. The
        // 0.05 lifetime gets the first text destroyed, while kept, printed with no time given, is
        // still alive afterwards.
        TMP_Text text = DebugUtility.PrintOnScreen("hi", 0.05f, new[]
        {
            DebugUtility.SetFontSize(9), DebugUtility.SetFontColor(Color.red), DebugUtility.SetAlignment(TextAlignmentOptions.Left)
        });
        Assert.Equal("hi", text.text);
        Assert.Equal(9, text.fontSize);
        Assert.Equal(Color.red, text.color);
        Assert.Equal(TextAlignmentOptions.Left, text.alignment);
        Assert.Equal(HideFlags.HideInHierarchy, text.gameObject.hideFlags);
        Assert.Equal("DebugObj", text.tag);
        TMP_Text kept = DebugUtility.PrintOnScreen("kept");
        Assert.Equal(TextAlignmentOptions.Center, kept.alignment);
        Assert.True(World.Await(() => text == null));
        Assert.True(kept != null);

        Assert.Contains("<color=red>x</color>", World.Output(() => DebugUtility.LogColorful("x", "red")));
        // Saves write a log line only while ShouldLogEverySave is set. The flag is static, so it
        // is cleared straight away and later saves in the run stay silent.
        Assert.DoesNotContain("Saved", World.Output(() => SaveSystem.SetInt("k", 1)));
        SaveSystem.ShouldLogEverySave = true;
        string output = World.Output(() => SaveSystem.SetInt("k", 2));
        SaveSystem.ShouldLogEverySave = false;
        Assert.Contains("Saved <color=#ffffff>k</color> with the value of <color=#82e2ff>2</color>", output);

        GameObject temporary = new GameObject("Temporary");
        // DestroyAfterTime(0.1f) must still leave the object after 5 steps and have removed it
        // after 10.
        temporary.DestroyAfterTime(0.1f);
        World.Run(5);
        Assert.True(temporary != null);
        World.Run(5);
        Assert.True(temporary == null);

        // Backdrop is in the main camera's view and Crown is outside it.
        Assert.True(World.Find("Backdrop").GetComponent<SpriteRenderer>().IsVisibleFrom(Camera.main));
        Assert.False(World.Find("Crown").GetComponent<SpriteRenderer>().IsVisibleFrom(Camera.main));
        Assert.Equal(4, Utils.FindInterfacesOfType<IChangeable>().Count());
        Assert.Equal("Enemy", Utils.FindObjectWithInterface<IEnemy>(false).name);
        Assert.Equal(new[] { "Enemy" }, Utils.FindObjectsWithInterface<IEnemy>().Select(g => g.name));
        // The ?. operator yields null both when nothing is found and when the found object has no
        // parent.
        Assert.Null(Utils.FindObjectWithInterface<IPartOfPlayer>(false)?.transform.parent);
    }
}
