/*
 * A worker state that fills GatherTimer at the ResourceManager's GatherSpeed. Each time the timer
 * reaches GatherInterval, it spawns one wood through ResourceManager and starts the timer again.
 */
using UnityEngine;

public class Gathering : FSMState
{

    public float GatherTimer;
    float Gatherspeed;
    public float GatherInterval = 10;

    public Gathering(FSMBrain brain) : base(brain)
    {
        Gatherspeed = brain.GetComponent<ResourceManager>().GatherSpeed;
        OnEnter();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Debug.Log("gathering");
        GatherTimer = 0;
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void StateUpdate()
    {
        GatherTimer += Gatherspeed * Time.deltaTime;
        // With speed 2 and interval 10, wood spawns every 5 seconds. Any overshoot past the
        // interval is lost at the reset.
        if (GatherTimer >= GatherInterval)
        {
            MyBrain.GetComponent<ResourceManager>().SpawnWood();
            GatherTimer = 0;
        }
    }

    public override void CheckStateChange()
    {
        base.CheckStateChange();


    }
}
