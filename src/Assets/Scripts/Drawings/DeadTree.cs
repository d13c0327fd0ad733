/*
 * Grows a tree when rain reaches it, scaling it by 1.5 over two seconds while holding its glow
 * patch at a fixed height, and records the tree as a finished DLC puzzle. Start caches the tree's
 * parts, can hang a saved leaf drawing on the trunk, and in DLC rooms instantly regrows trees
 * already recorded as finished. Grow starts GrowRoutine, which lerps from the Start scale and asks
 * Liquids to update bounds when done.
 */
using UnityEngine;
using System.Collections;

public class DeadTree : MonoBehaviour 
{
	//
	// MEMBERS
	//

	// Serialized.
	public string leavesToLoad = string.Empty;
	public bool noGrow;
	public bool growTrigger;
	public bool hasBeenRained;
	public AudioClip growSound;

	// Privates.
	private Vector3 _originalScale;
	private Vector3 _startScale;
	private float _grassPatchY;
	private TreeBehavior _treeBehavior;
	private AudioSource _audioSource;

	// Properties.
	public bool maxLeaves { get { return _treeBehavior.maxLeavesDrawn; } }
	public bool glowing { get { return _treeBehavior.glowing; } }
	public float glowAmount { get { return _treeBehavior.glowComponent.glow; } }
	public string puzzleID
	{
		// The key joins the room, the object name and the position text, lowercased, so two trees
		// get different keys only if one of these differs; outside the DLC the key is empty.
		get
		{
			if (DLCManager.instance && DLCManager.instance.isDLC)
				return (DLCManager.instance.currentRoom + name + transform.position).ToLowerInvariant();
			else
				return string.Empty;
		}
	}

	//
	// BUILT-IN
	//

	IEnumerator Start () 
	{
		_audioSource = GetComponentInChildren<AudioSource>();
		_treeBehavior = GetComponentInChildren<TreeBehavior>();
		_startScale = transform.localScale;
		_originalScale = _startScale;

		// Load attached leaves.
		if (leavesToLoad != string.Empty)
		{
			DrawingData drawingData = SaveGameManager.instance.LoadFromResources(leavesToLoad);
			_treeBehavior.leavesOnTrunk = true;
			// A fresh object under the tree's parent holds the leaves, placed 5 units up at unit
			// scale before the drawing loads.
			GameObject leavesParent = new GameObject();
			leavesParent.transform.parent = _treeBehavior.transform.parent;
			leavesParent.transform.localScale = new Vector3(1f,1f,1f);
			leavesParent.transform.localPosition = new Vector3(0f,5f,0f);
			LeafDrawing leafDrawing = leavesParent.AddComponent<LeafDrawing>();
			leafDrawing.LoadDrawing(drawingData,false);
		}
			
		// Check if puzzle has been completed.
		if (DLCManager.instance && DLCManager.instance.isDLC && SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(puzzleID))
		{
			// Wait a few frames for scripts setting glow to 0 to run.
			yield return new WaitForSeconds(0.1f);

			// Set grass patch height.
			_grassPatchY = _treeBehavior.glowComponent.transform.position.y;

			// Set rain boolean.
			hasBeenRained = true;

			// Scale up immediately.
			transform.localScale = transform.localScale * 1.5f;

			// Set resultant grass height.
			Vector3 grassPosition = _treeBehavior.glowComponent.transform.position;
			grassPosition.y = _grassPatchY;
			_treeBehavior.glowComponent.transform.position = grassPosition;
		}
	}

	//
	// FUNCTIONS
	//

	public void Grow(Vector3 growthTarget, float growthTime)
	{
		if (noGrow)
			return;

		_grassPatchY = _treeBehavior.glowComponent.transform.position.y;

		// The animation plays only past 1.5 times the original size, compared as rounded-up
		// magnitudes. For example, with original scale (1,1,1), 1.732 times 1.5 is 2.6 with
		// ceiling 3. A first rain targets magnitude 2.6, ceiling 3, so there is no animation; a
		// second rain targets 3.9, ceiling 4, so it animates.
		if (!_treeBehavior.grown && Mathf.Ceil(growthTarget.magnitude) > Mathf.Ceil(_originalScale.magnitude * 1.5f))
		{
			// Play grow sound.
			if (growSound)
				_audioSource.PlayOneShot(growSound);

			// Animate tree.
			_treeBehavior.GrowAnimation();
		}

		StartCoroutine(GrowRoutine(growthTarget, growthTime));
	}

	IEnumerator GrowRoutine(Vector3 targetScale, float time)
	{
		float timer = 0.0f;
		// The lerp starts from the scale at Start, not the current one, and Vector3.Lerp clamps
		// the last overshooting percentage to 1. With a time of zero or less the loop never runs
		// and only the bounds update happens.
		while (timer < time)
		{
			timer += Time.deltaTime;
			float percentage = timer / time;

			// Grow tree.
			transform.localScale = Vector3.Lerp(_startScale, targetScale, percentage);

			// Compensate for grass patch moving.
			Vector3 grassPosition = _treeBehavior.glowComponent.transform.position;
			// The patch is pinned to the world height read in Grow, undoing the move the growing
			// parent would otherwise cause.
			grassPosition.y = _grassPatchY;
			_treeBehavior.glowComponent.transform.position = grassPosition;

			yield return null;
		}

		// Update dynamic bounds.
		if (Liquids.instance)
			Liquids.instance.RequestBoundsUpdate();
	}

	//
	// EVENTS
	//

	public void OnRain()
	{
		if (noGrow)
			return;

		hasBeenRained = true;

		Grow(transform.localScale * 1.5f, 2.0f);

		// Adding only when absent keeps one entry per puzzle ID, and the DLC data is marked for
		// saving.
		if (DLCManager.instance && DLCManager.instance.isDLC && !SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(puzzleID))
		{
			SaveGameManager.instance.DLCneedsToSave = true;
			SaveGameManager.instance.drawnBelowData.completedPuzzles.Add(puzzleID);
		}
	}
}
