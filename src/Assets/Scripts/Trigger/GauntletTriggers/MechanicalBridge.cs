/*
 * Toggles a bridge between two animated states. When on, the bridge disables its blocking collider
 * object; when off, the collider is restored. The _on flag means repeated calls in the same state
 * do nothing.
 */
using UnityEngine;

public class MechanicalBridge : MonoBehaviour
{
	private Animator _animator;
	private Collider _collider;
	private bool _on;

	private void Start()
	{
		// Caches the first Animator and Collider found on this object or its children.
		_animator = GetComponentInChildren<Animator>();
		_collider = GetComponentInChildren<Collider>();
	}

	public void On()
	{
		if (!_on)
		{
			_on = true;
			_animator.SetTrigger("On");
			_collider.gameObject.SetActive(value: false);
		}
	}

	public void Off()
	{
		if (_on)
		{
			_on = false;
			_animator.SetTrigger("Off");
			_collider.gameObject.SetActive(value: true);
		}
	}
}
