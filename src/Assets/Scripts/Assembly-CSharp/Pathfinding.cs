/*
 * Finds a walkable route on a square grid that is laid out around the object's position and grows
 * as the search reaches its edges. GetPath resets all search state, seeds the origin cell and
 * repeatedly expands the open cell with the lowest f until a cell within gridStep of the target is
 * reached, the open list empties, or calculationLimit expansions have run. Cells are created on
 * demand by NodeAtIndex through Expand. Blocking is tested with a sphere overlap and sweep plus a
 * water check. A found route is walked back through parent indices, then thinned by
 * SimplifyMovementList.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class PathfindingComponent : MonoBehaviour
{
	public float gridStep = 1f;
	public int calculationLimit = 100;
	public LayerMask collisionMask;
	public Collider collisionBounds;
	public float toleranceModifier;

	/// <summary>
	/// Radius and height of the swept sphere, taken from the collision bounds in Start.
	/// </summary>
	private float _collisionRadius = 1f;
	private float _collisionHeight = 1f;
	private List<Vector3> _movePoints = null;
	private Vector3 _target;
	private bool _foundPath = false;
	private bool _foundResult = false;
	private Vector3 _startPosition;

	private List<Vector2> _openIndices = new List<Vector2>();
	/// <summary>
	/// Columns indexed by storage x, each a list indexed by storage y. A cell's listIndex is its
	/// grid coordinate relative to the start, and _indexOffset converts it to storage indices after
	/// the grid grows to the left or bottom.
	/// </summary>
	private List<List<Node>> _nodes;
	private Vector2 _indexOffset = new Vector3(0, 0);
	private Node _goalNode;
	private int _exploreCounter = 0;

	public Transform numberText;
	public Collider collider;

	private void Start()
	{
		collider = GetComponent<Collider>();
		if (!collisionBounds)
		{
			collisionBounds = GetComponentInChildren<CapsuleCollider>();
		}
		if (!collisionBounds)
		{
			collisionBounds = GetComponentInChildren<Collider>();
		}
		// A capsule supplies radius and height directly; any other collider uses its world bounds
		// extents instead.
		var casted = collisionBounds as CapsuleCollider;
		if (casted)
		{
			_collisionRadius = casted.radius + toleranceModifier;
			_collisionHeight = casted.height;
		}
		else
		{
			_collisionRadius = collisionBounds.bounds.extents.x + toleranceModifier;
			_collisionHeight = collisionBounds.bounds.extents.y;
		}
	}

	public Queue<Vector3> GetPath(Vector3 target)
	{
		_target = target;
		_foundPath = false;
		_foundResult = false;
		_exploreCounter = 0;

		_startPosition = transform.position;
		_movePoints = new List<Vector3>();
		_openIndices = new List<Vector2>();
		_indexOffset = new Vector3(0, 0);
		_goalNode = null;

		_nodes = new List<List<Node>>();
		List<Node> initialList = new List<Node>();
		var currentPos = new Vector2(0, 0);
		// Grid coordinate (i, j) maps to world (start.x + i*gridStep, start.y, start.z +
		// j*gridStep); with gridStep 1 and start (10,0,5), cell (2,-1) lies at (12,0,4).
		var worldPos = new Vector3(currentPos.x * gridStep + _startPosition.x, _startPosition.y, currentPos.y * gridStep + _startPosition.z);
		initialList.Add(new Node(currentPos, worldPos, _target));
		_nodes.Add(initialList);
		_nodes[0][0].discovered = true;
		
		_openIndices.Add(new Vector2(0, 0));
		// Returns null both when no route exists and when calculationLimit expansions pass without
		// reaching the goal.
		while (!_foundResult && _exploreCounter < calculationLimit)
		{
			ExploreNextNode();
			_exploreCounter++;
		}
		if (_foundPath)
		{
			return new Queue<Vector3>(_movePoints);
		}
		return null;
	}

	private void ExploreNextNode()
	{
		if (_openIndices.Count > 0)
		{
			var nextNode = NodeAtIndex(_openIndices[0]);
			float lowestF = nextNode.f;
			// Linear scan for the lowest f; on ties the earliest open entry wins.
			for (int i = 1; i < _openIndices.Count; ++i)
			{
				var node = NodeAtIndex(_openIndices[i]);
				if (node.f < lowestF)
				{
					nextNode = node;
					lowestF = nextNode.f;
				}
			}
			ExploreNode(nextNode);
		}
		else
		{
			_foundPath = false;
			_foundResult = true;
		}
	}

	private void ExploreNode(Node n)
	{
		if (!n.discovered)
		{
			n.discovered = true;
		}
		if (!n.explored)
		{
			// The origin cell is never tested, so the search can still start when the object's own
			// position overlaps something.
			if (n.listIndex != Vector2.zero && CheckCollisionAtPoint(n))
			{
				//Obstacle
			}
			else
			{
				// Reaching any cell within gridStep of the target ends the search.
				if (n.h > gridStep)
				{
					var nodes = GetNeighbors(n);
					foreach (var node in nodes)
					{
						if (!node.discovered)
						{
							node.SetParentNode(n);
							_openIndices.Add(node.listIndex);
						}
					}
				}
				else //goal
				{
					_goalNode = n;
					_foundPath = true;
					_foundResult = true;
					_movePoints = new List<Vector3>();
					_movePoints.Add(_target);
					var currentNode = _goalNode;
					bool foundOrigin = false;
					// The list becomes target, goal cell, parents..., origin, then is reversed. A
					// parentIndex of zero marks the origin as the parent, which ends the walk.
					while (!foundOrigin)
					{
						_movePoints.Add(currentNode.worldPosition);
						if (currentNode.parentIndex == Vector2.zero)
						{
							_movePoints.Add(NodeAtIndex(0, 0).worldPosition);
							_movePoints.Reverse();
							SimplifyMovementList();
							foundOrigin = true;
						}
						else
						{
							currentNode = NodeAtIndex(currentNode.parentIndex);
						}
					}
				}
			}
			n.explored = true;
			_openIndices.Remove(n.listIndex);
		}
		else
		{
			if (_openIndices.Contains(n.listIndex))
			{
				_openIndices.Remove(n.listIndex);
			}
		}
	}

	private void SimplifyMovementList()
	{
		// Removes a point whenever the points on either side of it can be joined without
		// collision; for [A,B,C,D,E], if B to D is clear C goes and B to E is tested next. Points
		// 0 and 1 and the final target are never removed.
		int index = 2;
		int count = _movePoints.Count;
		while (index < count - 1)
		{
			if (!CheckCollisionBetweenPoints(_movePoints[index - 1], _movePoints[index + 1]))
			{
				_movePoints.RemoveAt(index);
				count = _movePoints.Count;
			}
			else
			{
				++index;
			}
		}
	}

	private Node[] GetNeighbors(Node n)
	{
		List<Node> neighbors = new List<Node>();
		foreach (var dir in new List<Vector2>() {
			new Vector2(-1, 0),
			new Vector2(0, 1),
			new Vector2(1, 0),
			new Vector2(0, -1),
			new Vector2(-1, 1),
			new Vector2(1, 1),
			new Vector2(1, -1),
			new Vector2(-1, -1)})
		{
			var node = NodeAtIndex(dir + n.listIndex);
			// Looking a neighbor up creates missing cells. Moves out of the origin are not
			// collision-tested; all other moves must be clear.
			if (n.listIndex == Vector2.zero || !CheckCollisionBetweenPoints(n, node))
			{
				neighbors.Add(node);
			}
		}
		return neighbors.ToArray();
	}
	
	private Node NodeAtIndex(Vector2 pos)
	{
		return NodeAtIndex((int)pos.x, (int)pos.y);
	}

	/// <summary>
	/// Negative storage indices add columns or rows in front and shift the offset. From a single
	/// cell, (-1,0) runs Expand(0), the offset becomes (1,0) and x becomes 0, so _nodes[0][0] is
	/// returned with listIndex (-1,0).
	/// </summary>
	private Node NodeAtIndex(int x, int y)
	{
		x += (int)_indexOffset.x;
		y += (int)_indexOffset.y;
		while (x < 0)
		{
			Expand(0);
			++x;
		}
		while (x >= _nodes.Count)
		{
			Expand(2);
		}
		while (y >= _nodes[x].Count)
		{
			Expand(1);
		}
		while (y < 0)
		{
			Expand(3);
			++y;
		}
		return _nodes[x][y];
	}

	private bool CheckCollisionAtPoint(Node n)
	{
		return CheckCollisionAtPoint(n.worldPosition);
	}

	private bool CheckCollisionAtPoint(Vector3 point)
	{
		// The point counts as blocked near water, or when a sphere sweep starting 5 units above it
		// and running downward for half the collision height hits something.
		float checkRadius = collisionBounds.bounds.extents.x + toleranceModifier / 2f;

		bool isTouchingWater = Liquids.instance && Liquids.instance.IsAdjacentToWater(point, checkRadius);
		if (isTouchingWater)
		{
			return true;
		}

		return CheckCollisionFromRay(new Ray(
			point + Vector3.up * 5f, Vector3.down), _collisionHeight / 2f);
	}

	private bool CheckCollisionBetweenPoints(Node start, Node end)
	{
		return CheckCollisionBetweenPoints(start.worldPosition, end.worldPosition);
	}

	private bool CheckCollisionBetweenPoints(Vector3 start, Vector3 end)
	{
		float checkRadius = collisionBounds.bounds.extents.x + toleranceModifier / 2f;

		if (Liquids.instance)
		{
			// Water is checked with the body radius at the start, and with a fixed radius of 4 at
			// the end and the midpoint.
			if (Liquids.instance.IsAdjacentToWater(start, checkRadius) ||
				Liquids.instance.IsAdjacentToWater(end, 4f) ||
				Liquids.instance.IsAdjacentToWater(Vector3.Lerp(start, end, 0.5f), 4f))
			{
				return true;
			}
		}

		return CheckCollisionFromRay(new Ray(start, end - start), Vector3.Distance(start, end));
	}

	private bool CheckCollisionFromRay(Ray r, float distance)
	{
		// The overlap test catches blockers at the ray origin and the sweep catches them along the
		// path; in both, this object's collider and triggers are ignored.
		var overlappers = Physics.OverlapSphere(r.origin, _collisionRadius, collisionMask);
		for (int i = 0; i < overlappers.Length; ++i)
		{
			if (overlappers[i] != collider && !overlappers[i].isTrigger)
			{
				return true;
			}
		}
		foreach (var hit in Physics.SphereCastAll(r, _collisionRadius, distance, collisionMask))
		{
			if (hit.collider != collider && !hit.collider.isTrigger)
			{
				return true;
			}
		}
		return false;
	}

	private void Expand(int direction)
	{
		Vector2 expandNodeIndex;
		switch (direction)
		{
			case 0: //left side
				var newList = new List<Node>();
				// The new column sits one step left of the current first column and spans the same
				// y range.
				expandNodeIndex = _nodes[0][0].listIndex;
				expandNodeIndex -= new Vector2(1, 0);
				for (int i = 0; i < _nodes[0].Count; ++i)
				{
					var newPos = new Vector2(expandNodeIndex.x, expandNodeIndex.y + i);
					var worldPos = new Vector3(newPos.x * gridStep + _startPosition.x, _startPosition.y, newPos.y * gridStep + _startPosition.z);
					newList.Add(new Node(newPos, worldPos, _target));
				}
				_nodes.Insert(0, newList);
				_indexOffset += new Vector2(1, 0);
				break;
			case 1: //top side
				expandNodeIndex = _nodes[0][_nodes[0].Count - 1].listIndex;
				expandNodeIndex += new Vector2(0, 1);
				for (int i = 0; i < _nodes.Count; ++i)
				{
					var newPos = new Vector2(expandNodeIndex.x + i, expandNodeIndex.y);
					var worldPos = new Vector3(newPos.x * gridStep + _startPosition.x, _startPosition.y, newPos.y * gridStep + _startPosition.z);
					_nodes[i].Add(new Node(newPos, worldPos, _target));
				}
				break;
			case 2: //right side
				var newList2 = new List<Node>();
				expandNodeIndex = _nodes[_nodes.Count - 1][0].listIndex;
				expandNodeIndex += new Vector2(1, 0);
				for (int i = 0; i < _nodes[0].Count; ++i)
				{
					var newPos = new Vector2(expandNodeIndex.x, expandNodeIndex.y + i);
					var worldPos = new Vector3(newPos.x * gridStep + _startPosition.x, _startPosition.y, newPos.y * gridStep + _startPosition.z);
					newList2.Add(new Node(newPos, worldPos, _target));
				}
				_nodes.Add(newList2);
				break;
			case 3: //bottom side
				expandNodeIndex = _nodes[0][0].listIndex;
				expandNodeIndex -= new Vector2(0, 1);
				for (int i = 0; i < _nodes.Count; ++i)
				{
					var newPos = new Vector2(expandNodeIndex.x + i, expandNodeIndex.y);
					var worldPos = new Vector3(newPos.x * gridStep + _startPosition.x, _startPosition.y, newPos.y * gridStep + _startPosition.z);
					_nodes[i].Insert(0, new Node(newPos, worldPos, _target));
				}
				// Inserting at the front of every column shifts storage y, so the offset
				// compensates.
				_indexOffset += new Vector2(0, 1);
				break;
		}
	}
}

public class Node
{
	public Vector3 worldPosition;
	public Vector2 listIndex;
	public Vector2 parentIndex;

	public bool discovered;
	public bool explored;
	public float h;
	public float g;

	public Node(Vector2 listPos, Vector3 worldPos, Vector3 goalPoint)
	{
		listIndex = listPos;
		worldPosition = worldPos;
		h = Vector3.Distance(worldPosition, goalPoint);
	}

	public float f
	{
		get { return g + h; }
	}

	/// <summary>
	/// Only cells not yet explored are changed; the new parent is taken when the cell is
	/// undiscovered, has g of zero, or the route through n costs less.
	/// </summary>
	public bool SetParentNode(Node n)
	{
		if (!explored)
		{
			var newG = GetCostFromNode(n) + n.g;
			if (!discovered || g == 0f || newG < g)
			{
				g = newG;
				parentIndex = n.listIndex;
				if (!discovered)
				{
					discovered = true;
				}
			}
		}
		return false;
	}

	public float GetCostFromNode(Node n)
	{
		return Vector3.Distance(worldPosition, n.worldPosition);
	}
}
