/*
 * Hurts the player, with optional knockback, on each physics step the player stays inside this
 * trigger. It uses damage values copied from a parent Enemy when one exists, and skips attacks
 * while that enemy is frozen or being hit.
 */
using UnityEngine;

public class DamagePlayerTrigger : MonoBehaviour 
{
	//////////////////////// MEMBERS ////////////////////////

	// Components.
	public Enemy enemyParent;

	// Exposed attributes.
	public float damage;
	public DamageSource damageSource;
	public KnockBack knockBack;
	public Collider collider;

	//////////////////////// BUILT-IN FUNCTIONS ////////////////////////

	private void Awake()
	{
		collider = GetComponent<Collider>();

		if (!enemyParent)
			enemyParent = GetComponentInParent<Enemy>();

		// When an Enemy is found, its damage, source and knockback replace whatever was set on
		// this trigger in the Inspector.
		if (enemyParent)
		{
			damage = enemyParent.damage;
			damageSource = enemyParent.damageSource;
			knockBack = enemyParent.knockBack;
		}
	}

	//////////////////////// FUNCTIONS ////////////////////////

	void HitPlayer()
	{
		Player.instance.Hurt(damage, damageSource);

		// Add KnockBack.
		if (knockBack != null && knockBack.active == true)
		{
			Vector3 force;
			// The impulse is knockBack.force times 10 along a unit vector; for example, force 2
			// gives an impulse of 20 pushing the player away from this trigger.
			if (knockBack.useVectorToTarget)
				force = (Player.instance.transform.position - transform.position).normalized * knockBack.force * 10.0f;
			else
				force = knockBack.direction.normalized * knockBack.force * 10.0f;

			// Zeroing y after scaling keeps only the horizontal part, so a tilted direction yields
			// a weaker push than force times 10.
			if (knockBack.supressY == true)
				force.y = 0.0f;
			
			Player.instance.rigidbody.AddForce(force, ForceMode.Impulse);
		}
	}

	//////////////////////// EVENTS /////////////////////////

	public virtual void OnTriggerStay(Collider other)
	{
		// This runs on every physics step of overlap, so damage is dealt throughout contact and
		// not only on entry.
		if (other.tag == "Player")
		{
			// Only attack player if not frozen.
			if (!enemyParent || (enemyParent.currentAction != CreatureAction.Frozen && enemyParent.currentAction != CreatureAction.Hit))
			{
				HitPlayer();
			}
		}
	}
}
