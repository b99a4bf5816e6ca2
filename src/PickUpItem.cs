/*
 * Controls the player's arms. A trigger picks out a nearby pickable object, and a click or E
 * either picks it up or drops the one being held. The arms sit at the parent's position offset by
 * the last movement input, or below the parent while carrying something. The carried state is
 * mirrored into the parent's ObjectHolder and the sprite animator. Stations set inStation and
 * currStation from their own triggers, and these decide whether a dropped worker is assigned to a
 * station.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickUpItem : MonoBehaviour
{
    public GameObject HighlightedObject;
    public Text heldText;
    public GameObject HeldObject;
    public Transform HoldPosition;
    Vector3 pointDir;
    ObjectHolder myObjectHolder;
    public Animator myPlayerSpriteAnimator;
    public bool inStation;
    public Station currStation;

    // Start is called before the first frame update
    void Start()
    {
        HeldObject = null;
        myObjectHolder = transform.parent.GetComponent<ObjectHolder>();
    }


        void OnTriggerEnter(Collider col)
    {
        // An object is only highlighted while the hands are empty, so objects passed while
        // carrying are ignored.
        if (col.gameObject.GetComponent<PickUpObject>() != null && HeldObject == null)
        {
            HighlightedObject = col.gameObject;
            heldText.text = "Pick up " + HighlightedObject.name + "?";
        }
    }

    /// <summary>
    /// ID 0 sets Holding, ID 1 sets HoldingLog, and ID 5 clears both. Any other ID only updates
    /// ObjectHolder.
    /// </summary>
    void updateHoldingItem(int newItemID)
    {
        myObjectHolder.HeldObjectID = newItemID;
        if (newItemID == 0)
        {
            myPlayerSpriteAnimator.SetBool("Holding", true);
        }

        if (newItemID == 1)
        {
            myPlayerSpriteAnimator.SetBool("HoldingLog", true);
        }

        if (newItemID == 5)
        {
            myPlayerSpriteAnimator.SetBool("Holding", false);
            myPlayerSpriteAnimator.SetBool("HoldingLog", false);
        }
    }

    /// <summary>
    /// The highlight is cleared no matter which collider left, even if another pickable object is
    /// still inside the trigger.
    /// </summary>
    void OnTriggerExit()
    {

        HighlightedObject = null;
        heldText.text = " ";
    }


    void LateUpdate()
    {
        // pointDir is only updated while there is input, so with no input the arms keep the last
        // world point.
        if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
        {
            pointDir = transform.parent.position + new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));
        }
        if (HeldObject == null)
        {
            transform.position = pointDir;
        }
        else
        {
            transform.position = transform.parent.position + Vector3.down*2f;
        }
        

        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E))
        {
            

            if (HeldObject != null)
            {
                // Dropping a worker (ID 0) inside an unoccupied station assigns it there.
                // AssignWorker moves the worker onto the station's holder, so the pointDir
                // placement is skipped.
                if (inStation && myObjectHolder.HeldObjectID == 0 && currStation.isOccupied == false)
                {
                    currStation.AssignWorker(HeldObject);
                }
                else
                {
                    HeldObject.transform.position = pointDir;
                }
                HeldObject.transform.SetParent(null);
                heldText.text = " ";
                updateHoldingItem(5);
                myObjectHolder.HeldObjectID = 5;
                myObjectHolder.HeldObjectGO = null;
                // Physics is turned back on only after the object is unparented, so it falls
                // freely from where it was placed.
                HeldObject.GetComponent<Rigidbody>().isKinematic = false;
                HeldObject = null;

            }
            else if (HeldObject == null && HighlightedObject != null)
            {
                // Picking up a worker that is assigned to a station frees that station first, so
                // the station stops filling.
                if (inStation == true && HighlightedObject.GetComponent<PickUpObject>().myStation != null)
                {
                    HighlightedObject.GetComponent<PickUpObject>().myStation.DeassignWorker();
                }
                heldText.text = "Drop " + HighlightedObject.name;
                HeldObject = HighlightedObject;
                HighlightedObject = null;
                myObjectHolder.HeldObjectGO = HeldObject;
                // The object is made kinematic while carried so physics does not fight the parent
                // transform.
                HeldObject.GetComponent<Rigidbody>().isKinematic = true;
                HeldObject.transform.SetParent(this.transform);
                HeldObject.transform.position = transform.position + Vector3.down*2f;
                updateHoldingItem(HeldObject.GetComponent<PickUpObject>().ItemID);



            }
        }


    }
}
