/*
 * Marks a collider and renderer pair as freezable. OnIced only sets iced, which subclasses
 * override or poll in order to react.
 */
using UnityEngine;

public class IceableBounds : MonoBehaviour
{
	public bool iced;

	public Collider collider;

	public new Renderer renderer;

	protected virtual void Awake()
	{
		collider = GetComponent<Collider>();
		renderer = GetComponent<Renderer>();
	}

	public virtual void OnIced()
	{
		iced = true;
	}
}
