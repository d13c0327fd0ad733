using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss that stays inactive until WaitForSpawn finishes, then chases the player, charges when in
/// attack range and dodges sword hits outside a charge.
/// </summary>
public class DragonBoss : Enemy
{

	[Header("Dragon Boss")]
	public Transform head;

	public bool hasSpawned = false;

	public InkTendrils tendrils;

	public float speed = 3F;

	public bool justChangedFacing = false;

	private bool _doNotDodge = false;
	private BoxCollider _interactableBounds;

	protected override void Start()
	{
		// Disable interactable bounds collider and start
		_interactableBounds = GetComponentInChildren<InteractableBounds>().GetComponent<BoxCollider>();
		// Stays off until the spawn sequence ends, when WaitForSpawn turns it back on.
		_interactableBounds.enabled = false;
		base.Start();
	}
	
	public override IEnumerator WaitForSpawn(float time)
	{
		_spawning = true;
        
        // Show tendrils
        if (tendrils) tendrils.Show();

        // Start cinematic, set boss music
        MainCamera.instance.StartCinematic(head);
        MusicController.instance.QueueMusic(MusicQueue.Boss);

		// Play appear animation
		animator.SetTrigger("Spawn");

		// Wait for time to pass
		yield return new WaitForSeconds(time + 1F);

		// End cinematic
		MainCamera.instance.EndCinematic();

		_spawning = false;

		// Set proper state
		hasSpawned = true;

		// Enable colliders and set action
		attackTrigger.gameObject.SetActive(true);
		damageTrigger.gameObject.SetActive(true);
		currentAction = CreatureAction.Chasing;

		// Enable info billboard
		GetComponentInChildren<Billboard>().enabled = true;
		
		// Enable interactable bounds collider
		_interactableBounds.enabled = true;

		// Remember the player's health to detect damage
		_playerHealthLimit = Player.instance.health;
    }

	protected override void UpdateAlive()
	{

        // Make sure we can move
        if (!hasSpawned || currentAction == CreatureAction.Attack1 || 
		    currentAction == CreatureAction.Fleeing || health <= 0F) 
			return;

		// Get direction to the player
		Vector3 dir = (Player.instance.transform.position - attackTrigger.transform.position);
		Vector3 normalizedDir = dir.normalized;
		// Beyond 15 units the speed grows by the excess distance: with speed 3 at distance 20 it
		// moves at 3 + 5 = 8 units per second.
		float distanceFromPlayer = dir.magnitude;

		// Apply speed
		float speed = distanceFromPlayer > 15F ? this.speed + distanceFromPlayer - 15F : this.speed;

		// Set the velocity
		transform.position += normalizedDir * Time.deltaTime * speed;
		
		// Face the player if not facing them
		if (!justChangedFacing)
		{
			float distX = Player.instance.transform.position.x - attackTrigger.transform.position.x;
			// A positive x scale with the player to the right (or negative with the player to the
			// left) means facing away, so flip.
			if ((distX > 0F && transform.localScale.x > 0F) ||
			    (distX < 0F && transform.localScale.x < 0F))
			{
				Vector3 localScale = transform.localScale;
				localScale.x = -localScale.x;
				transform.localScale = localScale;
				// Blocks another flip for 2 seconds so the boss does not flicker while the player
				// stays near its x position.
				StartCoroutine(JustFaced());
			}
		}

		// Attack the player if in range
		if (attackTrigger.playerIsPresent)
		{
			justChangedFacing = false;
			// This also cancels JustFaced, which is why the flag is cleared by hand first.
			StopAllCoroutines();
			StartCoroutine(Attack());
		}

		// Track whether the player has taken damage
		if (Player.instance.health > _playerHealthLimit)
		{
			_playerHealthLimit = Player.instance.health;
		}
		if (Player.instance.health < _playerHealthLimit)
		{
			_playerDamaged = true;
		}

	}

	public void LateUpdate()
	{
		// Runs after this frame's movement, including coroutine moves, and keeps the boss from
		// going below y = -2.
		if (transform.position.y < -2F)
		{
			Vector3 posit = transform.position;
			posit.y = -2F;
			transform.position = posit;
		}
	}

	private IEnumerator JustFaced()
	{
		// Wait period where dragon won't face player again
		justChangedFacing = true;
		yield return new WaitForSeconds(2F);
		justChangedFacing = false;
	}

	private float _playerHealthLimit;
	private bool _playerDamaged;
	
