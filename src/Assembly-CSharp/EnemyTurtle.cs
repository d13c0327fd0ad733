using UnityEngine;

// A walking enemy carrying a hard shell on its back. While the shell is whole the turtle
// shrugs off every hit; the shell (ChoppableTurtleBack) must be chopped first, which calls
// ShellBroken and leaves the turtle soft and slower for the rest of its life.
public class EnemyTurtle : EnemyMoving
{
	[Header("Turtle")]
	public float brokenShellSpeedMod = 0.6f;
	public AudioClip shellBreakSound;

	private bool _shellBroken;

	public void ShellBroken()
	{
		if (_shellBroken)
		{
			return;
		}
		_shellBroken = true;
		_originalSpeed *= brokenShellSpeedMod;
		speed *= brokenShellSpeedMod;

		if (_audioSource && shellBreakSound)
		{
			_audioSource.PlayOneShot(shellBreakSound);
		}

		// Losing the shell makes it stop mid-attack and take stock of the player.
		_attackTimer = 0f;
		_attackCooldownTimer = attackCooldown;
		if (animator)
		{
			animator.SetBool("Attacking", false);
		}
		if (_swordable)
		{
			_swordable.enableInteraction = true;
		}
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
