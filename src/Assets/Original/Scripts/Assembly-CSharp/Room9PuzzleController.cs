/*
 * Enables the puzzle's trigger colliders only when the save data lists the Leaf drawing among
 * collected pencils, and disables them all otherwise.
 */
using UnityEngine;

public class Room9PuzzleController : MonoBehaviour
{
	public Collider[] triggers;

	public void Start()
	{
		bool enabled = SaveGameManager.instance.drawnBelowData.collectedPencils.Contains(DrawingType.Leaf);
		for (int i = 0; i < triggers.Length; i++)
		{
			triggers[i].enabled = enabled;
		}
	}
}
