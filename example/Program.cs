using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: plays the engine's part. It loads scene 0, runs frames at 60 per second and turns
/// the commands typed on standard input into input, one a line.
/// </summary>
public static class Program
{
    static int framesLeft;
    static InputAction held;

    public static void Main()
    {
        Scenes.Register();
        bool quit = false;
        Application.quitting += () => quit = true;
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Engine.Boot();
        Stopwatch clock = Stopwatch.StartNew();
        long frame = 0;
        while (!quit)
        {
            while (framesLeft == 0 && !quit && lines.TryTake(out string line))
            {
                Run(line.Trim());
            }
            if (framesLeft == 0 && lines.IsCompleted && !quit)
            {
                Application.Quit();
            }
            if (quit)
            {
                break;
            }
            Engine.Frame();
            if (framesLeft > 0 && --framesLeft == 0 && held != null)
            {
                held.Release();
                held = null;
            }
            frame++;
            int ahead = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
            if (ahead > 0)
            {
                Thread.Sleep(ahead);
            }
        }
    }

    static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string arg = words.Length > 1 ? words[1] : "";
        string name = string.Join(" ", words.Skip(1));
        Inputs.PlayerActions player = CustomInputSystem.Inputs?.Player;
        switch (words[0])
        {
            case "hold":
                Vector2 direction = arg switch
                {
                    "left" => new Vector2(-1, 0),
                    "right" => new Vector2(1, 0),
                    "up" => new Vector2(0, 1),
                    "down" => new Vector2(0, -1),
                    _ => Vector2.zero
                };
                player?.Move.Set(direction);
                break;
            case "press":
                held = arg switch
                {
                    "jump" => player?.Jump,
                    "slide" => player?.Fire,
                    "switch" => player?.Switch,
                    "pause" => player?.Pause,
                    _ => null
                };
                if (held == null)
                {
                    Console.WriteLine("press what? jump, slide, switch or pause");
                    return;
                }
                held.Press();
                framesLeft = words.Length > 2 && int.TryParse(words[2], out int frames) && frames > 0 ? frames : 1;
                break;
            case "wait":
                framesLeft = int.TryParse(arg, out int n) && n > 0 ? n : 1;
                break;
            case "click":
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
                if (button == null)
                {
                    Console.WriteLine("no button " + name);
                }
                else
                {
                    button.onClick.Invoke();
                }
                break;
            case "gamepad":
                Gamepad.current = arg == "on" ? new Gamepad() : null;
                break;
            case "status":
                Console.WriteLine(Status());
                break;
            case "inspect":
                Console.WriteLine(Inspect(name));
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: hold, press, wait, click, gamepad, status, inspect, quit");
                break;
        }
    }

    static string Status()
    {
        PlayerControllerCore player = PlayerControllerCore.current;
        PlayerSwitch energy = player != null ? player.GetComponent<PlayerSwitch>() : null;
        PauseMenuScript pause = GameObject.FindGameObjectWithTag("PauseScript")?.GetComponent<PauseMenuScript>();
        CrossfadeAudioManager music = Object.FindObjectsOfType<CrossfadeAudioManager>().FirstOrDefault();
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        float volume = 0;
        AudioManager.current?.MixerGroup.audioMixer.GetFloat("MusicVolume", out volume);
        return string.Join(" ",
            "scene=" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name,
            "pos=" + (player != null ? ((Vector2)player.transform.position).ToString() : "-"),
            "state=" + (player != null ? player.currentAnimation.ToString() : "-"),
            "reality=" + RealitySwitcher.CurrentReality,
            "energy=" + (energy != null ? energy.Energy + "/" + energy.BaseEnergy : "-"),
            "paused=" + (pause != null && pause.Paused),
            "track=" + (music?.currentTrack?.title ?? "none"),
            "room=" + SaveSystem.GetInt("CameraPoint"),
            "selected=" + (selected != null ? selected.name : "none"),
            "music=" + volume.ToString(CultureInfo.InvariantCulture));
    }

    static string Inspect(string name)
    {
        Transform found = Object.FindObjectsOfType<Transform>(true).FirstOrDefault(t => t.name == name);
        if (found == null)
        {
            return name + " gone";
        }
        GameObject g = found.gameObject;
        SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
        Collider2D col = g.GetComponent<Collider2D>();
        return string.Join(" ",
            name,
            "active=" + g.activeInHierarchy,
            "pos=" + found.position,
            "scale=" + found.localScale,
            "color=" + (sr != null ? sr.color.ToString() : "-"),
            "sprite=" + (sr?.sprite ?? g.GetComponent<Image>()?.sprite)?.name,
            "material=" + (sr?.material != null ? sr.material.name : "-"),
            "collider=" + (col != null ? col.enabled.ToString() : "-"));
    }
}
