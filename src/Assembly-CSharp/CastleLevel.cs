/*
 * Strips the castle down to the given level by destroying every object in the castleObjects groups
 * from index level through 7. Groups below level remain, and the array needs at least eight
 * entries when level is below 8.
 */
using UnityEngine;

public class CastleLevel : MonoBehaviour
{
	public GameObjectArray[] castleObjects;

	public int level = 1;

	private void Start()
	{
		for (int i = level; i < 8; i++)
		{
			GameObject[] objects = castleObjects[i].objects;
			foreach (GameObject gameObject in objects)
			{
				Object.Destroy(gameObject.gameObject);
			}
		}
	}
}
[System.Serializable]
public class GameObjectArray
{
	public GameObject[] objects;
}
