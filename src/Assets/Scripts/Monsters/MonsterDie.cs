/*
 * On entering the death state, disables the monster's BoxCollider at once and destroys its object
 * 0.8 seconds later.
 */
using UnityEngine;

public class MonsterDie : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameObject.Destroy(animator.gameObject, 0.8f);
        animator.gameObject.GetComponent<BoxCollider>().enabled = false;
    }
}
