/*
 * A worker state whose hooks only pass through to the empty base methods. Unlike the other states,
 * its constructor does not call OnEnter.
 */
using UnityEngine;

public class Lifted : FSMState
{


    public Lifted(FSMBrain brain) : base(brain)
    {

    }

    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void StateUpdate()
    {
        base.StateUpdate();
    }

    public override void CheckStateChange()
    {
        base.CheckStateChange();


    }
}
