/*
 * Base class for worker states. The FSMBrain calls StateUpdate on its current state every frame.
 * ChangeState runs the old state's OnExit and swaps in the new state without calling its OnEnter.
 */
using UnityEngine;

public abstract class FSMState
{
    public FSMBrain MyBrain;

    public FSMState(FSMBrain mybrain)
    {
        MyBrain = mybrain;
    }

    public virtual void OnEnter()
    {

    }

    public virtual void OnExit()
    {

    }

    public virtual void StateUpdate()
    {

    }



    public virtual void ChangeState(FSMState newstate)
    {
        MyBrain.CurrentState.OnExit();
        MyBrain.CurrentState = newstate;
    }

    public virtual void CheckStateChange()
    {

    }


}
