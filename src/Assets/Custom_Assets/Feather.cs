using UnityEngine;

// The feather that marks where a nest's bird picks the player up. Once the bird has hatched it
// activates the feather; the player stepping into the feather's trigger sets playerIsPresent,
// which makes the bird fly over (Bird). The bird clears playerIsPresent after dropping the player
// and activates the feather again for the next ride.
public class Feather : MonoBehaviour
{
    public bool playerIsPresent;

    [Tooltip("Shown while the feather is active (optional)")]
    public GameObject featherModel;

    private bool _active;

    private void Start()
    {
        if (featherModel)
        {
            featherModel.SetActive(_active);
        }
    }

    public void Activate()
    {
        _active = true;
        if (featherModel)
        {
            featherModel.SetActive(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (_active && other.CompareTag("Player") && Player.instance && !Player.instance.isDead)
        {
            playerIsPresent = true;
        }
    }
}
