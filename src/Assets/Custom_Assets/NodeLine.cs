/*
 * Draws a straight line between two path nodes; Setup needs node1 and node2 assigned and captures
 * their positions only once.
 */
using UnityEngine;

public class NodeLine : MonoBehaviour
{
	public PathNode node1;
	public PathNode node2;
	public LineRenderer lineRenderer;

	public void Setup ()
	{
		lineRenderer = gameObject.AddComponent<LineRenderer>();
		lineRenderer.SetWidth(0.25f, 0.25f);
		lineRenderer.SetVertexCount(2);
		lineRenderer.SetPosition(0, node1.transform.position);
		lineRenderer.SetPosition(1, node2.transform.position);
	}
}
