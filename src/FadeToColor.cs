/*
 * Lerps a SpriteRenderer and/or UI Image from one color to another over time. When finished it
 * restarts, or switches its object off if InActiveAfterFinish is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeToColor : MarkedUpMonoBehaviour
{
    public Color from;
    public Color to;

    public float time;

    public AnimationCurve curve;
    float currentProgress;
    public bool InActiveAfterFinish;

    [MarkupAttributes.ToggleGroup("SR")]
    public bool hasSR;
    public SpriteRenderer sr;
    [MarkupAttributes.EndGroup]
    [MarkupAttributes.ToggleGroup("Image")]
    public bool hasImage;
    public Image image;

    void Update()
    {
        if (currentProgress <= time) 
        {
            currentProgress+=Time.deltaTime;
            // On the last frame this can go slightly above 1; Color.Lerp clamps t, so the color
            // stops at to.
            float normalizedProgress = currentProgress / time;
            Color color = Color.Lerp(from, to, normalizedProgress);
            if (hasSR)
            {
                sr.color = color;
            }
            if (hasImage)
            {
                image.color = color;

            }
           
        }
        else
        {
            if (InActiveAfterFinish)
            {
                gameObject.SetActive(false);
            }

            // Resetting the progress means re-enabling the object replays the fade from the start
            // color.
            currentProgress = 0;
        }
    }
}
