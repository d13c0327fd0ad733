/*
 * A damage zone that, on each physics step an object stays inside it, hurts tagged "InkEnemy"
 * enemies and hurts the player while Player.evil is set. On each such hit it makes a nearby
 * TreeBehavior Zap. Start takes the damage from that tree's glowDamage when a tree is found, and
 * otherwise keeps the inspector value.
 */
using UnityEngine;

public class InkDestroy : MonoBehaviour
{
    public TreeBehavior tree;

    public float damage = 4;

    void Start()
    {
        if (transform.parent)
        {
            // Searches the parent's whole subtree, so the tree may be a sibling, this object or
            // any child.
            tree = transform.parent.GetComponentInChildren<TreeBehavior>();

            if (tree)
            {
                damage = tree.glowDamage;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "InkEnemy")
        {
            Enemy enemy = other.gameObject.GetComponent<Enemy>();
       
            // The tree zaps only when Hurt reports that the damage was applied.
            if (enemy && enemy.Hurt(damage, DamageSource.InkDestroy, null))
            {
                if (tree)
                {
                    tree.Zap();
                }
            }
        }

        // OnTriggerStay repeats each physics step, so the player keeps taking damage for as long
        // as they overlap the zone.
        if (other.tag == "Player" && Player.evil)
        {
            other.gameObject.GetComponent<Player>().Hurt(damage, DamageSource.InkDestroy);
            if (tree)
            {
                tree.Zap();
            }
        }
    }
}
