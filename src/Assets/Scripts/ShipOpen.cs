/*
 * Once per entry into the state, after 30% of it has played, activates the chuanzuo/PlayerPos
 * child of the animated object if inactive; flag blocks repeats until the next entry resets it.
 */
using UnityEngine;

public class ShipOpen : StateMachineBehaviour {
    public bool flag = true;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        flag = true;
    }
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (stateInfo.normalizedTime >= 0.3f && flag) {
            if (!animator.gameObject.transform.FindChild("chuanzuo").FindChild("PlayerPos").gameObject.activeSelf) {
                animator.gameObject.transform.FindChild("chuanzuo").FindChild("PlayerPos").gameObject.SetActive(true);
            }
            flag = false;
        }
    }
}
