/*
 * Drives a monster's attack animation state, branching on the Monster component's eMonsterType.
 * OnStateEnter clears the one-shot flag and does per-type setup: it counts long-range entries,
 * tweens a flying monster forward and shows its paw effects, or flips a summoning boss between its
 * two bossState phases. OnStateUpdate fires the type's attack once per entry, as soon as
 * normalized time reaches attackDelay. OnStateExit undoes the per-entry setup for the summoning
 * and flying types.
 */
using UnityEngine;

public class MonsterAttack : StateMachineBehaviour
{

    //タイミング検出用フラグ
    bool attacked;
    public AnimationClip[] mAttack;
    /// <summary>
    /// When set, the summoning boss's isCanAttack is true only between this state's enter and exit.
    /// </summary>
    public bool canAttackTag; //能不能攻击
    /// <summary>
    /// Used in two ways: as the normalized-time threshold in OnStateUpdate (0.8 fires at 80% of the
    /// first loop) and as the tween duration in seconds for the flying type.
    /// </summary>
    public float attackDelay = 0.8f;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        attacked = false;
        if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.Long_Attack)
        {
            // Counts entries to this state; OnStateUpdate compares the count with mAttackNum.
            animator.gameObject.GetComponent<Monster>().mAttackCnt++;
        }
        if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.Fly_Attack)
        {
            // Moves the parent 1.8 units toward negative x over attackDelay seconds, keeping y and
            // z.
            iTween.MoveTo(animator.transform.parent.gameObject, new Vector3(animator.transform.parent.gameObject.transform.position.x - 1.8f, animator.transform.parent.gameObject.transform.position.y, animator.transform.parent.gameObject.transform.position.z), attackDelay);
            animator.gameObject.GetComponent<Monster>().mPawEffect.SetActive(true);
            animator.gameObject.GetComponent<Monster>().mPawAttackEffect.SetActive(true);
        }

        if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.long_Summon)
        {
            // Toggles the boss phase on every entry. Summon_Monster becomes Long_Attack, with an
            // effect change, and Long_Attack becomes Summon_Monster; any other bossState is left
            // as it is.
            if (animator.gameObject.GetComponent<Monster>().bossState == Monster.BossState.Summon_Monster)
            {
                animator.gameObject.GetComponent<Monster>().SummonEffectChange();
                animator.gameObject.GetComponent<Monster>().bossState = Monster.BossState.Long_Attack;
            }
            else if (animator.gameObject.GetComponent<Monster>().bossState == Monster.BossState.Long_Attack)
            {
                animator.gameObject.GetComponent<Monster>().bossState = Monster.BossState.Summon_Monster;
                
            }
            if (canAttackTag)
            {
                animator.gameObject.GetComponent<Monster>().isCanAttack = true;
            }
        }
    }
    // 指定した時間後に攻撃する
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Fires at most once per entry. Unlisted types, and a Long_Attack monster whose count is
        // still too low, never set attacked, so they are checked again every frame.
        if (stateInfo.normalizedTime >= attackDelay && attacked == false)
        {
            if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.Short_Attack)
            {
                animator.gameObject.GetComponent<Monster>().OnAttack();
                attacked = true;
            }
            else if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.Long_Attack)
            {
                // The test is strictly greater: with mAttackNum 2, the first two entries do
                // nothing and the third entry onward attacks.
                if (animator.gameObject.GetComponent<Monster>().mAttackCnt > animator.gameObject.GetComponent<Monster>().mAttackNum)
                {
                    animator.gameObject.GetComponent<Monster>().OnAttack();
                    attacked = true;
                }
            }
            else if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.long_Summon)
            {
                // bossState was already flipped on entry, so Long_Attack here means the entry
                // began in the summon phase; that spawns summoned monsters at the parent's x.
                // Summon_Monster here starts the boss's delayed fireball line instead.
                if (animator.gameObject.GetComponent<Monster>().bossState == Monster.BossState.Long_Attack)
                {
                    animator.gameObject.GetComponent<Monster>().CreateSummonMonster(animator.transform.parent.transform.position.x);
                    animator.gameObject.GetComponent<Monster>().SummonEffectChange();
                    attacked = true;
                }
                else if (animator.gameObject.GetComponent<Monster>().bossState == Monster.BossState.Summon_Monster)
                {
                    animator.gameObject.GetComponent<MonsterEffectMrg>().BossLongAttack();
                    attacked = true;
                }
            }
            else if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.Fly_Attack)
            {
                animator.gameObject.GetComponent<Monster>().OnAttack();
                attacked = true;
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Undoes the entry setup: clears isCanAttack for the summoning boss when canAttackTag is
        // set, and hides the flying type's paw effects.
        if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.long_Summon)
        {
            if (canAttackTag)
            {
                animator.gameObject.GetComponent<Monster>().isCanAttack = false;
            }
        }
        else if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.Fly_Attack)
        {
            animator.gameObject.GetComponent<Monster>().mPawEffect.SetActive(false);
            animator.gameObject.GetComponent<Monster>().mPawAttackEffect.SetActive(false);
        }
    }

}