	private IEnumerator Attack()
	{
		// Set attack flags
		currentAction = CreatureAction.Attack1;

		// Calculate charge vectors
		float time = 0F;
		float timeToCharge = 0.5F;
		Vector3 dir = (Player.instance.transform.position - damageTrigger.transform.position).normalized;
		if ((dir.x > 0F && transform.localScale.x > 0F) || (dir.x < 0F && transform.localScale.x < 0F))
		{
			Vector3 lsc = transform.localScale;
			lsc.x = -lsc.x;
			transform.localScale = lsc;
		}

		float facedPlayerDist = Mathf.Sign(Player.instance.transform.position.x - damageTrigger.transform.position.x);
		float chargeDist = facedPlayerDist;
		float intendedChargeDist = Mathf.Sign(dir.x);
		
		while (facedPlayerDist != intendedChargeDist)
		{
			
			// Fly to get closer to the player
			transform.position += (Vector3.right * chargeDist * 15F * Time.deltaTime);
			facedPlayerDist = Mathf.Sign(Player.instance.transform.position.x - damageTrigger.transform.position.x);

			// Wait
			yield return null;

		}
		
		// Charge at the player
		bool hitPlayer = false;
		
		// Store starting height
		float prevHealthLimit = transform.position.y;
		// Sword hits are taken as normal damage from here until the boss has risen back up.
		_doNotDodge = true;
		yield return new WaitForSeconds(0.25F);
		animator.SetTrigger("Charge");
		while (time < timeToCharge)
		{
			// Charge
			time += Time.deltaTime;
			transform.position += dir * Time.deltaTime * 18F;

			// Check if we need to hurt the player
			if (!hitPlayer && time > 0.25F && damageTrigger.playerIsPresent)
			{
				hitPlayer = true;
				Player.instance.Hurt(0.5f, DamageSource.Generic);
			}

			// Wait
			yield return null;
		}

		// Move back up
		Vector3 tooHighPoint = transform.position;
		tooHighPoint.x += dir.x < 0F ? -10 : 10;
		// The boss rises to 6 above its pre-charge height and 10 along the charge direction, and
		// stops within 2 units of that point.
		tooHighPoint.y = prevHealthLimit + 6F;
		float dist = Vector3.Distance(transform.position, tooHighPoint);
		while (dist > 2F)
		{
			// Go up
			transform.position = Vector3.MoveTowards(transform.position, tooHighPoint, 15F * Time.deltaTime);
			
			// Wait
			yield return null;

			dist = Vector3.Distance(transform.position, tooHighPoint);
		}

		_doNotDodge = false;
		
		// Reset action to idle
		currentAction = CreatureAction.Chasing;

	}

	public override bool Hurt(float amount = 1, DamageSource damageSource = DamageSource.Generic, KnockBack knockBack = null)
	{
		if (damageSource == DamageSource.Sword && !_doNotDodge)
		{
			// This ends any attack or facing delay in progress. Returning false means no damage
			// was applied.
			StopAllCoroutines();
			justChangedFacing = false;
			StartCoroutine(DodgeSword());
			return false;
		}
		return base.Hurt(amount, damageSource, knockBack);
	}

	public override bool Die()
	{
		StartCoroutine(DeathCinematic());
		return base.Die();
	}

	private IEnumerator DodgeSword()
	{
		currentAction = CreatureAction.Fleeing;

		animator.SetTrigger("Dodge");

		Vector3 dest = transform.position;
		// Moves opposite to the facing direction and upward, at 20 units per second for 1 second.
		dest.x += transform.localScale.x > 0F ? 10 : -10;
		dest.y += 6;
		Vector3 dir = (dest - transform.position).normalized;

		float time = 1F;

		while (time > 0F)
		{

			// Withdraw
			time -= Time.deltaTime;
			transform.position += dir * Time.deltaTime * 20F;

			// Wait
			yield return null;

		}
		
		// End dodge
		currentAction = CreatureAction.Chasing;

	}
	
	private IEnumerator DeathCinematic()
	{
		
		// DEFEATED
		MainCamera.instance.StartCinematic(head);
		MusicController.instance.DequeueMusic(MusicQueue.Boss);
		
		// Mark as completed
		if (!SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains("Room9Boss")) {
			SaveGameManager.instance.drawnBelowData.completedPuzzles.Add("Room9Boss");
			SaveGameManager.instance.SaveGameData();
		}
		
		// Death scene
		yield return new WaitForSeconds(3F);
		DLCManager.instance.SetMusic();
		MainCamera.instance.EndCinematic();

		// Destroy tendrils
		if (tendrils) tendrils.Hide();

		// Achievement
		if (!_playerDamaged) {
			AchievementService.instance.EarnAchievement(GameAchievement.DrawnBelowDragonBossNoDamage);
		}
		Destroy(gameObject);
		    
	}

}
