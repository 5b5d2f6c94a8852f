/*
 * Effects hub reached through the static current instance. It shakes the Cinemachine camera
 * through its Perlin noise component, forwards slow motion to TimeManager, spawns named and tinted
 * explosions, toggles named overlays and fades post-processing volumes. Each fade is a
 * FadingVolume entry that Update advances every frame until the entry removes itself. On scene
 * start the component re-runs Awake and OnValidate, hides every overlay and zeroes every volume.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Cinemachine;
using Core;
using UnityEngine;
using UnityEngine.Rendering;
using NaughtyAttributes;
using System;

[System.Serializable]
public class PostProcessingVolume
{
    public string name;
    public Volume volume;
    /// <summary>
    /// The default curve runs from 0 to 0, so a flash with it leaves the volume at weight 0 until
    /// the curve is edited to rise.
    /// </summary>
    public AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 0);
}
[System.Serializable]
public class ExplosionType
{
    public string name;
    public GameObject explosion;
    public void InstantiateExplosion(Vector3 position, Color col)
    {
        var obj = UnityEngine.Object.Instantiate(explosion, position, Quaternion.identity);

        if (obj.GetComponent<ParticleSystem>() != null)
        {
            // MainModule is a struct whose setters write to the particle system, so setting
            // startColor on this copy tints the spawned explosion.
            ParticleSystem.MainModule main = obj.GetComponent<ParticleSystem>().main;
            main.startColor = col;
        }

    }
}
public class Effects : BetterMonoBehaviour
{
    public static Effects current;

    public float defaultTimeStep = 0.02f;

    GameObject player;
    public List<GameObject> overlays;

    #region Screen
    [Foldout("CameraShake")]
    public float IdleAmplitude;
    [Foldout("CameraShake")]
    public float IdleFrequency;
    [Foldout("CameraShake")]
    public float DefaultShakeTime = 2;
    [Foldout("CameraShake")]
    public float DefaultShakeAmplitude = 0.5f;
    [Foldout("CameraShake")]
    public float DefaultShakeFrequency = 10f;
    [Foldout("CameraShake")]
    public CinemachineVirtualCamera vCam;
    [Foldout("CameraShake")]
    public CinemachineBasicMultiChannelPerlin perlin;

    /// <summary>
    /// After each shake the camera is put back at this position, which Awake sets to (0, 0, -10).
    /// </summary>
    private Vector3 _initialPosition;
    private Quaternion _initialRotation;

    #region SlowMotion
    [Foldout("SlowMotion")]
    [Range(0f, 1f)]
    public float _defaultSlowMotionFactor = 0.1f;
    [Foldout("SlowMotion")]
    public float _defaultSlowMotionTime = 0.05f;
    #endregion
    #endregion

    public ExplosionType[] explosions;

    #region Volume
    Coroutine Shake;
    Coroutine SlowMo;
    float timeInVolumeEdit;

    public PostProcessingVolume[] PostProcessingVolumes;
    private List<FadingVolume> currentFadingVolumes;

    Camera cam;
    /// <summary>
    /// Weight follows curve(time / maxTime); with maxTime 0.5, a quarter second in gives
    /// curve(0.5). The first Update past maxTime writes curve(1) and removes the entry from the
    /// owner's list.
    /// </summary>
    private class FadingVolume
    {
        public float maxTime;
        float time;
        public PostProcessingVolume main;
        public FadingVolume(PostProcessingVolume vol, float t)
        {
            maxTime = t;
            time = 0;
            main = vol;
        }
        public void Update(Effects fx)
        {
            if (time <= maxTime)
            {
                time += Time.deltaTime;
                float normalTime = time / maxTime;
                main.volume.weight = main.curve.Evaluate(normalTime);
            }
            else
            {
                Debug.Log("Removed " + main.name);
                main.volume.weight = main.curve.Evaluate(1);
                fx.currentFadingVolumes.Remove(this);
            }
        }
    }
    #endregion

    protected virtual void Awake()
    {

        // The player is optional; without one, the button explosion spawns at the origin.
        if (GameObject.FindWithTag("Player") != null)
        {
            player = GameObject.FindWithTag("Player");
        }

        // This replaces any inspector value with the component taken from vCam, so vCam must be
        // assigned.
        perlin = vCam.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();

        _initialPosition = new Vector3(0, 0, -10f);
        cam = Camera.main;

        // The list survives the repeated Awake calls from OnSceneStart, so running fades are kept
        // there; NullVolumes clears them instead.
        if (currentFadingVolumes == null)
        {
            currentFadingVolumes = new List<FadingVolume>();
        }
    }
    protected virtual void Start()
    {
        cam = Camera.main;
    }

    private void Update()
    {
        if (currentFadingVolumes != null)
        {
            // The index loop lets entries remove themselves during the loop without an exception.
            // The entry that slides into the freed slot waits until the next frame.
            for (int i = 0; i < currentFadingVolumes.Count; i++)
            {
                if (currentFadingVolumes[i] != null)
                {
                    currentFadingVolumes[i].Update(this);
                }
            }
        }
    }

    public GameObject EnableOverlay(string name)
    {
        foreach (GameObject g in overlays)
        {
            if (g.name == name)
            {
                g.SetActive(true);
                return g;
            }
        }
        return null;
    }
    public void DisableOverlay(string name)
    {
        foreach (GameObject g in overlays)
        {
            if (g.name == name)
            {
                g.SetActive(false);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The first enabled instance stays current, and later instances do not replace it.
        if (current == null)
        {
            current = this;
        }
    }
    protected override void OnSceneStart(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        base.OnSceneStart(scene, mode);
        Awake();
        // OnValidate sets each volume to its curve end value, but NullVolumes then sets every
        // weight to 0.
        OnValidate();
        foreach (GameObject g in overlays)
        {
            g.SetActive(false);
        }
        NullVolumes();
    }

    [Button]
    public void TestScreenShake()
    {
        ScreenShake(DefaultShakeTime, DefaultShakeAmplitude, DefaultShakeFrequency);
    }
    /// <summary>
    /// Runs time * 100 steps, lowering both gains by an equal share and awaiting Task.Delay(1) at
    /// each step, so the real duration depends on timer resolution rather than on time. For time
    /// 0.155 the loop runs 16 steps of scale / 15.5 each, taking amplitude just below 0 before the
    /// final reset. Overlapping calls subtract from the same gains.
    /// </summary>
    public async void ScreenShake(float time = 0.1f, float scale = 3f, float frequency = 0.3f)
    {
        perlin.m_AmplitudeGain = scale;
        perlin.m_FrequencyGain = frequency;

        for (int i = 0; i < time * 100; i++)
        {
            perlin.m_AmplitudeGain -= scale / (time * 100);
            perlin.m_FrequencyGain -= frequency / (time * 100);
            await Task.Delay(1);
        }
        vCam.enabled = false;
        vCam.transform.SetPositionAndRotation(_initialPosition, Quaternion.identity);
        vCam.enabled = true;
        perlin.m_AmplitudeGain = 0;
    }

    #region SlowMotion
    [Button]
    public void SlowMotion()
    {
        SlowMotion(_defaultSlowMotionTime, _defaultSlowMotionFactor);
    }
    public void SlowMotion(float duration, float scale)
    {
        TimeManager.SlowMotion(duration, scale);
    }
    #endregion

    public void DoExplosion(string name, Vector3 position)
    {
        // Every entry with the given name spawns, so duplicate names give several explosions, and
        // an unknown name spawns nothing.
        foreach (ExplosionType e in explosions)
        {
            if (e.name == name)
            {
                e.InstantiateExplosion(position, Color.white);
            }
        }
    }
    public void DoExplosion(string name, Vector3 position, Color col)
    {
        foreach (ExplosionType e in explosions)
        {
            if (e.name == name)
            {
                e.InstantiateExplosion(position, col);
            }
        }
    }
    [Button]
    public void DoExplosion()
    {
        foreach (ExplosionType e in explosions)
        {
            if (e.name == "WhiteExplosion" && player != null)
            {
                e.InstantiateExplosion(player.transform.position, Color.white);
            }
            else if (e.name == "WhiteExplosion")
            {
                e.InstantiateExplosion(new Vector3(), Color.white);
            }
        }
    }
    #region PostEffects
    /// <summary>
    /// Unknown names do nothing. Flashing the same volume again adds a second entry, and both
    /// entries write its weight each frame until they end.
    /// </summary>
    public void FlashVolume(string name, float time)
    {
        if (GetVolume(name) != null)
        {
            timeInVolumeEdit = 0;
            currentFadingVolumes.Add(new FadingVolume(GetPostProcessingVolume(name), time));
        }
    }

    public void NullVolumes()
    {
        foreach (FadingVolume f in currentFadingVolumes)
        {
            f.main.volume.weight = 0;
        }
        currentFadingVolumes.Clear();

        foreach (PostProcessingVolume p in PostProcessingVolumes)
        {
            p.volume.weight = 0;
        }
    }
    public PostProcessingVolume GetPostProcessingVolume(string name)
    {
        foreach (PostProcessingVolume p in PostProcessingVolumes)
        {
            if (p.name == name)
            {
                return p;
            }
        }
        return null;
    }
    public Volume GetVolume(string name)
    {
        foreach (PostProcessingVolume p in PostProcessingVolumes)
        {
            if (p.name == name)
            {
                return p.volume;
            }
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Parks each volume at its curve's end value, which is 0 for the default curve.
    /// </summary>
    private void OnValidate()
    {
        foreach (PostProcessingVolume p in PostProcessingVolumes)
        {
            p.volume.weight = p.curve.Evaluate(1);
        }
    }
}
