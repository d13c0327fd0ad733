/*
 * Keeps its object only when its key is recorded as completed. A null list or a missing key
 * destroys it at Start.
 */
using UnityEngine;

public class DestroyIfNotCompleted : MonoBehaviour
{
    public string key;

    // Use this for initialization
    public void Start()
    {
        if (SaveGameManager.instance.drawnBelowData.completedPuzzles == null || !SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(key))
        {
            Destroy(gameObject);
        }
    }
}
