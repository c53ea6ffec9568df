/*
 * Every entry into this Animator state calls WeaponMgr.mInstance.GameStart().
 */
using UnityEngine;

/// <summary>
/// 飞船动画2
/// </summary>
public class ShipIdle : StateMachineBehaviour
{
    //开始动画
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        WeaponMgr.mInstance.GameStart();
    }
}
