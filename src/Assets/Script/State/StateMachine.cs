/*
 * Holds a list of states and one current state; StartMachine enters a named state, then each
 * Update runs the current state and enters the first other state, in list order, whose CanEnter
 * accepts the current name. Button clicks go to the current state only, and every switch calls
 * OnExit on the old state before OnEnter on the new one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 状态机：StartMachine进入起始状态，之后每帧询问其他状态CanEnter切换
/// </summary>
public class StateMachine
{
    List<BaseState> mStateList = new List<BaseState>();
    BaseState mCurState = null;

    public void AddState(BaseState state)
    {
        // Null and repeated states are ignored, so the list order, which is also the order Update
        // checks in, stays the order of first addition.
        if (state == null || mStateList.Contains(state))
        {
            return;
        }
        mStateList.Add(state);
    }

    public void StartMachine(string stateName)
    {
        BaseState state = mStateList.Find(s => s.mStateName == stateName);
        if (state == null)
        {
            Debug.LogError("StateMachine: no state " + stateName);
            return;
        }
        EnterState(state);
    }

    public void Update()
    {
        if (mCurState == null)
        {
            return;
        }
        mCurState.Update();

        foreach (BaseState state in mStateList)
        {
            if (state != mCurState && state.CanEnter(mCurState.mStateName))
            {
                EnterState(state);
                break;
            }
        }
    }

    public void OnButtonClicked(string buttonName, string param = "")
    {
        if (mCurState != null)
        {
            mCurState.OnButtonClicked(buttonName, param);
        }
    }

    public void StopMachine()
    {
        if (mCurState != null)
        {
            mCurState.OnExit();
            mCurState = null;
        }
    }

    void EnterState(BaseState state)
    {
        if (mCurState != null)
        {
            mCurState.OnExit();
        }
        mCurState = state;
        mCurState.OnEnter();
    }
}
