using UnityEngine;

public class DestroyIfPencilCollected : MonoBehaviour 
{
	public DrawingType type;

	// Flip to destroy if not collected?
	public bool ifNotCollected;

	void Start()
	{
		// Destroy if collected and not destorying if not collected OR destroying if not collected
		// and is not collected.
		bool collected = DLCManager.instance.collectedPencils.Contains(type);
		// Destroyed when collected and ifNotCollected differ; it survives only when both match.
		if ((collected && !ifNotCollected) || (ifNotCollected && !collected))
			Destroy(gameObject);
	}
}
