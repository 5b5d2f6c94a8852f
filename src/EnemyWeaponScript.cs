/*
 * Aims and swings an enemy's weapon. Attack rotates the weapon toward the player, triggers the
 * Attack animation and sets the owner's Attacking flag and clears its CanAttack flag. HitStart and
 * HitEnd open and close the polygon hitbox. HitEnd also schedules CanAttackAgain after the owner's
 * AttackCd, and AttackEnd clears Attacking and resets the rotation.
 */
using UnityEngine;

public class EnemyWeaponScript : MonoBehaviour
{
    GameObject Player;
    Animator anim;
    Collider2D col;
    public EnemyScript enemyScript;
    public Transform[] points;
    // Start is called before the first frame update
    void Start()
    {
        Player = PlayerControllerCore.current.gameObject;
        anim=GetComponent<Animator>();
        col=GetComponent<PolygonCollider2D>();
    }

    public void HitStart()
    {
        col.enabled = true;
    }
    public void HitEnd()
    {
        col.enabled = false;
        // The cooldown is counted from the end of the hit window, not from the start of the
        // attack.
        Invoke("CanAttackAgain",enemyScript.AttackCd);
    }

    public void CanAttackAgain()
    {
        enemyScript.CanAttack=true;
    }

    public void Attack()
    {
        // targetDir points from points[1] to points[0], and toPlayer points from the player to
        // points[0]; both are normalized, so only their angle matters.
        Vector2 targetDir = new Vector2(points[0].position.x - points[1].position.x,points[0].position.y - points[1].position.y);
        targetDir.Normalize();
        Vector2 toPlayer = new Vector2(points[0].position.x - Player.transform.position.x,points[0].position.y - Player.transform.position.y);
        toPlayer.Normalize();
        float aimAngle = Vector2.SignedAngle(targetDir,toPlayer);
        // Only half the signed angle is applied, so a 60 degree difference rotates the weapon by
        // 30 degrees.
        transform.rotation= Quaternion.Euler(0,0,aimAngle/2);
        anim.SetTrigger("Attack");
        enemyScript.Attacking = true;
        enemyScript.CanAttack = false;
        AudioManager.current.PlaySFX("enemyStab");
    }
    public void AttackEnd()
    {
        enemyScript.Attacking = false;
        transform.rotation = Quaternion.Euler(0, 0, 0);
    }
    public void ResetAttackTrigger()
    {
        anim.ResetTrigger("Attack");
    }
}
