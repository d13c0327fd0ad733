/*
 * At Start, keeps exactly one of two versions. If the key is completed, it activates the completed
 * version and destroys the incomplete one; otherwise it destroys the completed version.
 */
using UnityEngine;

public class DestroyOneChild : MonoBehaviour
{
    public string key;
    public GameObject IncompleteVersion;
    public GameObject CompletedVersion;

    // Use this for initialization
    public void Start()
    {
        if (SaveGameManager.instance.drawnBelowData.completedPuzzles != null && SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(key))
        {
            CompletedVersion.SetActive(true);
            Destroy(IncompleteVersion);
        }
        else
        {
            Destroy(CompletedVersion);
        }
    }

    public void Complete()
    {
        // Records the key and saves only when it is absent. The versions are not swapped here.
        if (SaveGameManager.instance.drawnBelowData.completedPuzzles != null && !SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(key))
        {
            SaveGameManager.instance.drawnBelowData.completedPuzzles.Add(key);
            SaveGameManager.instance.SaveGameData();
        }
    }
}
