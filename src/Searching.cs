/*
 * The starting worker state. All of its work runs in OnEnter, which FSMBrain.Start calls after
 * building it. It gathers unoccupied stations tagged tree, mud or river within SearchRadius,
 * assigns the worker to the nearest, and switches to Gathering, Refining or Building. If there are
 * hits but no free station, it switches to Idling. If the cast hits nothing at all, the worker
 * stays in Searching.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Searching : FSMState
{
    public Searching(FSMBrain brain) : base(brain)
    {

    }

    public override void OnEnter()
    {
        base.OnEnter();
        Debug.Log("searching");
        // A sphere cast over zero distance works as an overlap test of radius SearchRadius.
        RaycastHit[] hits = Physics.SphereCastAll(MyBrain.gameObject.transform.position, MyBrain.SearchRadius, Vector3.up, 0);
        if (hits.Length != 0) {
            List<Collider> _locations = new List<Collider>();
            foreach (var hit in hits)
            {
                if (hit.collider.CompareTag("tree") || hit.collider.CompareTag("mud") || hit.collider.CompareTag("river"))
                {
                    // The Station result is used without a null check, so every collider with
                    // these tags needs a Station component.
                    if (hit.collider.gameObject.GetComponent<Station>().isOccupied == false)
                    {
                        _locations.Add(hit.collider);
                    }
                }
            }
            if (_locations.Count > 0)
            {
                // Sorts the candidates by distance from the worker. Each ElementAt(0) below runs
                // the deferred query again, but returns the same nearest collider.
                var closestloc = (from c in _locations orderby Vector3.Distance(c.gameObject.transform.position, MyBrain.gameObject.transform.position) select c);

                switch (closestloc.ElementAt(0).gameObject.tag)
                {
                    case "tree":
                        // Assigning the worker before the state change moves it onto the station's
                        // holder and links it through PickUpObject.AssignStation.
                        closestloc.ElementAt(0).gameObject.GetComponent<Station>().AssignWorker(MyBrain.gameObject);
                        ChangeState(new Gathering(MyBrain));
                        break;
                    case "mud":
                        closestloc.ElementAt(0).gameObject.GetComponent<Station>().AssignWorker(MyBrain.gameObject);
                        ChangeState(new Refining(MyBrain));
                        break;
                    case "river":
                        closestloc.ElementAt(0).gameObject.GetComponent<Station>().AssignWorker(MyBrain.gameObject);
                        ChangeState(new Building(MyBrain, closestloc.ElementAt(0).gameObject.GetComponent<Station>()));
                        break;
                    default:
                        ChangeState(new Idling(MyBrain));
                        break;
                }

            }
            else
            {
                // No free station is in range, so the worker idles.
                ChangeState(new Idling(MyBrain));
            }
        }
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void StateUpdate()
    {
        base.StateUpdate();
        Debug.Log("why is this happening");
    }

    public override void CheckStateChange()
    {
        base.CheckStateChange();


    }
}
