/*
 * One-shot ending sequence. On first contact it plays the crown and player animations, hides the
 * real player, switches to the credits track, and schedules a camera zoom, the text and a return
 * to the menu. The zoom runs in FixedUpdate once StartZooming resets time. EndGame wipes the save
 * before loading the menu.
 */
using UnityEngine;
using Cinemachine;

public class CrownEventScript : MonoBehaviour
{
    public Animator animCrown;
    public Animator PlayerWithTable;
    public GameObject Text;
    public bool done;
    public AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public GameObject Player;
    public float camerazoomspeed;
    public bool zooming;
    float time;
    public float maxTime;
    float startCamSize;
    public float endCamSize;
    public CinemachineVirtualCamera cam;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        cam = GameObject.FindGameObjectWithTag("VCam").GetComponent<CinemachineVirtualCamera>();
        startCamSize = cam.m_Lens.OrthographicSize;
        // Starting past maxTime keeps FixedUpdate idle until StartZooming sets time to 0.
        time = maxTime+1;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!done)
        {
            // If the player stands to the right, both animators are mirrored by negating their x
            // scale; y and z are reset to 1.
            if(Player.transform.position.x > transform.position.x)
            {
                animCrown.transform.localScale = new Vector3(animCrown.transform.localScale.x * -1, 1, 1);
                PlayerWithTable.transform.localScale = new Vector3(PlayerWithTable.transform.localScale.x * -1, 1, 1);
            }
            PauseMenuScript.cantPauseEnd = false;
            done = true;
            PlayerWithTable.SetTrigger("DoAnim");
            animCrown.SetTrigger("Go");
            PlayerControllerCore player = Player.GetComponent<PlayerControllerCore>();
            player.spriteRenderer.enabled = false;
            player.light.SetActive(false);
            // Invoke uses scaled time: the zoom starts at 3 s, the text appears at 6 s and the
            // game ends at 35 s.
            Invoke("StartZooming", 3f);
            Invoke("ShowText", 6f);
            Invoke("EndGame", 35);
            AudioManager.current.ChangeTrack("credits");
        }

    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step. With maxTime 4, two seconds in
    /// gives 0.5, which the default ease curve maps halfway between the two sizes.
    /// </summary>
    void FixedUpdate()
    {
        
        if (time <= maxTime) 
        {
            time += Time.deltaTime;
            float normalizedTime = time / maxTime;
            cam.m_Lens.OrthographicSize = Mathf.Lerp(startCamSize, endCamSize, curve.Evaluate(normalizedTime));
        }
    }

    public void StartZooming()
    {
        time = 0;
    }

    /// <summary>
    /// The camera size is set back to 12 and all saved data is deleted before the menu loads.
    /// </summary>
    void EndGame()
    {
        cam.m_Lens.OrthographicSize = 12;
        SaveSystem.DeleteAll();
        GameManager.GoToScene("Menu", true);

    }

    public void ShowText()
    {
        Text.SetActive(true);
        zooming = false;
    }
}
