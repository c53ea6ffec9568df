using UnityEngine;

/// <summary>
/// 星际战舰离开动作
/// </summary>
public class ShipAway : StateMachineBehaviour {
    private float shipSpeed = 0.5f;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // On entering the leave state, shake the camera for 2.5 and hide the player.
        CameraShake.mInstance.InitSnake(2.5f);
        GameLogic.mInstance.mPlayerObj.SetActive(false);
    }
    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Nothing moves until 80% of the state has played. Speed then grows by 5 per second from
        // 0.5, and nothing here resets it on state enter.
        if (stateInfo.normalizedTime > 0.8f) {
            shipSpeed += 5 * Time.deltaTime;
            // Move the parent, not the animated object, so the whole ship leaves: left at the
            // growing speed, and up 0.5 per second.
            var shipPos = animator.gameObject.transform.parent.transform.position;
            shipPos.x -= shipSpeed * Time.deltaTime;
            shipPos.y += 0.5f * Time.deltaTime;
            animator.gameObject.transform.parent.transform.position = shipPos;
            // Set on every frame past 80%, not just once.
            CameraShake.mInstance.shakeFlag = false;
            GameLogic.mInstance.isEnd = true;
        }
    }
}
