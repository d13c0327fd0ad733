using UnityEngine;
using System.Collections.Generic;

/**
 * A route for a patroling enemy: each child of this object is a point of the route, in order
 */
public class PatrolPointGroup : MonoBehaviour
{
	public List<Vector3> GetPatrolPoints()
	{
		List<Vector3> points = new List<Vector3>();
		foreach (Transform point in transform)
		{
			points.Add(point.position);
		}
		return points;
	}
}
