/*
 * Maps EnemyStates values onto Animator bool parameters named after them, so at most one such bool
 * is on after a state change. Calls are ignored once the linked EnemyScript reports Dying.
 */
using UnityEngine;

public class EnemyAnimatorScript : MonoBehaviour
{
    Animator anim;
    public EnemyScript enemyScript;
    public EnemyStates currentAnimation;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }
    public void ChangeState(EnemyStates newState)
    {

        if (enemyScript.Dying == false)
        {
            currentAnimation = newState;

            int parameters = anim.parameterCount;
            for (int i = 0; i < parameters; i++)
            {
                AnimatorControllerParameter parameter = anim.GetParameter(i);

                if (parameter.type == AnimatorControllerParameterType.Bool)
                {
                    anim.SetBool(parameter.name, false);
                }

                // Each parameter is cleared before its name is checked, so for state Idle only the
                // bool named Idle ends true. If no name matches, every bool ends false.
                if (parameter.name == currentAnimation.ToString())
                {
                    anim.SetBool(parameter.name, true);
                }
            }
        }
    }
    public void IdleAgain()
    {
        ChangeState(EnemyStates.Idle);
    }
    public void DestroyThis()
    {

        Destroy(enemyScript.gameObject);
    }
}
