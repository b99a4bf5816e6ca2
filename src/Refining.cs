/*
 * A worker state for mud stations. It reads RefineSpeed but does no per-frame work. Progress comes
 * from the station's own Update while it is occupied.
 */
using UnityEngine;

public class Refining : FSMState
{

    public float RefineTimer;
    float Refinespeed;

    public Refining(FSMBrain brain) : base(brain)
    {
        Refinespeed = brain.GetComponent<ResourceManager>().RefineSpeed;
        OnEnter();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Debug.Log("refining");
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
