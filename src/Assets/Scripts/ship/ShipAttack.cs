/*
 * An animator state behaviour with no overrides, so it adds no behaviour to its state.
 */
using UnityEngine;

public class ShipAttack : StateMachineBehaviour
{
}
