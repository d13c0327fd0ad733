using UnityEngine;

public class DLCSetSpawnPoint : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // One-shot: the point removes itself after it first sets the spawn.
            DLCManager.instance.SetLastSpawn(transform.position);
            Destroy(gameObject);
        }
    }
}
