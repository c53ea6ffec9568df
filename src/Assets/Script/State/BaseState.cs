/// <summary>
/// 状态基类，由StateMachine驱动
/// </summary>
[System.Serializable]
public class BaseState
{
    public string mStateName;

    public BaseState(string stateName)
    {
        mStateName = stateName;
    }

    public virtual void Update()
    {
    }
    /// <summary>
    /// By default a state never asks to be entered, and StateMachine only switches to a state whose
    /// CanEnter returns true for the current state's name.
    /// </summary>
    public virtual bool CanEnter(string fromStateName)
    {
        return false;
    }
    public virtual void OnEnter()
    {
    }
    public virtual void OnExit()
    {
    }
    public virtual void OnButtonClicked(string buttonName, string param)
    {
    }
}
