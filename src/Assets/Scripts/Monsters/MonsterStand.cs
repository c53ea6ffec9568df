/*
 * Times a monster's attacks while it stands. Each entry reads the interval from the AttackInterval
 * animator parameter and resets the elapsed time. Each frame adds the frame time, and when the
 * interval is reached it cross-fades into an attack state chosen by eMonsterType. Leaving the
 * state toggles the summoning boss's Back flag.
 */
using UnityEngine;

public class MonsterStand : StateMachineBehaviour
{
    private float timeElapsed;
    /// <summary>
    /// This default is replaced on every entry by AttackInterval.
    /// </summary>
    private float timeInterval = 1;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        timeElapsed = 0;
        timeInterval = animator.GetFloat("AttackInterval");
    }
    
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        timeElapsed += Time.deltaTime;
        if (timeElapsed >= timeInterval)
        {
            // Subtracting keeps the overshoot: with an interval of 1.5, an elapsed time of 1.52
            // leaves 0.02 toward the next attack instead of restarting at zero.
            timeElapsed -= timeInterval;
            if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.Short_Attack)
            {
                animator.CrossFade("Attack", 0.3f);
            }
            else if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.Long_Attack)
            {
                // A long-range monster with mFarAttack set uses Attack1 and also schedules its
                // delayed fireball; otherwise it uses the plain Attack state.
                if(!animator.gameObject.GetComponent<Monster>().mFarAttack)
                {
                    animator.CrossFade("Attack", 0.3f);
                }
                else
                {
                    animator.CrossFade("Attack1", 0.3f);
                    animator.gameObject.GetComponent<MonsterEffectMrg>().LongAttackEffectActive();
                }
            }
            else if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.long_Summon)
            {
                animator.CrossFade("Attack", 0.3f);
            }
            else if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.Fly_Attack)
            {
                animator.CrossFade("Attack", 0.3f);
            }
        }

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.long_Summon)
        {
            // Flips Back on every exit, so the value alternates between true and false across
            // successive stand phases.
            animator.SetBool("Back", !animator.GetBool("Back"));
        }
    }
}
