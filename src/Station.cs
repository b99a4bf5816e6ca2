/*
 * A work spot for one worker. While the spot is occupied (and, for needsWood stations, while a log
 * is being used up), Update fills a progress bar at fillSpeed per second. When the bar reaches 1,
 * BarFilled either spawns wood, or adds 30 HP to the linked DamNode and removes the log. Trigger
 * callbacks tell the player's arms, through ObjectHolder.myArms, when they are inside, and pass
 * delivered logs on to the worker. AssignWorker and DeassignWorker keep isOccupied, AssignedBeaver
 * and the worker's PickUpObject in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class Station : MonoBehaviour
{
    public int myNeededItem;
    public bool outputItem;
    public GameObject outputItemID;
    bool fillingUp;
    public int stationID;
    float myCurrentProgress;
    public float fillSpeed = 0.2f;
    public Canvas myCanvas;
    public Image myCircleFill;
    public bool isOccupied;
    public GameObject AssignedBeaver;
    public bool canBeAssigned;
    public bool needsWood;
    public DamNode myDamNode;
    public GameObject consumeWood;

    int TimesFinished;

    public GameObject Wood;

    AudioSource myAudioSource;
    public GameObject MyBeevHolder;

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // canBeAssigned is set only while the player carries a worker (ID 0), and is cleared
            // only when the player leaves.
            if (col.gameObject.GetComponent<ObjectHolder>().HeldObjectID == 0)
            {
                canBeAssigned = true;
            }
            col.gameObject.GetComponent<ObjectHolder>().myArms.inStation = true;
            col.gameObject.GetComponent<ObjectHolder>().myArms.currStation = this;
        }

        // A wood-needing station takes one log (ItemID 1) at a time, and only when none is being
        // consumed and a worker is assigned; until then the log waits inside.
        if (needsWood && isOccupied && consumeWood == null && col.gameObject.GetComponent<PickUpObject>() != null && col.gameObject.GetComponent<PickUpObject>().ItemID==1)
        {
            // Tells the assigned worker to start building as soon as a log is accepted.
            AssignedBeaver.GetComponent<PickUpObject>().StartBuilding();
            consumeWood = col.gameObject;
            // Freezing X, Z and rotation lets the log fall in place but not drift away.
            consumeWood.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
            // Removing PickUpObject stops the log from being picked up or taken again.
            Destroy(col.gameObject.GetComponent<PickUpObject>());
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            canBeAssigned = false;
            col.gameObject.GetComponent<ObjectHolder>().myArms.inStation = false;
            col.gameObject.GetComponent<ObjectHolder>().myArms.currStation = null;
        }
    }

    void SpawnWood()
    {
        // Playback starts at a fixed offset in the clip rather than at its beginning.
        myAudioSource.time = 23.7f;
        myAudioSource.Play();
        GameObject newWood = Instantiate(Wood, transform.position, Quaternion.identity);
        // SpawnDrift negates the vector, so a Y in -1 to 0 gives an upward or flat drift when decel
        // is positive.
        newWood.GetComponent<SpawnDrift>().StartDrift(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 0), Random.Range(-1f, 1f)));
    }

    void BarFilled()
    {
        // Progress resets here, so with fillSpeed 0.2 a cycle finishes every 5 seconds.
        myCurrentProgress = 0;
        TimesFinished += 1;
        // needsWood stations return before SpawnWood, so they never produce wood.
        if (needsWood)
        {
            myDamNode.addHealth(30f);
            Destroy(consumeWood);
            // Clearing consumeWood stops the filling until the next log arrives in the trigger.
            consumeWood = null;
            AssignedBeaver.GetComponent<PickUpObject>().StopBuilding();
            return;
        }
        SpawnWood();
    }

    // Start is called before the first frame update
    void Start()
    {
        myAudioSource = GetComponent<AudioSource>();


    }

    // Update is called once per frame
    void Update()
    {

        // fillingUp is worked out again each frame from isOccupied. Removing the worker sends
        // Update to the else branch, which resets any partial progress to 0.
        fillingUp = isOccupied;
        if (needsWood && consumeWood == null)
        {
            fillingUp = false;
        }
        if (fillingUp)
        {
            myCurrentProgress += fillSpeed * Time.deltaTime;

            if (myCurrentProgress >= 1)
            {
                BarFilled();
            }
            myCircleFill.fillAmount = myCurrentProgress;
            // The progress canvas is shown only while the bar is filling.
            if (myCanvas.gameObject.activeInHierarchy == false)
            {
                myCanvas.gameObject.SetActive(true);
            }
            return;
        }
        else
        {
            myCurrentProgress = 0;
            myCircleFill.fillAmount = myCurrentProgress;
            if (myCanvas.gameObject.activeInHierarchy == true)
            {
                myCanvas.gameObject.SetActive(false);
            }
            return;
        }
    }

    public void AssignWorker(GameObject beaver)
    {
        AssignedBeaver = beaver;
        isOccupied = true;
        beaver.GetComponent<PickUpObject>().AssignStation(this);
        // This does not check isOccupied. Searching and PickUpItem check it before calling, and a
        // second call would replace the current worker.
        beaver.transform.position = MyBeevHolder.transform.position;

    }

    public void DeassignWorker()
    {
        // The worker's station link is cleared before DeAssign is called on it.
        AssignedBeaver.GetComponent<PickUpObject>().myStation = null;
        AssignedBeaver.GetComponent<PickUpObject>().DeAssign();
        AssignedBeaver = null;
        isOccupied = false;
    }

    public void AddConstructionPoints()
    {
        // Used by the Building state. It adds the same 30 HP as a log used up at a needsWood
        // station.
        myDamNode.addHealth(30f);
    }
}
