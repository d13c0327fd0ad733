/*
 * Runs a chest enemy that stays dormant until unlocked, then wakes and attacks.
 */
using System.Collections;
using UnityEngine;

public class EnemyMimicChest : EnemyMoving {
    public bool unlocked;
    public bool canMove;
    public DamagePlayerTrigger damagePlayerTrigger;

    /// <summary>
    /// unlocked is set inside WakeUp before its first yield, so repeated calls start only one
    /// wake-up.
    /// </summary>
    public void Unlock() {
        if (!unlocked) {
            StartCoroutine(WakeUp());
        }
    }

    public IEnumerator WakeUp() {
        unlocked = true;
        // Waits for a Frozen state to end before the wake animation plays.
        while (currentAction == CreatureAction.Frozen) {
            yield return null;
        }
        animator.SetTrigger("Appear");
        yield return new WaitForSeconds(1f);
        damagePlayerTrigger.gameObject.SetActive(true);
        currentAction = CreatureAction.Chasing;
        canMove = true;
    }

    /// <summary>
    /// A locked mimic skips all attack logic.
    /// </summary>
    public override void UpdateAttack() {
        if (!unlocked) {
            return;
        }
        base.UpdateAttack();
    }

    public override bool Die() {
        if (base.Die()) {
            animator.SetTrigger("Die");
            damagePlayerTrigger.enabled = false;
            damagePlayerTrigger.gameObject.SetActive(false);
            return true;
        }
        return false;
    }
}
