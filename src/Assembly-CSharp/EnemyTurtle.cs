using UnityEngine;

// A walking enemy carrying a hard shell on its back. While the shell is whole the turtle
// shrugs off every hit; the shell (ChoppableTurtleBack) must be chopped first, which calls
// ShellBroken and leaves the turtle soft for the rest of its life.
public class EnemyTurtle : EnemyMoving
{
	private bool _shellBroken;

	public void ShellBroken()
	{
		_shellBroken = true;
	}

	public override bool Hurt(float amount = 1, DamageSource damageSource = DamageSource.Generic, KnockBack knockBack = null)
	{
		if (!_shellBroken)
		{
			return false;
		}
		return base.Hurt(amount, damageSource, knockBack);
	}
}
