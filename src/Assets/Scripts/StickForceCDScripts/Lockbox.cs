/*
 * Interactable box that, once unlocked, either drops its cage or, with no cage assigned, explodes
 * and hurts the player, while its chain rises. Start tints the chain, box and cage with the
 * interactable colour. A box without a cage instead gets a fixed colour, drops its colour
 * requirement and shows the dynamite tell.
 */
using UnityEngine;

/// <summary>
/// 3D lockbox that gets "unlocked" by a LockKey.
/// </summary>
public class Lockbox : InteractableObject {
	public float speed = 0.1f;
	public LockboxCage cage;
	public Renderer boxColor;
	public GameObject chain;
	public bool unlocked;
	public Animator anim;
	public GameObject explosion;
	public GameObject dynamiteTell;
	
	private float _chainTimer;
	private float _chainMomentum;
	private bool _lastUnlocked;
	private Color _color;
	private Collider _collider;
	
	public override void Start () {
		base.Start();
		_collider = GetComponent<Collider>();
		if (interactableColor != EpicColor.None) {
			_color = EpicColors.GetColorFromEnum(interactableColor);
			if (!cage) {
				_color = new Color(0.4627451f, 0.33333334f, 0.2f);
				interactableColor = EpicColor.None;
				dynamiteTell.SetActive(true);
			} else {
				cage.SetColor(_color);
			}
			chain.GetComponent<Renderer>().material.color = _color;
			boxColor.material.color = _color;
		}
	}
	
	public override void Update () {
		base.Update();
		// Runs once, on the first frame unlocked is seen true, because _lastUnlocked is set here
		// and never reset.
		if (_lastUnlocked != unlocked && unlocked) {
			_lastUnlocked = unlocked;
			if (anim) {
				anim.enabled = true;
			}
			if (cage) {
				cage.Fall();
			} else {
				explosion.SetActive(true);
				dynamiteTell.SetActive(false);
				Player.instance.Hurt(1f, DamageSource.Generic);
			}
		}
		if (unlocked)
		if (_chainTimer < 3f) {
			// The chain accelerates upward in the same way the cage falls, stopping after 3
			// seconds of accumulated frame time.
			_chainMomentum += speed * Time.deltaTime * 60f;
			chain.transform.position += Vector3.up * _chainMomentum;
			_chainTimer += Time.deltaTime;
		}
	}
	
	public override void OnInteraction () {
		base.OnInteraction ();
		unlocked = true;
		_collider.enabled = false;
	}
	
	public override void OnColorMismatch() {
		// A colour mismatch still unlocks the box when the last tool used was the sword.
		if (_lastToolInteracted == ToolType.Sword)
			OnInteraction();
		else
			base.OnColorMismatch();
	}
}
