using UnityEngine;

public class DoorTrigger : MonoBehaviour
{
    public int ID;
    public string room;
    public int targetID;
    public Collider trigger;
    public Transform walkTo;

    public Door connectedDoor;
    
    public void Awake()
    {
        trigger = GetComponent<Collider>();

        // we should only have one door in the trigger area so we grab it
        if (!connectedDoor)
        {
            connectedDoor = GetComponentInChildren<Door>();
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Disabled before the load so that entering again does not request the room twice.
            trigger.enabled = false;
            DLCManager.instance.LoadNextRoom(transform.position, room, targetID);
        }
    }
}
