/*
 * Freezable bounds that, instead of setting iced, forward OnIced to a Creature on the same object
 * or, failing that, on a parent.
 */
using UnityEngine;

public class IceableCreatureBounds : IceableBounds
{
	private Creature _creature;

	protected override void Awake()
	{
		base.Awake();
		_creature = GetComponent<Creature>();
		if (!_creature)
		{
			_creature = GetComponentInParent<Creature>();
		}
	}

	public override void OnIced()
	{
		_creature.OnIced();
	}
}
