/*
 * Moves a monster's parent toward negative x while the walk state plays, at the Monster
 * component's mWalkSpeed per second. It is the mirror of MonsterBack, which moves the other way.
 */
using UnityEngine;

/// <summary>
/// ====================================================
///           ユニットの移動クラス
/// 　向かっている方向に、
///  また設定されたスピードで移動させる
/// ====================================================
/// </summary>
public class MonsterWalkFront : StateMachineBehaviour
{

    public bool isBack;
    public bool firstEnter = true;
    float XSpeed = 1;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (firstEnter)
        {
            // Only the first entry starts Walk at a random normalized time between 0 and 1.
            animator.Play("Walk", -1, Random.Range(0.0f, 1.0f));
            firstEnter = false;
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // A WalkSpeed of 999 or more halts the movement, although the speed itself comes from
        // mWalkSpeed.
        if (animator.GetFloat("WalkSpeed") >= 999f)
        {
            return;
        }
        Vector3 pos = animator.gameObject.transform.parent.position;
        pos.x -= XSpeed * animator.gameObject.GetComponent<Monster>().mWalkSpeed * Time.deltaTime;
        animator.gameObject.transform.parent.position = pos;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}
