/*
 * Builds a graph from the child PathNode objects and searches it A*-style: the open node with the
 * lowest f is expanded until the target is reached, then parent links are walked back to the
 * start. Start collects and sets up the nodes, then either creates a container for line segments
 * or hides the node boxes. CalculateWebLines and FindPath both use the nodes' isExplored flag, and
 * FindPath replaces the result, openList and closedList fields on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PathWeb : MonoBehaviour
{
	public List<PathNode> nodes;
	public PathNode start;
	public PathNode target;

	public List<PathNode> result;
	public List<PathNode> openList;
	public List<PathNode> closedList;

	public bool findTrigger;
	public Material lineMaterial;

	public bool showLines;
	private GameObject lineWeb;

	public void Start()
	{
		// Every direct child is expected to carry a PathNode; the nodes are appended to whatever
		// the list already holds.
		foreach (var node in transform)
		{
			var n = (node as Transform).GetComponent<PathNode>();
			nodes.Add(n);
			n.Setup();
		}

		if (showLines)
		{
			lineWeb = new GameObject();
			lineWeb.name = "Line Web";
			lineWeb.transform.parent = transform;
		}
		else
		{
			foreach (var nodeBox in GetComponentsInChildren<MeshRenderer>())
			{
				nodeBox.enabled = false;
			}
		}
	}

	public void CalculateWebLines()
	{
		if (!showLines) { return; }

		foreach (var lineObject in lineWeb.transform)
		{
			Destroy((lineObject as Transform).gameObject);
		}

		foreach (var node in nodes)
		{
			node.Reset();
		}

		foreach (var node in nodes)
		{
			// isExplored marks nodes whose lines are already drawn, so each neighbor pair gets one
			// segment: the pair is skipped when the neighbor was handled earlier as the outer
			// node.
			if (node.isExplored) { continue; }
			node.isExplored = true;
			foreach (var neighbor in node.neighbors)
			{
				if (neighbor.isExplored) { continue; }
				GameObject segment = new GameObject();
				segment.name = "Line Segment";
				segment.transform.parent = lineWeb.transform;
				var line = segment.AddComponent<NodeLine>();
				line.node1 = node;
				line.node2 = neighbor;
				line.Setup();
				line.lineRenderer.material = lineMaterial;
			}
		}
	}

	public void Update()
	{
		// One-shot trigger: the flag is cleared before the search, so setting it runs FindPath
		// once per set.
		if (findTrigger)
		{
			findTrigger = false;
			FindPath(start, target);
		}
	}

	public List<PathNode> FindPath(PathNode startNode, PathNode targetNode)
	{
		if (showLines)
		{
			var startBox = startNode.GetComponent<MeshRenderer>();
			var targetBox = targetNode.GetComponent<MeshRenderer>();
			if (startBox && targetBox)
			{
				foreach (var node in nodes)
				{
					node.GetComponent<MeshRenderer>().material.color = Color.white;
				}
				startBox.material.color = Color.green;
				targetBox.material.color = Color.blue;
			}
		}

		result = new List<PathNode>();
		openList = new List<PathNode>();
		closedList = new List<PathNode>();
		foreach (var node in nodes)
		{
			node.PrepareForPathfinding(startNode, targetNode);
		}
		
		openList.Add(startNode);
		bool foundPath = false;
		while (!foundPath && openList.Count > 0)
		{
			// OrderBy is a stable sort, so among nodes with equal f the one added earliest is
			// expanded first.
			openList = openList.OrderBy(p => p.f).ToList();
			var n = openList[0];
			closedList.Add(n);
			openList.RemoveAt(0);
			if (n == targetNode)
			{
				foundPath = true;
				
				var currentNode = n;
				if (showLines)
				{
					foreach (var lineObject in lineWeb.transform)
					{
						var line = (lineObject as Transform).GetComponent<NodeLine>();
						if (line)
						{
							line.lineRenderer.material.color = Color.white;
						}
					}
				}
				// Walks parent links from the target to the node with no parent; result is built
				// target-first and reversed below, so it runs start to target. If the open list
				// empties first, result stays empty.
				bool foundOrigin = false;
				while (!foundOrigin)
				{
					result.Add(currentNode);
					if (currentNode.parent)
					{
						if (showLines)
						{
							foreach (var lineObject in lineWeb.transform)
							{
								var line = (lineObject as Transform).GetComponent<NodeLine>();
								if (line)
								{
									if ((currentNode == line.node1 && currentNode.parent == line.node2) || (currentNode == line.node2 && currentNode.parent == line.node1))
									{
										line.lineRenderer.material.color = Color.red;
									}
								}
							}
						}
						currentNode = currentNode.parent;
					}
					else
					{
						foundOrigin = true;
					}
				}
				result.Reverse();
				break;
			}
			Explore(n);
		}
		return result;
	}

	public void Explore(PathNode node)
	{
		foreach (var n in node.neighbors)
		{
			// Explored or inactive neighbors are skipped; a neighbor enters the open list only
			// once, and only when CalculateValues returns true.
			if (n.isExplored || !n.gameObject.activeInHierarchy) { continue; }
			if (n.CalculateValues(node) && !n.isDiscovered)
			{
				n.isDiscovered = true;
				openList.Add(n);
			}
		}

		node.isDiscovered = true;
		node.isExplored = true;
	}
}
