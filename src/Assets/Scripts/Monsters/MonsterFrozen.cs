/*
 * On the first entry only, restarts the FrozenStand clip at a random normalized time between 0 and
 * 1; firstEnter then stays false.
 */
using UnityEngine;

public class MonsterFrozen : StateMachineBehaviour
{

    public bool firstEnter = true;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (firstEnter)
        {
            animator.Play("FrozenStand", -1, Random.Range(0.0f, 1.0f));
            firstEnter = false;
        }
    }
  
}
