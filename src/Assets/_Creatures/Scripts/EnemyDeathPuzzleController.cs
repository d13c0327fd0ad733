using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Waits until every listed enemy reaches the Dead action, then runs the configured callbacks once.
/// </summary>
public class EnemyDeathPuzzleController : MonoBehaviour {
    public Enemy[] enemies;
    public List<EventDelegate> callMethods = new List<EventDelegate>();

    private void Start() {
        // With no enemies assigned in the inspector, it watches every Enemy found among its
        // children.
        if (enemies.Length == 0) {
            enemies = GetComponentsInChildren<Enemy>();
        }
        StartCoroutine(CheckForEnemyDeaths());
    }

    /// <summary>
    /// Despite its name, allDead is true while some enemy is still not Dead; the check repeats once
    /// a second. With an empty array it runs one pass, waits a second and then fires the callbacks.
    /// </summary>
    private IEnumerator CheckForEnemyDeaths() {
        var allDead = true;
        while (allDead) {
            allDead = false;
            foreach (var enemy in enemies) {
                if (enemy.currentAction != CreatureAction.Dead) {
                    allDead = true;
                    break;
                }
            }
            yield return new WaitForSeconds(1f);
        }
        if (callMethods != null && callMethods.Count > 0) {
            EventDelegate.Execute(callMethods);
        }
    }
}
