/*
 * Extends the rock's death by showing the particle object and disabling the linked snake hole.
 */
using UnityEngine;

public class RockCrumble : ChoppableRock {

	public GameObject particles;
	public SnakeHole snakehole;

	public override void OnDeath() {
		base.OnDeath();
		particles.SetActive(true);
		snakehole.enabled = false;
	}
}
