/*
 * Hurts whatever stays inside the trigger, on every physics step while they overlap. The player
 * also gets an optional knockback impulse. Ink enemies with a Creature component are hurt and
 * receive the knockback settings.
 */
using UnityEngine;

public class DamageCreatureTrigger : MonoBehaviour
{
    public float damage;
    public DamageSource damageSource;
    public KnockBack knockBack;

    private void HitPlayer()
    {
        Player.instance.Hurt(damage, damageSource);

        if (knockBack != null && knockBack.active)
        {
            Vector3 knockBackVector;
            if (knockBack.useVectorToTarget)
            {
                // The direction runs either from the trigger to the player or along a fixed
                // vector. It is normalized and scaled by force * 10, so force 2 gives an impulse
                // of 20 before any Y suppression shortens it.
                knockBackVector = (Player.instance.transform.position - transform.position).normalized * knockBack.force * 10f;
            }
            else
            {
                knockBackVector = knockBack.direction.normalized * knockBack.force * 10f;
            }

            if (knockBack.supressY)
            {
                knockBackVector.y = 0;
            }
            Player.instance.rigidbody.AddForce(knockBackVector, ForceMode.Impulse);
        }
    }

	public virtual void OnTriggerStay (Collider other)
	{
		if (other.tag == "Player")
		{
			HitPlayer();
		}
        else if (other.tag == "InkEnemy")
        {
            Creature c = other.GetComponent<Creature>();
            if (c)
            {
                c.Hurt(damage, damageSource, knockBack);
            }
        }
	}
}
