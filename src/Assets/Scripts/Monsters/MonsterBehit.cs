/*
 * On entering the hit state, knocks the monster's parent toward positive x with iTween. It moves
 * by the animator's BehitBackOff amount over 0.5 s, and by one more unit over 0.8 s when the
 * Monster's shipAttackTime is above 1.
 */
using UnityEngine;

public class MonsterBehit : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float backoff = animator.GetFloat("BehitBackOff");
        if (backoff > 0f)
        {
            iTween.MoveTo(animator.transform.parent.gameObject, new Vector3(animator.transform.parent.gameObject.transform.position.x + backoff, animator.transform.parent.gameObject.transform.position.y, animator.transform.parent.gameObject.transform.position.z), 0.5f);
            // Resets the parameter, so the same knockback is not applied again unless it is set
            // anew.
            animator.SetFloat("BehitBackOff", 0f);
        }

        // This push does not depend on BehitBackOff, and both can start in the same entry.
        if (animator.transform.GetComponent<Monster>().shipAttackTime > 1f)
        {
            iTween.MoveTo(animator.transform.parent.gameObject, new Vector3(animator.transform.parent.gameObject.transform.position.x + 1, animator.transform.parent.gameObject.transform.position.y, animator.transform.parent.gameObject.transform.position.z), 0.8f);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

}
