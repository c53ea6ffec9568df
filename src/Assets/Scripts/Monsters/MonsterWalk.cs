/*
 * Moves a monster's parent along x while the walk state plays, at the animator's WalkSpeed
 * parameter times a direction factor XSpeed. On entry, XSpeed is 3 with colliders off while a
 * summoned monster is in its open phase, and 1 with colliders back on once it walks. It is -1 when
 * isBack is set, which reverses the movement.
 */
using UnityEngine;

public class MonsterWalk : StateMachineBehaviour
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

        if (animator.gameObject.GetComponent<Monster>().eMonsterType == Monster.MonsterType.Summon_monsters)
        {
            if (animator.gameObject.GetComponent<Monster>().summonersState == Monster.SummonersState.Summoners_Open)
            {
                XSpeed = 3;
                animator.GetComponent<BoxCollider>().enabled = false;
                animator.transform.parent.GetComponent<BoxCollider>().enabled = false;
            }
            else if (animator.gameObject.GetComponent<Monster>().summonersState == Monster.SummonersState.Summoners_Walk)
            {
                XSpeed = 1;
                animator.GetComponent<BoxCollider>().enabled = true;
                animator.transform.parent.GetComponent<BoxCollider>().enabled = true;
            }
        }
        // Checked last, so isBack overrides the summoned-monster speed.
        if (isBack)
        {
            XSpeed = -1;
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // A WalkSpeed of 999 or more halts the movement for the frame.
        if (animator.GetFloat("WalkSpeed") >= 999f)
        {
            return;
        }
        Vector3 pos = animator.gameObject.transform.parent.position;
        // Subtracted, so a positive XSpeed moves toward negative x: WalkSpeed 2 and XSpeed 3 at
        // 0.02 s moves 0.12 units left.
        pos.x -= XSpeed * animator.GetFloat("WalkSpeed") * Time.deltaTime;
        animator.gameObject.transform.parent.position = pos;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
