/*
 * Removes its object at Start when its key is already completed. Complete records the key and
 * saves the game.
 */
using UnityEngine;

public class DestroyIfCompleted : MonoBehaviour
{
    public string key;

    private bool _completed = false;

	// Use this for initialization
	public void Start ()
    {
        if (SaveGameManager.instance.drawnBelowData.completedPuzzles != null && SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(key))
        {
            Destroy(gameObject);
        }
	}

    public void Complete()
    {
        // The _completed flag and the Contains check stop duplicate adds and repeated saves. A
        // null list records nothing.
        if (!_completed && SaveGameManager.instance.drawnBelowData.completedPuzzles != null && !SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(key))
        {
            _completed = true;
            SaveGameManager.instance.drawnBelowData.completedPuzzles.Add(key);
            SaveGameManager.instance.SaveGameData();
        }
    }
}
