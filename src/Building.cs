/*
 * A worker state that fills BuildTimer at the ResourceManager's BuildSpeed and, each time the
 * timer reaches 10, uses up one nearby wood-tagged object to add construction points to its
 * station. The constructor reads the speed once and calls OnEnter itself, because ChangeState does
 * not call OnEnter on the new state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Building : FSMState
{

    public float BuildTimer;
    float Buildspeed;
    public Station MyStation;

    public Building(FSMBrain brain, Station station) : base(brain)
    {
        Buildspeed = brain.GetComponent<ResourceManager>().BuildSpeed;
        MyStation = station;
        OnEnter();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Debug.Log("building");
        BuildTimer = 0;
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void StateUpdate()
    {
        BuildTimer += Buildspeed * Time.deltaTime;
        // Once the timer reaches 10 it is not reset until wood is found, so the attempt repeats
        // every frame and logs each miss. With BuildSpeed 2, a log is used every 5 seconds.
        if (BuildTimer >= 10)
        {
            var myobject = BuildAttempt();
            if (myobject)
            {
                MyStation.AddConstructionPoints();
                BuildTimer = 0;
                Object.Destroy(myobject);
            }
            else
            {
                Debug.Log("no wood around!");
            }
        }
    }

    public GameObject BuildAttempt()
    {
        // A sphere cast over zero distance works as an overlap test of radius SearchRadius around
        // the worker. The first wood-tagged collider in hit order is returned, not the nearest
        // one.
        RaycastHit[] hits = Physics.SphereCastAll(MyBrain.gameObject.transform.position, MyBrain.SearchRadius, Vector3.up, 0);
        if (hits.Length != 0)
        {
            List<Collider> _locations = new List<Collider>();
            foreach (var hit in hits)
            {
                if (hit.collider.CompareTag("wood"))
                {
                    _locations.Add(hit.collider);
                }
            }
            if (_locations.Count > 0)
            {
                return _locations.ElementAt(0).gameObject;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    public override void CheckStateChange()
    {
        base.CheckStateChange();


    }
}
