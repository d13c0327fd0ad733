/*
 * Base for creatures that hatch from a nest. On Start it binds to the nearest Nest in the scene by
 * straight-line distance and registers itself as that nest's hatchable; when distances tie, the
 * earlier nest wins.
 */
using System;
using UnityEngine;

public class Hatchable : MonoBehaviour
{
	public Nest nest;

	protected virtual void Start()
	{
		Nest[] nests = UnityEngine.Object.FindObjectsOfType<Nest>();
		if (nests.Length > 0)
		{
			nest = nests[0];
			float closestDistance = Vector3.Distance(nest.transform.position, base.transform.position);
			foreach (Nest candidate in nests)
			{
				float distance = Vector3.Distance(candidate.transform.position, base.transform.position);
				if (distance < closestDistance)
				{
					closestDistance = distance;
					nest = candidate;
				}
			}
		}
		if (nest)
		{
			nest.hatchable = this;
		}
	}
}
