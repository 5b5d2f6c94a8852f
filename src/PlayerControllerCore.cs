/*
 * Central player component, exposed through the static current. It caches sibling components,
 * restores the saved position and wires the Fire, Switch and Pause input actions. ChangeState
 * drives the Animator by turning every Bool parameter off, then turning on the one named after the
 * new state. The x scale mirrors the player each frame from FacingRight. DisableController turns
 * off the player's scripts and stops its motion.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Core;
using Cinemachine;
using MarkupAttributes;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerControllerCore : MarkedUpMonoBehaviour,IPartOfPlayer
{
    [HideInInspector] public Rigidbody2D rb;
    public Collider2D col;
    public bool FacingRight;
    public float speed = 5;
    public bool Sliding;
    public bool Jumping;
    public bool Dying;
    public Material[] mats;
    public ParticleSystem switchParticles;
    public static PlayerControllerCore current;
    PlayerSwitch playerSwitch;
    PlayerMovement playerMovement;
    public GameObject light;
    public PauseMenuScript pauseScript;
    public DeathScript deathScript;
    public Animator playerAnim;
    public Transform playerAnimTransform;
    public SpriteRenderer spriteRenderer;
    public states currentAnimation;


    AnimationCurve Speedup = AnimationCurve.Linear(0,0,1,1);
    AnimationCurve Slowdown = AnimationCurve.Linear(0,0,1,1);
    
    private void Awake()
    {
        
        rb = GetComponent<Rigidbody2D>();
        playerSwitch = GetComponent<PlayerSwitch>();
        playerMovement = GetComponent<PlayerMovement>();
        // mats needs at least one entry; mats[0] is the starting material.
        spriteRenderer.material = mats[0];
        // pauseScript must be found here, because OnEnable, which runs after Awake, subscribes its
        // Pause method.
        pauseScript = GameObject.FindGameObjectWithTag("PauseScript").GetComponent<PauseMenuScript>();
        currentAnimation=states.Idle;
        // The saved position is applied in Awake and again in Start.
        LoadPos();
    }
    private void Start() {
        LoadPos();
    }
    public void ChangeState(states newState)
    {   
        // While Dying, state changes are ignored, so the death animation cannot be replaced.
        if(!Dying){
        currentAnimation = newState;
        var count = playerAnim.parameterCount;
            for (int i = 0; i < count; i++)
            {
            var condition = playerAnim.GetParameter(i);
            // Each Bool is cleared before the name check, so exactly one Bool ends true:
            // states.Idle sets "Idle"; if no parameter matches the name, all Bools end false.
            if(condition.type==AnimatorControllerParameterType.Bool)
            playerAnim.SetBool(condition.name, false);
            if(condition.name==currentAnimation.ToString())
            playerAnim.SetBool(condition.name, true);
            }
    }
    }
    public void ChangeRotation(Vector3 newRotation)
    {
        playerAnimTransform.rotation = Quaternion.Euler(newRotation);
    }

     

    protected override void OnEnable()
    {
        // current is assigned before the input subscriptions, so handlers can already rely on it.
        current = this;
        base.OnEnable();
        CustomInputSystem.Inputs.Player.Fire.performed += Slide;
        CustomInputSystem.Inputs.Player.Switch.performed += RealitySwitch;
        // The same pauseScript instance found in Awake is subscribed here and unsubscribed in
        // OnDisable.
        CustomInputSystem.Inputs.Player.Pause.performed += pauseScript.Pause;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        CustomInputSystem.Inputs.Player.Fire.performed -= Slide;
        CustomInputSystem.Inputs.Player.Switch.performed -= RealitySwitch;
        CustomInputSystem.Inputs.Player.Pause.performed -= pauseScript.Pause;
    }

    public void SavePos(Vector3 Offset)
    {
        // The offset is added to the current position before it is stored under "PlayerPos".
        SaveSystem.SetVector3("PlayerPos", transform.position + Offset);
    }
    public void LoadPos()
    {
        transform.position = SaveSystem.GetVector3("PlayerPos");
    }

    void Slide(InputAction.CallbackContext obj)
    {

    }

    void RealitySwitch(InputAction.CallbackContext obj)
    {
        playerSwitch.StartSwitch();
    }

    public void Update()
    {
        // A negative x scale mirrors the player and all its children.
        if (FacingRight)
            transform.localScale = new Vector3(1, 1, 1);
        else
            transform.localScale = new Vector3(-1, 1, 1);
    }

    protected override void OnSceneStart(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        base.OnSceneStart(scene, mode);
    }
    public void DisableController()
    {
        playerSwitch.enabled = false;
        playerMovement.enabled = false;
        pauseScript.enabled = false;
        deathScript.enabled=false;
        // Disabling the controller runs OnDisable, which removes the Fire, Switch and Pause input
        // handlers.
        current.enabled = false;
        rb.velocity = new Vector2(0, 0);
        // The body stays dynamic after its velocity is zeroed, so physics can still move it.
        rb.isKinematic = false;
    }

}
