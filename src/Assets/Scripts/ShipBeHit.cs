/*
 * Once the state has played through (normalizedTime 1.0 or more), clears BeHit and sets Idle,
 * undoing the flags SpaceShipMgr.OnAttack sets.
 */
using UnityEngine;

/// <summary>
/// 星际战舰动画
/// </summary>
public class ShipBeHit : StateMachineBehaviour
{
    //播放状态机
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
    //结束状态机
   override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
       if (stateInfo.normalizedTime >= 1.0f)
       {
           animator.SetBool("BeHit", false);
           animator.SetBool("Idle", true);
       }
    }
}
