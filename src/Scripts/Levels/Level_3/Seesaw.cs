/*
 * Tilts a seesaw toward whichever side carries weight, and throws the player along an arc when a
 * fat bird is on it while the player stands on the negative-x half. Each Update first advances any
 * running launch. It then finds the player on the plank using the collider's bounds plus a
 * downward raycast, picks a target Z angle and turn speed, and rotates toward that angle, playing
 * a squeak when tilting starts and a slam when it stops. Collision callbacks and
 * CollideWithLantern set the _birdPresent and _weightPresent flags that Update reads. The
 * "fatBird" subscription points a starting FatBird at birdTarget.
 */
using UnityEngine;

public class Seesaw : MonoBehaviour
{
	public new Collider collider = null;

	public bool _weightPresent = false;
	public bool _birdPresent = false;

	/// <summary>
	/// Launch lasts 1.75 seconds and peaks 15 units above the straight line; at the midpoint (p =
	/// 0.5) the sine term adds 15 * sin(pi/2) = 15.
	/// </summary>
	float _launchTime = 1.75f;
	float _launchHeight = 15f;
	public Transform launchTarget = null;
	public Transform birdTarget = null;

	// Sounds
	public AudioClip soundSlam = null;
	public AudioClip soundSqueak = null;
	public AudioClip soundWhoosh = null;
	public AudioClip soundFatBird = null;

	/// <summary>
	/// Rest pose captured in Start; its Z angle is the resting tilt, and its negation is the tilt
	/// toward the other side.
	/// </summary>
	Vector3 _baseRotation;
	bool _launch;
	float _launchCounter;
	bool _playerPresent;
	bool _playerRight;
	float _rotateSpeed;
	Vector3 _lauchStart;
	AudioSource _audioSource;
	bool _tilting;

	void Start()
	{
		collider = GetComponent<Collider>();
		_audioSource = GetComponent<AudioSource>();
		_baseRotation = transform.localRotation.eulerAngles;
		Messenger.instance.Subscribe("fatBird", OnFatBirdMessage);
	}

	void Update()
	{
		if (_launch)
		{
			_launchCounter += Time.deltaTime;
			// p runs from 0 to 1 over the launch; Lerp gives the straight path and the sine term
			// adds a hump that is zero at both ends.
			float p = _launchCounter / _launchTime;
			Vector3 position = Vector3.Lerp(_lauchStart, launchTarget.position, p);
			position.y += _launchHeight * Mathf.Sin(p * 3.14159265f);
			Player.instance.transform.position = position;
			// When the launch ends, physics and player control come back, which undoes the
			// kinematic lock applied when the launch began.
			if (_launchCounter >= _launchTime)
			{
				_launch = false;
				Player.instance.SetIsKinematic(false);
				Player.instance.EnableMovement();
			}
		}


		// globalDistance is in world space for the bounds test; delta is in the parent's local
		// space, and the sign of delta.x tells which half of the seesaw the player is on.
		Vector3 globalDistance = Player.instance.transform.position - transform.position;
		Vector3 parentDistance = transform.parent.InverseTransformPoint(Player.instance.transform.position);
		Vector3 delta = parentDistance - transform.localPosition;

		// Check if player is on the moving part of the seesaw
		RaycastHit hit = new RaycastHit();
		// The player counts as present only inside the collider's horizontal bounds and with this
		// collider within 100 units straight below them.
		if (globalDistance.x > -collider.bounds.extents.x && globalDistance.x < collider.bounds.extents.x && globalDistance.z > -collider.bounds.extents.z && globalDistance.z < collider.bounds.extents.z && collider.Raycast(new Ray(Player.instance.transform.position, Vector3.down), out hit, 100))
		{
			_playerPresent = true;
		}
		else
		{
			_playerPresent = false;
		}

		float destinationZ = _baseRotation.z;

		// A bird or another weight pins the plank to the mirrored angle at 180 degrees per second,
		// the same tilt a player on the positive-x half causes, so a player on the negative half
		// is the one thrown.
		if (_birdPresent || _weightPresent)
		{
			destinationZ = -_baseRotation.z;
			_rotateSpeed = 180f;

			// The !_launch guard stops a launch from restarting every frame while the bird stays
			// on the seesaw.
			if (_birdPresent && _playerPresent && delta.x < 0 && !_launch)
			{
				_launch = true;
				_launchCounter = 0f;
				_lauchStart = Player.instance.transform.position;
				Player.instance.SetIsKinematic(true);
				Player.instance.DisableMovement();
				_audioSource.PlayOneShot(soundWhoosh);
			}
		}
		else if (_playerPresent)
		{
			// _playerRight remembers the last side, so the squeak plays only when the player
			// crosses the middle.
			if (delta.x < 0)
			{
				destinationZ = _baseRotation.z;
				if (_playerRight)
				{
					_playerRight = false;
					_audioSource.PlayOneShot(soundSqueak);
				}
			}
			else
			{
				destinationZ = -_baseRotation.z;
				if (!_playerRight)
				{
					_playerRight = true;
					_audioSource.PlayOneShot(soundSqueak);
				}
			}

			// Speed grows with distance from the centre: if the base Z is 20, a player at the edge
			// gives 20 * 5 * 1 = 100 degrees per second, and at half the extent 50.
			_rotateSpeed = _baseRotation.z * 5 * (Mathf.Abs(globalDistance.x) / collider.bounds.extents.x);

		}
		else
		{
			// With nothing on it the plank drifts back at base Z degrees per second; from -20 to
			// 20 that takes 40 / 20 = 2 seconds.
			_rotateSpeed = _baseRotation.z;
		}

		// _tilting makes the squeak play once when motion starts and the slam once when the target
		// angle is reached.
		if (transform.localRotation.eulerAngles.z != destinationZ)
		{
			if (!_tilting)
			{
				_tilting = true;
				_audioSource.PlayOneShot(soundSqueak);
			}
			transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(_baseRotation.x, _baseRotation.y, destinationZ), _rotateSpeed * Time.deltaTime);
		}
		else if (_tilting)
		{
			_tilting = false;
			_audioSource.PlayOneShot(soundSlam);
		}
	}

	void OnDestroy()
	{
		// Messenger.instance is checked because it may already be destroyed during teardown.
		if (Messenger.instance)
		{
			Messenger.instance.Unsubscribe("fatBird", OnFatBirdMessage);
		}
	}

	void OnFatBirdMessage(Message message)
	{
		// Only "start" messages whose sender is a FatBird are acted on; the bird is sent to
		// birdTarget.
		if (message.message == "start")
		{
			FatBird fatBird = message.sender as FatBird;
			if (fatBird)
			{
				fatBird.target = birdTarget;
			}
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		// Sound plays only on the bird's first contact; the lantern sets weight but not
		// _birdPresent, so it tilts without launching.
		if (collision.collider.tag == "FatBird")
		{
			if (!_birdPresent)
			{
				_birdPresent = true;
				_audioSource.PlayOneShot(soundFatBird);
			}

			_weightPresent = true;
		}
		else if (collision.collider.tag == "Lantern")
		{
			CollideWithLantern();
		}
	}

	void OnCollisionExit(Collision collision)
	{
		// The bird leaving clears both flags, including weight that a lantern set.
		if (collision.collider.tag == "FatBird")
		{
			_birdPresent = false;
			_weightPresent = false;
		}
	}

	public void CollideWithLantern()
	{
		// Nothing here clears this flag; only the bird's OnCollisionExit resets it.
		_weightPresent = true;
	}

}
