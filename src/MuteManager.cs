/*
 * Each Change call flips muted, shows sprites[1] while muted and sprites[0] otherwise, and passes
 * the new state to AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteManager : MonoBehaviour
{
    public bool muted;
    public Sprite[] sprites;
    public Image i;

    public void Change()
    {
        if (muted)
        {
            muted = false;
            i.sprite = sprites[0];
        }
        else
        {
            i.sprite = sprites[1];
            muted = true;
        }
        AudioManager.current.Mute(muted);
    }
}
