/*
 * Gives the spike one instant velocity change at start; hitting a Launcher-tagged collider calls
 * that launcher's Interact with no tool or colour.
 */
using UnityEngine;

public class WallSpikeFalling : MonoBehaviour {

    // Use this for initialization
    void Start () {
        GetComponent<Rigidbody>().AddForce(1f, -2f, -2f, ForceMode.VelocityChange);
	}

    void OnCollisionEnter(Collision collision)
    {
        Collider other = collision.collider;

        if (other.tag == "Launcher")
        {
            other.GetComponent<InteractLauncher>().Interact(ToolType.None, 1f, EpicColor.None, null);
        }
    }
}
