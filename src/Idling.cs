/*
 * A worker state with no per-frame work. It only logs on entry, which its constructor triggers
 * because ChangeState does not call OnEnter.
 */
using UnityEngine;

public class Idling : FSMState
{

    public bool DoneIdling;
    public GameObject Target;

    public Idling(FSMBrain brain) : base(brain)
    {
        OnEnter();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Debug.Log("idling");
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void StateUpdate()
    {
    }

    public override void CheckStateChange()
    {
        base.CheckStateChange();


    }
}
