/*
 * Applies a reality look or a dream look to this object whenever the reality switch fires. Each
 * toggle group (color, sprite, GameObject activity, material) works on its own and picks its dream
 * or reality value. A scene start applies the reality values, and the event subscription lasts
 * only from OnEnable to OnDisable.
 */
using MarkupAttributes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeOnRealitySwitch : MarkedUpMonoBehaviour
{
    [SerializeField]
    SpriteRenderer sr;

    [ToggleGroup("Color", true)]
    public bool changeColor;
    [HorizontalGroup("./Values", 100f)]
    public Color realityColor;
    public Color dreamColor;

    [EndGroup]
    [ToggleGroup("ChangeSprite", true)]
    public bool changeSprite;
    [HorizontalGroup("./Values", 100f)]
    public Sprite realitySprite;
    public Sprite dreamSprite;

    [EndGroup]
    [ToggleGroup("Activity", true)]
    public bool changeActivity;
    public bool activeInReality;
    /// <summary>
    /// With the default values, the objects are shown only in the dream.
    /// </summary>
    public bool activeInDream = true;

    public GameObject[] objects;

    [EndGroup]
    [ToggleGroup("ChangeMaterial", true)]
    public bool changeMaterial;
    public Material realityMat;
    public Material dreamMat;

    protected override void OnEnable()
    {
        base.OnEnable();
        RealitySwitcher.SwitchEvent += SwitchEvent;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        RealitySwitcher.SwitchEvent -= SwitchEvent;
    }
    private void Awake()
    {
        FindSpriteRenderer();
    }
    protected override void OnSceneStart(Scene scene, LoadSceneMode mode)
    {
        SwitchEvent(false);
    }
    /// <summary>
    /// The lookup runs again on every switch, so a SpriteRenderer added after Awake is still found.
    /// If this GameObject has none, sr stays null.
    /// </summary>
    void FindSpriteRenderer()
    {
        if (sr == null)
        {
            if (GetComponent<SpriteRenderer>() != null)
            {
                sr = GetComponent<SpriteRenderer>();
            }
        }
    }
    void SwitchEvent(bool dream)
    {
        FindSpriteRenderer();

        if (changeColor)
        {
            if (dream)
            {
                sr.color = dreamColor;
            }
            else
            {
                sr.color = realityColor;
            }
        }
        if (changeSprite)
        {
            if (dream)
            {
                sr.sprite = dreamSprite;
            }
            else
            {
                sr.sprite = realitySprite;
            }
        }
        // Every object in objects gets the same flag, so showing some objects while hiding others
        // needs separate components.
        if (changeActivity)
        {
            if (dream)
            {
                foreach (GameObject g in objects)
                {
                    g.SetActive(activeInDream);
                }
            }
            else
            {
                foreach (GameObject g in objects)
                {
                    g.SetActive(activeInReality);
                }
            }
        }
        if (changeMaterial)
        {
            if (dream)
            {
                sr.material = dreamMat;
            }
            else
            {
                sr.material = realityMat;
            }
        }
    }

    /// <summary>
    /// Repeats the lookup in the editor so the field shows the renderer before play.
    /// </summary>
    private void OnValidate()
    {
        if (sr == null)
        {
            if (GetComponent<SpriteRenderer>() != null)
            {
                sr = GetComponent<SpriteRenderer>();
            }
        }
    }
}
