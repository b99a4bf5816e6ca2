/*
 * Stores the player's carried item ID and object. An ID of 5 means empty hands.
 */
using UnityEngine;

public class ObjectHolder : MonoBehaviour
{

    public int HeldObjectID;
    public GameObject HeldObjectGO;
    public PickUpItem myArms;

    private void Start()
    {
        HeldObjectID = 5;
    }

}
