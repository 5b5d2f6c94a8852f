/*
 * Covers the boot sequence into the menu, then the menu's buttons, mute controls and gamepad
 * focus. Tests enter through World.Boot or World.ToMenu, act by clicking named objects with
 * World.Click, and check scene names, mixer levels, sprites and the selected UI object. Log text
 * captured by World.Output shows which sounds played.
 */
using Core;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Boot and menus, through the scenes that the start builds.
/// </summary>
public class MenuTests
{
    [Fact]
    public void BootSetsUpTheManagersAndPlaysTheLogo()
    {
        // Boot must sit in Init before any step, reach Logo after one step, and then arrive at
        // Menu by itself. The logo sound is read from the captured log.
        string output = World.Output(() =>
        {
            World.Boot();
            Assert.Equal("Init", World.Scene);
            World.Run(1);
            Assert.Equal("Logo", World.Scene);
            Assert.True(World.RunUntil(() => World.Scene == "Menu"));
        });
        Assert.Contains("sound: lorravosfx", output);
        // Once boot finishes, all of the manager singletons, the event system and the main camera
        // must exist.
        Assert.True(GameManager.current != null && GameManager.current.TransitionManager != null);
        Assert.True(AudioManager.current != null && Effects.current != null && CustomInputSystem.current != null);
        Assert.True(FocusManager.current != null && EventSystem.current != null && Camera.main != null);
        Assert.True(World.Find<RealitySwitcher>() != null && CameraPoints.current != null);
    }

    [Fact]
    public void MenuPlaysMysteryAndPlayGoesToTheWorldThroughTheTransition()
    {
        World.ToMenu();
        Assert.Equal("mystery", World.Find<CrossfadeAudioManager>().currentTrack.title);
        // Play does not change scene at once. After 30 steps the scene is still Menu, the
        // transition animator's TriggerTransition flag is set, and WorldLevel must follow within
        // 60 more steps.
        World.Click("PlayButton");
        World.Run(30);
        Assert.Equal("Menu", World.Scene);
        Assert.True(GameManager.current.TransitionManager.GetComponent<Animator>().GetBool("TriggerTransition"));
        Assert.True(World.RunUntil(() => World.Scene == "WorldLevel", 60));
        Assert.Equal(Realities.Reality, RealitySwitcher.CurrentReality);
    }

    [Fact]
    public void MuteSwapsTheIconAndRestoresTheLevels()
    {
        World.ToMenu();
        Image icon = World.Find("MuteManager").GetComponent<Image>();
        AudioMixer mixer = AudioManager.current.MixerGroup.audioMixer;
        // Level reads an exposed mixer parameter: -80 is the muted level and 0 is full.
        float Level(string name)
        {
            mixer.GetFloat(name, out float value);
            return value;
        }
        // Mute toggles: the first click drops music and effects to -80 and shows SoundOff, and the
        // second click restores 0 and SoundOn. MuteOn and MuteOff set the state directly.
        World.Click("Mute");
        Assert.Equal("SoundOff", icon.sprite.name);
        Assert.Equal(-80, Level("MusicVolume"));
        Assert.Equal(-80, Level("EffectsVolume"));
        World.Click("Mute");
        Assert.Equal("SoundOn", icon.sprite.name);
        Assert.Equal(0, Level("MusicVolume"));

        World.Click("MuteOn");
        Assert.Equal(-80, Level("MusicVolume"));
        World.Click("MuteOff");
        Assert.Equal(0, Level("MusicVolume"));
        World.Click("MuteOn");
        // MuteAudio takes its flag as a string. After MuteOn, calling it with "true" must leave
        // effects at 0.
        World.Find<UsefulMethodsForUnityEvents>().MuteAudio("true");
        Assert.Equal(0, Level("EffectsVolume"));
    }

    [Fact]
    public void MenuButtonsPlayShakeLoadResetAndExit()
    {
        World.ToMenu();
        // Besides starting the game, Play must play woosh and set the screen shake going.
        string output = World.Output(() => World.Click("PlayButton"));
        Assert.Contains("sound: woosh", output);
        Assert.True(Effects.current.perlin.m_AmplitudeGain > 0);

        SaveSystem.SetInt("CameraPoint", 1);
        World.Click("ResetData");
        Assert.Equal(0, SaveSystem.GetInt("CameraPoint"));

        // Exit must raise Application.quitting, and a value saved before it must survive
        // PlayerPrefs.Reload, so the saved data is read back from storage.
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        SaveSystem.SetInt("kept", 5);
        World.Click("Exit");
        Application.quitting -= onQuit;
        Assert.True(quit);
        PlayerPrefs.Reload();
        Assert.Equal(5, SaveSystem.GetInt("kept"));

        World.ToMenu();
        World.Click("Intro");
        Assert.True(World.RunUntil(() => World.Scene == "Logo", 60));
    }

    [Fact]
    public void GamepadFocusesPlayOrResumeAndTheSignFollowsIt()
    {
        World.ToMenu();
        SpriteRenderer sign = World.Find("TutorialSign").GetComponent<SpriteRenderer>();
        // Connecting a gamepad must select PlayButton and switch the sign to the controller
        // sprite. Removing it clears the selection and shows the keyboard keys.
        Gamepad.current = new Gamepad();
        World.Run(1);
        Assert.Equal("PlayButton", EventSystem.current.currentSelectedGameObject.name);
        Assert.Equal("ControllerButtons", sign.sprite.name);
        Gamepad.current = null;
        World.Run(1);
        Assert.Null(EventSystem.current.currentSelectedGameObject);
        Assert.Equal("KeyboardKeys", sign.sprite.name);

        Gamepad.current = new Gamepad();
        World.Run(1);
        // With the selection cleared, a trip through Intro back to Menu must select PlayButton
        // again once the menu is up.
        EventSystem.current.SetSelectedGameObject(null);
        World.Click("Intro");
        Assert.True(World.RunUntil(() => World.Scene == "Menu" && EventSystem.current.currentSelectedGameObject != null));
        Assert.Equal("PlayButton", EventSystem.current.currentSelectedGameObject.name);

        World.ToWorld();
        // Pausing in the world selects Resume. A gamepad connecting with nothing selected must
        // also pick Resume, not a menu button.
        World.Press(World.Input.Pause);
        World.Run(30);
        Assert.Equal("Resume", EventSystem.current.currentSelectedGameObject.name);
        EventSystem.current.SetSelectedGameObject(null);
        Gamepad.current = new Gamepad();
        World.Run(1);
        Assert.Equal("Resume", EventSystem.current.currentSelectedGameObject.name);
    }
}
