/*
 * Test harness that drives the game's own boot and frame loop. Boot points PlayerPrefs at a file
 * for this process, resets the static time, pause and input state, registers the scenes and starts
 * the engine; Run, RunUntil and Await then step frames. ToMenu and ToWorld chain a boot, a click
 * on PlayButton and waits on the scene name. Parallel tests are turned off because all of this
 * state is shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Core;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start's scenes frame by frame, without waiting in real time.
/// </summary>
public static class World
{
    /// <summary>
    /// The process id in the name keeps separate test processes off the same prefs file.
    /// </summary>
    public static readonly string PrefsFile = Path.Combine(AppContext.BaseDirectory, "playerprefs-" + Environment.ProcessId + ".json");

    public static string Scene => SceneManager.GetActiveScene().name;
    public static Inputs.PlayerActions Input => CustomInputSystem.Inputs.Player;
    public static PlayerControllerCore Player => PlayerControllerCore.current;
    public static PlayerSwitch Energy => Player.GetComponent<PlayerSwitch>();

    public static void Boot(bool keepSave = false)
    {
        // The path is set before the wipe, so DeleteAll and every later read act on PrefsFile.
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", PrefsFile);
        if (!keepSave)
        {
            PlayerPrefs.DeleteAll();
        }
        TimeManager.ResetTime(true);
        PauseMenuScript.cantPauseEnd = false;
        Gamepad.current = null;
        // When Inputs exists, the move value and the four button actions are cleared so no press
        // held by an earlier test carries over.
        if (CustomInputSystem.Inputs != null)
        {
            Input.Move.Set(Vector2.zero);
            foreach (InputAction a in new[] { Input.Jump, Input.Fire, Input.Switch, Input.Pause })
            {
                a.Release();
            }
        }
        Scenes.Register();
        Engine.Boot();
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    public static bool RunUntil(Func<bool> done, int most = 1500)
    {
        // done is checked before each frame, so no frame runs if it already holds. At most 'most'
        // frames run, and the final check is returned for the caller to assert.
        for (int i = 0; i < most && !done(); i++)
        {
            Engine.Frame();
        }
        return done();
    }

    /// <summary>
    /// Runs a frame every 10 ms of real time until done, for what waits on real time.
    /// </summary>
    public static bool Await(Func<bool> done)
    {
        // At most 300 rounds of 10 ms, about three seconds of sleeping, before the last check is
        // returned.
        for (int i = 0; i < 300 && !done(); i++)
        {
            Thread.Sleep(10);
            Engine.Frame();
        }
        return done();
    }

    public static void ToMenu()
    {
        Boot();
        Assert.True(RunUntil(() => Scene == "Menu"));
        Run(1);
    }

    public static void ToWorld(bool keepSave = false)
    {
        // keepSave boots without wiping prefs, so saved progress such as pickups already taken
        // shows in the new world.
        if (keepSave)
        {
            Boot(true);
            Assert.True(RunUntil(() => Scene == "Menu"));
        }
        else
        {
            ToMenu();
        }
        Click("PlayButton");
        Assert.True(RunUntil(() => Scene == "WorldLevel"));
        Run(2);
    }

    /// <summary>
    /// First throws if no active button has the name, which fails the test at the click.
    /// </summary>
    public static void Click(string name) => Object.FindObjectsOfType<Button>().First(b => b.name == name).onClick.Invoke();

    /// <summary>
    /// Passing true includes inactive objects, so hidden ones can be found and checked with
    /// activeSelf; the result is null when nothing matches.
    /// </summary>
    public static GameObject Find(string name) => Object.FindObjectsOfType<Transform>(true).FirstOrDefault(t => t.name == name)?.gameObject;

    public static T Find<T>() where T : Object => Object.FindObjectsOfType<T>().FirstOrDefault();

    public static void Press(InputAction action, int frames = 1)
    {
        // The release comes only after the frames run, so the game reads the action as held for
        // that many frames.
        action.Press();
        Run(frames);
        action.Release();
    }

    /// <summary>
    /// The move value stays until it is set again, so the player keeps walking over later frames.
    /// </summary>
    public static void Hold(float x, float y = 0) => Input.Move.Set(new Vector2(x, y));

    /// <summary>
    /// Puts the player at a place, as a fall or a walk there would.
    /// </summary>
    public static void Put(float x, float y)
    {
        Player.transform.position = new Vector3(x, y);
        // Zeroing the velocity keeps speed from before the move from carrying over.
        Player.rb.velocity = Vector2.zero;
    }

    public static string Output(Action act)
    {
        TextWriter old = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            act();
        }
        finally
        {
            // Console.Out is restored in finally, so a throwing act still puts it back.
            Console.SetOut(old);
        }
        return writer.ToString();
    }
}
