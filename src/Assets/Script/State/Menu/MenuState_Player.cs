/*
 * A menu state that only logs its entry; its CanEnter always returns false, so StateMachine's
 * per-frame check never switches to it.
 */
using UnityEngine;

[System.Serializable]
public class MenuState_Player : BaseState
{
    public MenuState_Player()
        : base("MenuState_Player")
    { }

    public override void Update()
    {

    }
    public override bool CanEnter(string fromStateName)
    {
        return false;
    }
    public override void OnEnter()
    {
        Debug.Log("Enter State:" + mStateName);

    }
    public override void OnExit()
    {

    }

    public override void OnButtonClicked(string buttonName, string param)
    {
    }
}
