/*
 * Runs a bird that waits beside its nest and ferries the player once the player stands on any of
 * the nest's feathers. Start relies on Hatchable to bind the nest, parks the bird at a fixed
 * offset from it and activates the feathers. Update watches the feathers and starts the
 * PickupStickman coroutine, and the _pickingUp flag keeps a second run from starting while one is
 * active. The coroutine flies three waypoint legs: out to the player, over to the drop-off, and
 * home to _landPos. While _stickmanAttached is set, Update pins the player to pickUpPoint at the
 * offset captured on the grab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bird : Hatchable
{
	public Transform pickUpPoint;

	public AudioClip soundGrab;

	public AudioClip soundDrop;

	public AudioClip swoopDown;

	private Vector3 _pickUpOffset = new Vector3(0f, 5f, 0f);

	public float flightSpeed = 3f;

	public float dropHeight = 7f;

	private Animator _anim;

	private bool _stickmanAttached;

	private Vector3 _stickmanOffset;

	private Vector3 _landPos;

	protected AudioSource _audioSource;

	private bool _pickingUp;

	protected override void Start()
	{
		// base.Start assigns nest from the closest Nest, so it has to run before any nest access
		// below.
		base.Start();
		if (nest.limitBillboard)
		{
			GetComponentInChildren<Billboard>().dampenAmount = 0.5f;
		}
		// _landPos is both the resting spot and the last waypoint of PickupStickman, so every
		// flight ends exactly here.
		_landPos = nest.transform.position + new Vector3(0f, 0.8f, 2.5f);
		base.transform.position = _landPos;
		_anim = GetComponentInChildren<Animator>();
		_audioSource = GetComponentInChildren<AudioSource>();
		SetFacing(nest.feather.transform.position);
		nest.feather.Activate();
		if (nest.extraFeathers.Length > 0)
		{
			Feather[] extraFeathers = nest.extraFeathers;
			foreach (Feather feather in extraFeathers)
			{
				feather.Activate();
			}
		}
	}

	private void Update()
	{
		if (nest)
		{
			// _pickingUp is set when the coroutine begins and cleared only at its end, so a player
			// who stays on a feather for many frames starts one flight, not one per frame.
			if (!_pickingUp)
			{
				if (nest.feather && nest.feather.playerIsPresent)
				{
					StartCoroutine(PickupStickman());
				}
				else if (nest.extraFeathers.Length > 0)
				{
					Feather[] extraFeathers = nest.extraFeathers;
					foreach (Feather feather in extraFeathers)
					{
						if (feather.playerIsPresent)
						{
							StartCoroutine(PickupStickman());
							break;
						}
					}
				}
			}
			// While carrying, this overrides the player's position every frame, so the kinematic
			// player moves rigidly with pickUpPoint.
			if (_stickmanAttached)
			{
				Player.instance.transform.position = pickUpPoint.transform.position + _stickmanOffset;
			}
		}
	}

	public void DetachFromNest()
	{
		nest.hatchable = null;
	}

	public IEnumerator PickupStickman()
	{
		_pickingUp = true;
		MainCamera.instance.StartCinematic(base.transform, new Vector3(0f, 4f, 0f), 0.8f, false, true, true);
		GameScreen.instance.HideGameUI();
		_anim.SetBool("Flying", true);
		yield return new WaitForSeconds(1f);
		// The player's position is read once, after the 1 second wait. With the defaults the
		// outbound legs go above the bird, through the optional midpoint, to 5 above that
		// position, then down dropHeight 7 to end 2 below it.
		Vector3 flyTarget = Player.instance.transform.position + _pickUpOffset;
		List<Vector3> flyPoints = new List<Vector3>();
		flyPoints.Add(base.transform.position + _pickUpOffset);
		if (nest.midPoint)
		{
			flyPoints.Add(nest.midPoint.position);
		}
		flyPoints.Add(flyTarget);
		flyPoints.Add(flyTarget + Vector3.down * dropHeight);
		for (int i = 0; i < flyPoints.Count; i++)
		{
			Vector3 current = flyPoints[i];
			SetFacing(current);
			// A waypoint counts as reached within 0.1 units, and then the next leg starts from
			// there.
			while ((base.transform.position - current).magnitude > 0.1f)
			{
				base.transform.position = Vector3.MoveTowards(base.transform.position, current, flightSpeed * Time.deltaTime);
				yield return null;
			}
		}
		flyPoints.Clear();
		_stickmanAttached = true;
		nest.feather.Activate();
		if (nest.extraFeathers.Length > 0)
		{
			Feather[] extraFeathers = nest.extraFeathers;
			foreach (Feather feather in extraFeathers)
			{
				feather.Activate();
			}
		}
		Player.instance.rigidbody.useGravity = false;
		Player.instance.SetIsKinematic(true);
		_anim.SetBool("Carrying", true);
		// The offset is captured after the player is made kinematic, and Update holds this
		// relative position for the whole carry.
		_stickmanOffset = Player.instance.transform.position - pickUpPoint.transform.position;
		_audioSource.PlayOneShot(soundGrab);
		// The return leg retraces flyTarget and the midpoint, then heads to 5 units above dropOff.
		flyPoints.Add(flyTarget);
		if (nest.midPoint)
		{
			flyPoints.Add(nest.midPoint.position);
		}
		flyPoints.Add(nest.dropOff.position + _pickUpOffset);
		for (int j = 0; j < flyPoints.Count; j++)
		{
			Vector3 current2 = flyPoints[j];
			SetFacing(current2);
			while ((base.transform.position - current2).magnitude > 0.1f)
			{
				base.transform.position = Vector3.MoveTowards(base.transform.position, current2, flightSpeed * Time.deltaTime);
				yield return null;
			}
		}
		// Physics is restored at about 5 units above dropOff, so the player falls from there once
		// Update stops pinning it.
		Player.instance.rigidbody.useGravity = true;
		Player.instance.SetIsKinematic(false);
		_stickmanAttached = false;
		_anim.SetBool("Carrying", false);
		_audioSource.PlayOneShot(soundDrop, 1f);
		// Clearing playerIsPresent on every feather stops stale feather state from starting a new
		// pickup once _pickingUp is released.
		if (nest.feather)
		{
			nest.feather.playerIsPresent = false;
		}
		if (nest.extraFeathers.Length > 0)
		{
			Feather[] extraFeathers = nest.extraFeathers;
			foreach (Feather feather2 in extraFeathers)
			{
				feather2.playerIsPresent = false;
			}
		}
		flyPoints.Clear();
		flyPoints.Add(nest.transform.position + _pickUpOffset);
		flyPoints.Add(_landPos);
		for (int k = 0; k < flyPoints.Count; k++)
		{
			Vector3 current3 = flyPoints[k];
			SetFacing(current3);
			while ((base.transform.position - current3).magnitude > 0.1f)
			{
				base.transform.position = Vector3.MoveTowards(base.transform.position, current3, flightSpeed * Time.deltaTime);
				yield return null;
			}
		}
		_anim.SetBool("Flying", false);
		MainCamera.instance.followPlayer = true;
		MainCamera.instance.EndCinematic(true);
		GameScreen.instance.ShowGameUI();
		_pickingUp = false;
	}

	public void SetFacing(Vector3 target)
	{
		// Within 0.1 units horizontally the facing is left as it is, so vertical legs such as the
		// dropHeight descent don't flip the sprite. A negative x scale faces left.
		if (!(Mathf.Abs(base.transform.position.x - target.x) < 0.1f))
		{
			bool faceRight = target.x > base.transform.position.x;
			if (!faceRight)
			{
				base.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			else
			{
				base.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}
}
