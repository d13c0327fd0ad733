using UnityEngine;

// The fat bird that hatches from an egg laid in a FatBird nest. On hatching it announces itself on
// the "fatBird" channel; whoever wants it (the Seesaw) answers by setting target. The bird then leaves
// its nest free for the next egg, flies over the target and drops its weight onto it.
// Without a target it stays sitting on its nest.
public class FatBird : Hatchable
{
	public Transform target;

	public float flightSpeed = 6f;
	public float flightHeight = 6f;
	public float dropHeight = 3f;
	public AudioClip soundFlap;
	public AudioClip soundLand;

	private Animator _anim;
	private AudioSource _audioSource;
	private Rigidbody _rigidbody;
	private bool _flying;
	private bool _landed;
	private int _flyPoint;
	private Vector3[] _flyPoints;

	protected override void Start()
	{
		base.Start();
		_anim = GetComponentInChildren<Animator>();
		_audioSource = GetComponentInChildren<AudioSource>();
		_rigidbody = GetComponent<Rigidbody>();
		if (nest)
		{
			transform.position = nest.transform.position + new Vector3(0f, 0.8f, 2.5f);
		}
		if (_rigidbody)
		{
			_rigidbody.isKinematic = true;
		}
		Messenger.instance.Publish("fatBird", new Message(this, "start"));
	}

	private void Update()
	{
		if (_landed)
		{
			return;
		}
		if (!_flying)
		{
			if (target)
			{
				TakeOff();
			}
			return;
		}

		Vector3 current = _flyPoints[_flyPoint];
		transform.position = Vector3.MoveTowards(transform.position, current, flightSpeed * Time.deltaTime);
		if ((transform.position - current).magnitude <= 0.1f)
		{
			_flyPoint++;
			if (_flyPoint >= _flyPoints.Length)
			{
				Land();
			}
			else
			{
				SetFacing(_flyPoints[_flyPoint]);
			}
		}
	}

	private void TakeOff()
	{
		_flying = true;
		_flyPoint = 0;
		Vector3 start = transform.position;
		Vector3 end = target.position;
		_flyPoints = new Vector3[]
		{
			start + Vector3.up * flightHeight,
			end + Vector3.up * (flightHeight > dropHeight ? flightHeight : dropHeight),
			end + Vector3.up * dropHeight
		};
		SetFacing(_flyPoints[1]);
		if (nest && nest.hatchable == this)
		{
			nest.hatchable = null;
		}
		if (_anim)
		{
			_anim.SetBool("Flying", true);
		}
		if (_audioSource && soundFlap)
		{
			_audioSource.PlayOneShot(soundFlap);
		}
	}

	private void Land()
	{
		_flying = false;
		_landed = true;
		if (_anim)
		{
			_anim.SetBool("Flying", false);
		}
		if (_rigidbody)
		{
			// Let its weight fall onto the target.
			_rigidbody.isKinematic = false;
			_rigidbody.useGravity = true;
		}
		else
		{
			transform.position = target.position;
		}
		if (_audioSource && soundLand)
		{
			_audioSource.PlayOneShot(soundLand);
		}
	}

	private void SetFacing(Vector3 point)
	{
		if (Mathf.Abs(transform.position.x - point.x) < 0.1f)
		{
			return;
		}
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Abs(scale.x) * (point.x > transform.position.x ? 1f : -1f);
		transform.localScale = scale;
	}
}
