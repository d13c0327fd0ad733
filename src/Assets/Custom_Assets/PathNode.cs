/*
 * A node of an A*-style pathfinding graph. PrepareForPathfinding clears search state, sets h to
 * the straight distance to the target, gives the start node g 0, and rebuilds neighbour distances.
 * CalculateValues then relaxes a node's cost through a neighbouring parent. neighbors and
 * neighborDistances are parallel arrays that AddNeighbor and RemoveNeighbor keep the same length,
 * and Setup makes links two-way.
 */
using UnityEngine;

public class PathNode : MonoBehaviour
{
	public PathNode[] neighbors;
	/// <summary>
	/// neighborDistances[i] is the distance to neighbors[i].
	/// </summary>
	public float[] neighborDistances;
	public PathNode parent;
	/// <summary>
	/// h estimates the distance to the target, g is the cost from the start, and f = g + h.
	/// </summary>
	public float h;
	public float g;
	public float f;
	public bool isStart;
	public bool isTarget;
	public bool isDiscovered;
	public bool isExplored;

	private bool _valuesCalculated;
	private Vector3 _lastPosition;
	private PathWeb _web;

	public void Setup ()
	{
		foreach (PathNode pn in neighbors)
		{
			bool neighborsContainThis = false;
			foreach (PathNode n in pn.neighbors)
			{
				if (n == this)
				{
					neighborsContainThis = true;
					break;
				}
			}

			// Adds the reverse link so that either node can reach the other.
			if (!neighborsContainThis)
				pn.AddNeighbor(this);
		}

		// The PathWeb is read from the parent transform, so the node must sit under one.
		_web = transform.parent.GetComponent<PathWeb>();
	}

	public void PrepareForPathfinding (PathNode start, PathNode target)
	{
		Reset();

		// Start and target are matched by position, so any node sharing the target's position is
		// also marked as target.
		if (target.transform.position == transform.position)
		{
			isTarget = true;
			h = 0;
		}
		else
		{
			h = Vector3.Distance(transform.position, target.transform.position);
		}

		if (start.transform.position == transform.position)
		{
			isStart = true;
			g = 0;
			f = g + h;
			_valuesCalculated = true;
		}

		CalculateNeighbors();
	}

	public void AddNeighbor (PathNode node)
	{
		PathNode[] newNeighbors = new PathNode[neighbors.Length + 1];
		for (int i = 0; i < neighbors.Length; i++)
		{
			newNeighbors[i] = neighbors[i];
		}

		newNeighbors[neighbors.Length] = node;
		neighbors = newNeighbors;

		float[] newNeighborDistances = new float[neighborDistances.Length + 1];
		for (int i = 0; i < neighborDistances.Length; i++)
		{
			newNeighborDistances[i] = neighborDistances[i];
		}

		// The distance to the appended node goes in the last slot, keeping both arrays aligned.
		newNeighborDistances[neighborDistances.Length] = Vector3.Distance(neighbors[neighborDistances.Length].transform.position, transform.position);

		neighborDistances = newNeighborDistances;
	}

	public void RemoveNeighbor (PathNode node)
	{
		// Records the removed slot so the same index can be dropped from the distances.
		float changePosition = -1;
		PathNode[] newNeighbors = new PathNode[neighbors.Length - 1];
		int j = 0;
		for (int i = 0; i < neighbors.Length; i++)
		{
			if (neighbors[i] != node && j < newNeighbors.Length)
			{
				newNeighbors[j] = neighbors[i];
				j++;
			}
			else
			{
				changePosition = i;
			}
		}

		neighbors = newNeighbors;

		float[] newNeighborDistances = new float[neighborDistances.Length - 1];
		j = 0;
		for (int i = 0; i < neighborDistances.Length; i++)
		{
			if (i != changePosition && j < newNeighborDistances.Length)
			{
				newNeighborDistances[j] = neighborDistances[i];
				j++;
			}
		}

		neighborDistances = newNeighborDistances;
	}

	public void CalculateNeighbors ()
	{
		// Rebuilds all distances from current positions, which covers nodes that moved.
		neighborDistances = new float[neighbors.Length];

		for (int i = 0; i < neighbors.Length; i++)
		{
			neighborDistances[i] = Vector3.Distance(neighbors[i].transform.position, transform.position);
		}
	}

	public void Reset ()
	{
		parent = null;
		h = 0;
		g = 0;
		f = 0;
		_valuesCalculated = false;
		isStart = false;
		isTarget = false;
		isExplored = false;
		isDiscovered = false;
	}

	public bool CalculateValues (PathNode newParent)
	{
		if (newParent)
		{
			int neighborsContainPar = -1;

			for(int i = 0; i < neighbors.Length; i++)
			{
				if (neighbors[i] == newParent)
				{
					neighborsContainPar = i;
				}
			}

			if (neighborsContainPar != -1)
			{
				// The parent must already have a cost: either a non-zero g or the start node.
				if (newParent.g != 0 || newParent.isStart)
				{
					float newG = newParent.g + neighborDistances[neighborsContainPar];
					float newF = newG + h;

					// Example: parent g 3, edge 2 and h 4 give f 9, which replaces an earlier f of
					// 10; an equal or higher f is ignored.
					if (!_valuesCalculated || newF < f)
					{
						g = newG;
						f = newF;
						_valuesCalculated = true;
						parent = newParent;
						// Returning true tells the caller that this node's cost improved.
						return true;
					}
				}
			}
		}

		return false;
	}

	public void Update()
	{
		if (_web && _web.showLines)
		{
			// Web lines are recalculated only when this node has moved since the last check.
			if (transform.position != _lastPosition)
			{
				_lastPosition = transform.position;
				_web.CalculateWebLines();
			}
		}
	}
}
