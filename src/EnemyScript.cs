/*
 * Drives a ground enemy each frame: while the player is within aggro range, it walks toward them
 * along the x axis, and once within attack range it starts a weapon attack. A short downward
 * raycast from voidChecker stops it walking where there is no ground. The reality switch event
 * decides whether it may move. EnemyWeaponScript owns the Attacking and CanAttack flags, so
 * movement pauses during a swing and attacks wait for the cooldown. GetHit plays the death state,
 * destroys the weapon and disables this component, which ends all chasing.
 */
using UnityEngine;

public class EnemyScript : BetterMonoBehaviour, IChangeable, IEnemy
{
    GameObject Player;
    public EnemyWeaponScript weaponScript;
    public Rigidbody2D rb;
    public bool CanAttack, CanMove;
    public float AggroRange;    
    public float AttackRange;
    public float AttackCd;
    public bool Attacking, Noticed;
    public LayerMask whatIsGround;
    public bool VoidCheck;
    public Transform voidChecker;
    public float moveSpeed;
    [SerializeField]private bool moving;
    public EnemyAnimatorScript animScript;
    public bool Dying;

    protected override void OnEnable()
    {
        base.OnEnable();
        RealitySwitcher.SwitchEvent += Change;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RealitySwitcher.SwitchEvent -= Change;
    }


    public void GetHit()
    {
        animScript.ChangeState(EnemyStates.Death);
        // The Dying guard plays the kill sound only on the first hit, but the death animation
        // state is requested on every call.
        if(!Dying)
        AudioManager.current.PlaySFX("enemykill");

        Dying=true;
        if (weaponScript != null)
        {
            weaponScript.enabled = false;
            Destroy(weaponScript.gameObject);
        }
        // Disabling this component stops Update from running; the last velocity set on rb is not
        // cleared here.
        GetComponent<EnemyScript>().enabled = false;
    }
    public void Change(bool unreality)
    {
        // Entering unreality sets both moving and CanMove, while leaving it clears only CanMove,
        // so moving stays true once it has been set.
        if(unreality) { moving = true;CanMove = true; }else { CanMove = false; }
    }


    // Update is called once per frame
    void Update()
    {
        // VoidCheck is true only when ground lies within 0.1 units below voidChecker; a false
        // result halts horizontal movement below.
        VoidCheck = OnGroundSensor(voidChecker);
        if (Player == null)
            Player = PlayerControllerCore.current.gameObject;

        float distance = Vector3.Distance(Player.transform.position, transform.position);
        // While Attacking or Dying inside aggro range, this branch and the next are skipped, and
        // the final else zeroes velocity.
        if (distance < AggroRange && !Dying && !Attacking)
        {


            if (distance > AttackRange)
            {
                
                if (Player.transform.position.x > transform.position.x )
                {
                    //moving right
                    if (moving && CanMove && VoidCheck)
                    {
                        rb.velocity = new Vector2(moveSpeed, 0);
                        // The notice animation plays once per approach; Noticed resets only when
                        // the player moves out of aggro range.
                        if(!Noticed) { 
                        animScript.ChangeState(EnemyStates.Notice);
                        Noticed=true;}
                    }
                    else
                    {
                        rb.velocity = new Vector2(0, 0);
                        animScript.ChangeState(EnemyStates.Idle);
                    }
                }
                else
                {

                    if (moving && CanMove && VoidCheck)
                    {
                        rb.velocity = new Vector2(-moveSpeed, 0);
                        if (!Noticed)
                        {
                            animScript.ChangeState(EnemyStates.Notice);
                            Noticed=true;}
                    }
                    else
                    {
                        rb.velocity = new Vector2(0, 0);
                        animScript.ChangeState(EnemyStates.Idle);
                    }
                }
            }
            else if (distance <= AttackRange)
            {
                
                // The check is strict: with AttackRange 2 and a distance of exactly 2.0, the enemy
                // stops but does not attack.
                if (CanAttack && distance < AttackRange)
                {
                    animScript.ChangeState(EnemyStates.Attack);
                    weaponScript.Attack();
                }
                rb.velocity = new Vector2(0, 0);
            }
            // The sign of the x scale makes the enemy face the player whether it is walking, idle
            // or attacking.
            if (Player.transform.position.x > transform.position.x)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            else{
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        else if (distance >= AggroRange)
        {
            Noticed=false;
            rb.velocity = new Vector2(0, 0);
        }
        else
        {
            rb.velocity = new Vector2(0, 0);
        }
    }


    private bool OnGroundSensor(Transform sensor)
    {
        Vector3 position = sensor.position;
        // The cast is 0.1 units straight down and hits only layers in whatIsGround.
        RaycastHit2D raycastHit = Physics2D.Raycast(position, Vector2.down, 0.1f, whatIsGround);
        if (raycastHit.collider != null)
        {
            Debug.DrawRay(position, Vector2.down * 0.1f, Color.green);
            return true;
        }

        Debug.DrawRay(position, Vector2.down * 0.1f, Color.red);
        return false;
    }
}
