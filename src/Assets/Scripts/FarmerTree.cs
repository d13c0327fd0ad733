/*
 * Runs a one-time sequence when the farmer reaches this dead tree. Once the tree glows, it frames
 * the tree with the camera and announces the watering can on the "level1" channel. It then grows
 * the tree, triples the ink damage and sends the farmer on to a second point.
 */
using UnityEngine;
using System.Collections;

public class FarmerTree : MonoBehaviour
{
    public NPC farmer;
    public Transform farmerTarget2;
    public InkDestroy inkDestroy;

    private DeadTree _deadTree;
    private bool _farmerArrived;

    void Start()
    {
        _deadTree = GetComponent<DeadTree>();
    }

    public IEnumerator FarmerGrowTree()
    {
        // This is polled once per frame, so nothing after it runs until the tree glows.
        while (!_deadTree.glowing)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);
        MainCamera.instance.EndCinematic(handleUI:true);
        MainCamera.instance.StartCinematic(transform);
        CutsceneController.instance.Reset();

        yield return new WaitForSeconds(1.25f);
        Messenger.instance.Publish("level1", new Message(this, "wateringcan"));

        yield return new WaitForSeconds(1f);
        MainCamera.instance.UpdateCinematic(transform.position + new Vector3(0f, 10f, 0f), 0.8f);
        farmer.speechBubble.Hide();
        _deadTree.Grow(_deadTree.transform.localScale + new Vector3(2f, 3f, 2f), 2f);

        // This is multiplied every time the sequence runs; the trigger guard limits that to once.
        inkDestroy.damage *= 3f;

        yield return new WaitForSeconds(2f);
        farmer.WalkToPoint(farmerTarget2.position);

        yield return new WaitForSeconds(1f);
        MainCamera.instance.EndCinematic(handleUI:true);
    }

    void OnTriggerEnter(Collider other)
    {
        // The flag stops repeated trigger entries from starting a second copy of the sequence.
        if (!_farmerArrived && other.tag == "Farmer")
        {
            _farmerArrived = true;
            StartCoroutine(FarmerGrowTree());
        }
    }
}
