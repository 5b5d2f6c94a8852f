/*
 * Checks the parts of the game that run without a scene: typed saving through SaveSystem over
 * PlayerPrefs, sound and track lookups, AudioSource helpers, time-scale control, and small array,
 * texture and input helpers. Each test calls World.Boot first, which wipes the prefs and resets
 * time and input, so no test sees values another left behind.
 */
using System.Collections.Generic;
using Core;
using UnityEngine;
using UnityEngine.InputSystem;
using Utility;
using Xunit;

/// <summary>
/// The rules that need no scene.
/// </summary>
public class RulesTests
{
    [Fact]
    public void SaveSystemKeepsTypedValuesAcrossSaveAndLoad()
    {
        World.Boot();
        SaveSystem.SetInt("i", 3);
        SaveSystem.SetFloat("f", 1.5f);
        SaveSystem.SetString("s", "text");
        SaveSystem.SetBool("b", true);
        SaveSystem.SetVector3("v", new Vector3(1, 2, 3));
        SaveSystem.SetArray("ints", new[] { 4, 5 });
        SaveSystem.SetArray("vectors", new[] { new Vector3(1, 0, 0), new Vector3(0, 2, 0) });
        // Save runs before PlayerPrefs.Reload, so the reads below check values after a save and
        // reload, not only what the setters just stored.
        SaveSystem.Save();
        PlayerPrefs.Reload();

        Assert.Equal(3, SaveSystem.GetAny<int>("i"));
        Assert.Equal(1.5f, SaveSystem.GetAny<float>("f"));
        Assert.Equal("text", SaveSystem.GetAny<string>("s"));
        Assert.True(SaveSystem.GetAny<bool>("b"));
        Assert.Equal(2, SaveSystem.GetAny<Vector3>("v").y);
        Assert.Equal(new[] { 4, 5 }, SaveSystem.GetArray<int>("ints"));
        Assert.Equal(2, SaveSystem.GetArray<Vector3>("vectors")[1].y);
        // A Vector3 is stored as one float key per axis, named key@axis, so the y of "v" reads
        // straight from PlayerPrefs as 2.
        Assert.Equal(2f, PlayerPrefs.GetFloat("v@y"));
    }

    [Fact]
    public void SaveSystemMissingAndDeletedKeysReadAsDefaults()
    {
        World.Boot();
        // Keys that were never set read as zero, an empty string, false and an empty array instead
        // of throwing.
        Assert.Equal(0, SaveSystem.GetInt("missing"));
        Assert.Equal("", SaveSystem.GetString("missing"));
        Assert.False(SaveSystem.GetBool("missing"));
        Assert.Empty(SaveSystem.GetArray<string>("missing"));
        // A stored false reads the same as a missing bool.
        SaveSystem.SetBool("flag", false);
        Assert.False(SaveSystem.GetBool("flag"));

        SaveSystem.SetInt("a", 1);
        SaveSystem.SetInt("b", 2);
        SaveSystem.DeleteKey("a");
        Assert.Equal(0, SaveSystem.GetInt("a"));
        Assert.Equal(2, SaveSystem.GetInt("b"));
        SaveSystem.DeleteAll();
        Assert.Equal(0, SaveSystem.GetInt("b"));
    }

    [Fact]
    public void SaveSystemUnsupportedArraysWarnAndGiveDefaults()
    {
        World.Boot();
        // Output captures the console text, where the warning about an element type SetArray has
        // no case for is printed.
        string output = World.Output(() => SaveSystem.SetArray("colors", new[] { Color.red }));
        Assert.Contains("no such array type", output);
        // Reading the key back still gives an array with a first element, and that element is
        // default(Color).
        Assert.Equal(default(Color), SaveSystem.GetArray<Color>("colors")[0]);
    }

    [Fact]
    public void DatabasesFindByTitleAndDropClipless()
    {
        World.Boot();
        AudioClip a = AudioClip.Create("a", 44100, 1, 44100, false);
        AudioClip b = AudioClip.Create("b", 44100, 1, 44100, false);
        SoundsDatabase sounds = ScriptableObject.CreateInstance<SoundsDatabase>();
        sounds.sounds = new List<Sound> { new Sound(a), new Sound(b), new Sound(b), new Sound(a) };
        // With clips a, b, b, a and the two middle clips cleared, UpdateSounds drops the clipless
        // entries and keeps the two for a. The count is then 2, and lookups by title and by clip
        // both return the first entry.
        sounds.sounds[1].clip = null;
        sounds.sounds[2].clip = null;
        sounds.UpdateSounds();
        Assert.Equal(2, sounds.sounds.Count);
        Assert.Same(sounds.sounds[0], sounds.GetSound("a"));
        Assert.Same(sounds.sounds[0], sounds.GetSound(a));
        // No entry with clip b is left, so the title lookup gives null.
        Assert.Null(sounds.GetSound("b"));
        Assert.False(sounds.DoIContainASound(b));

        TracksDatabase tracks = ScriptableObject.CreateInstance<TracksDatabase>();
        tracks.tracks = new List<Track> { new Track(a), new Track(b) };
        Assert.Same(tracks.tracks[1], tracks.GetTrack("b"));
        Assert.Null(tracks.GetTrack("c"));
    }

