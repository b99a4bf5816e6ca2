using UnityEngine;

public class PickUpObject : MonoBehaviour
{
    // 0 is a worker and 1 is a log; PickUpItem picks the carry animation from it.
    public int ItemID;
    public Station myStation;
    public Animator myAnimator;

    public void AssignStation(Station station)
    {
        myStation = station;
    }

    /// <summary>
    /// Called when the player lifts the worker out of its station, so it stops working while
    /// carried.
    /// </summary>
    public void DeAssign()
    {
        FSMBrain brain = GetComponent<FSMBrain>();
        brain.CurrentState.ChangeState(new Lifted(brain));
    }

    public void StartBuilding()
    {
        myAnimator.SetBool("Building", true);
    }

    public void StopBuilding()
    {
        myAnimator.SetBool("Building", false);
    }
}
