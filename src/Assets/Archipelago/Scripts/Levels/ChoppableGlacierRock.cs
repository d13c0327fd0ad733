/*
 * A destructible rock that, when chopped to death, plays its death animations, flies its sword
 * pencil through the air to the player and then starts the glacier ride. Setup keeps the animators
 * and the sword's collider off until they are needed. OnInteraction wakes the animators on the
 * first hit and passes them the health fraction. OnDeath starts the sword arc, which Update moves
 * frame by frame, and starts the StartFlow coroutine. StartFlow holds the player still until the
 * save data lists the Sword pencil, no cutscene is playing and time runs at normal speed, then
 * hands control to the glacier.
 */
using UnityEngine;
using System.Collections;

public class ChoppableGlacierRock : InteractableDestructable {

	public Glacier glacier;
	public CollectPencil swordPencil;

	public Animator[] animators;
	private bool _animsActive = false;

	private Quaternion _swordStartRotation;
	private Vector3 _swordStartPosition;
	private float _spitSwordCounter = 0f;
	private bool _spitSword = false;
	private float _spitSwordTime = 0.75f;


	public override void Setup() {
		base.Setup();
		foreach(var animator in animators) {
			animator.enabled = false;
		}
		if (swordPencil) {
			// Keeps the sword from being collected before the rock dies; Update turns the collider
			// back on when the arc ends.
			swordPencil.collider.enabled = false;
		}
	}

	public override void Update () {
		base.Update();
		if(_spitSword) {
			_spitSwordCounter += Time.deltaTime;
			// _a runs from 0 to just over 1 across the 0.75 second arc; Lerp clamps it, so the
			// last frame lands exactly on the player.
			float _a = _spitSwordCounter / _spitSwordTime;
			swordPencil.transform.rotation = Quaternion.Lerp(_swordStartRotation, Quaternion.identity, _a);
			Vector3 _p = Vector3.Lerp(_swordStartPosition, Player.instance.transform.position, _a);
			// Adds a hump that is 0 at both ends and peaks at 5 units halfway through, at 0.375
			// seconds.
			_p.y += Mathf.Sin(_a * Mathf.PI) * 5f;
			swordPencil.transform.position = _p;
			if(_spitSwordCounter > _spitSwordTime) {
				if (swordPencil) {
					swordPencil.collider.enabled = true;
					swordPencil.OnCollect();
				}
				_spitSword = false;
			}
		}
	}

	public IEnumerator StartFlow() {
		Player.instance.DisableMovement();
		bool _waiting = true;
		while(_waiting) {
			// Time.timeScale must be exactly 1, so a paused or slowed game keeps the loop waiting.
			_waiting = MainCamera.instance.inCutscene || !SaveGameManager.instance.saveData.collectedPencils.Contains(DrawingType.Sword) || Time.timeScale != 1f;
			if(!MainCamera.instance.inCutscene && Player.instance.allowMovement) {
				Player.instance.DisableMovement();
			}
			yield return null;
		}
		yield return new WaitForSeconds(0.75f);
		Player.instance.DisableMovement();
		glacier.StartFlow();
	}

	public override void OnDeath ()
	{
		base.OnDeath ();
		StartCoroutine(SetDeathAnimations());
		foreach (var _c in GetComponentsInChildren<Collider>()) {
			_c.enabled = false;
		}
		SetColor(Color.white);
		if (swordPencil) {
			_spitSword = true;
			_spitSwordCounter = 0f;
			_swordStartPosition = swordPencil.transform.position;
			_swordStartRotation = swordPencil.transform.rotation;
		}
		StartCoroutine(StartFlow());
	}

	public IEnumerator SetDeathAnimations() {
		yield return new WaitForEndOfFrame ();
		foreach(var anim in _animators) {
			if (anim) {
				anim.SetBool("Dead", true); 
			}
		}

	}
	
	public override void OnInteraction() {
		base.OnInteraction ();
		foreach(var animator in animators) {
			if(!_animsActive) {
				animator.enabled = true;
			}
			// Below 15% health a hit snaps health to zero, so the animator sees 0: with maxHealth
			// 100 and 10 left, 0.1 < 0.15 gives 0.
			float _p = _hp / maxHealth;
			if (_p < 0.15f) {
				_hp = 0f;
			}
			animator.SetFloat("HP", _hp / maxHealth);
			animator.SetTrigger("Hit");
		}
		if(!_animsActive) {
			_animsActive = true;
		}
	}
}