    [Fact]
    public void SoundValuesAndVariance()
    {
        World.Boot();
        Sound sound = new Sound(AudioClip.Create("s", 100, 1, 100, false), 0.5f, 2, true);
        // GetValues turns the constructor's volume 0.5, pitch 2 and loop true into named floats,
        // with the bool stored as 1.
        Dictionary<string, float> values = sound.GetValues();
        Assert.Equal(2, values["PitchMax"]);
        Assert.Equal(0.5f, values["VolumeMin"]);
        Assert.Equal(1, values["Loop"]);

        AudioSource source = new GameObject("speaker").AddComponent<AudioSource>();
        // The first range puts volume somewhere between 0.2 and 0.4, and a range of 1 to 1 pins
        // pitch at exactly 1.
        source.ChangeVariance(new Vector2(0.2f, 0.4f), new Vector2(1, 1), new Vector2(0, 0));
        Assert.InRange(source.volume, 0.2f, 0.4f);
        Assert.Equal(1, source.pitch);
        source.time = 7;
        source.loop = true;
        AudioSource copy = new GameObject("copy").AddComponent<AudioSource>();
        copy.CopyOtherSource(source);
        Assert.Equal(7, copy.time);
        Assert.True(copy.loop);
    }

    [Fact]
    public void TimeManagerMultiplierStopResetAndSlowMotion()
    {
        World.Boot();
        List<float> changes = new List<float>();
        FloatEvent listener = changes.Add;
        TimeManager.ONTimeScaleChanged += listener;
        // Setting the multiplier to 1 and then calling StopTime each raise ONTimeScaleChanged,
        // which records 1 and then 0.
        TimeManager.GlobalSpeedMultiplier = 1;
        TimeManager.StopTime();
        Assert.True(TimeManager.stopTime);
        Assert.Equal(new[] { 1f, 0f }, changes);
        // ResetTime with no argument leaves the stopped multiplier at 0; passing true brings it
        // back to 1.
        TimeManager.ResetTime();
        Assert.Equal(0, TimeManager.GlobalSpeedMultiplier);
        TimeManager.ResetTime(true);
        Assert.Equal(1, TimeManager.GlobalSpeedMultiplier);
        TimeManager.ONTimeScaleChanged -= listener;

        // SlowMotion(0.5) halves the time scale and brings fixedDeltaTime to 0.01, checked to four
        // places.
        TimeManager.SlowMotion(0.5f);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(0.01f, Time.fixedDeltaTime, 4);
        World.Run(1);
        // A second call aimed at 0.2 and SlowDown aimed at 0.3 put the time scale and the
        // multiplier at those values at once.
        TimeManager.SlowMotion(0.05f, 0.2f);
        TimeManager.SlowDown(0.05f, 0.3f);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Equal(0.3f, TimeManager.GlobalSpeedMultiplier);
        // The return to 1 runs on real time, so Await sleeps between frames until both values are
        // back.
        Assert.True(World.Await(() => Time.timeScale == 1 && TimeManager.GlobalSpeedMultiplier == 1));
        Assert.Equal(1, TimeManager.GlobalSpeedMultiplier);
    }

    [Fact]
    public void ArraysTexturesAndInputReads()
    {
        World.Boot();
        int[] start = { 1, 2 };
        // AddElementToArray returns a new three-element array and leaves the source at length 2.
        Assert.Equal(new[] { 1, 2, 3 }, start.AddElementToArray(3));
        Assert.Equal(2, start.Length);

        Assert.Equal(Color.red, Utils.ColorToTexture2D(Color.red).GetPixel(0, 0));
        // A hex string is parsed into the single pixel's color; text that does not parse gives a
        // clear pixel of all zeros.
        Assert.Equal(new Color(0, 1, 0), Utils.ColorToTexture2D("#00ff00").GetPixel(0, 0));
        Assert.Equal(new Color(0, 0, 0, 0), Utils.ColorToTexture2D("green?").GetPixel(0, 0));

        InputAction jump = new InputAction("Jump", InputActionType.Button);
        jump.Enable();
        Assert.False(jump.IsPressed());
        jump.Press();
        World.Run(1);
        Assert.True(jump.IsPressed());
        Assert.True(jump.WasPressedThisFrame());
        jump.Release();
        // Release sets WasReleasedThisFrame at once, and the next frame clears it.
        Assert.True(jump.WasReleasedThisFrame());
        World.Run(1);
        Assert.False(jump.WasReleasedThisFrame());
    }
}
