/*
 * When a Summon_monsters monster enters its open state, this switches it to the walking summon
 * phase and plays the open sound. It also clears the Open animator bool and swaps the rolling
 * effect for the open effect. Other monster types are left untouched.
 */
using UnityEngine;

public class MonsterOpen : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.Summon_monsters)
        {
            // MonsterWalk reads this phase on its next entry to restore normal speed and
            // colliders.
            animator.gameObject.GetComponent<Monster>().summonersState = Monster.SummonersState.Summoners_Walk;
            OpenSoundMgr.mInstance.OnPlaySound("OnCallMonsterStand");
            animator.SetBool("Open", false);
            //根据峰的类型有配置不同的打开效果
            animator.gameObject.GetComponent<Monster>().mSummonsOpen.SetActive(true);
            animator.gameObject.GetComponent<Monster>().mRollEffect.SetActive(false);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
