using UnityEngine;

// The blob of ink the InkSpiderBoss drops (InkSpiderBoss.Poop). It falls to the floor, splats,
// hurts the player standing in it, and after a while shrinks away and is destroyed.
public class BossPoo : MonoBehaviour
{
	public float fallSpeed = 15f;
	public float floorHeight = 0f;
	public float damage = 0.5f;
	public float lifeTime = 6f;
	public float shrinkTime = 1f;
	public AudioClip splatSound;

	private Animator _animator;
	private AudioSource _audioSource;
	private bool _landed;
	private float _lifeCounter;
	private Vector3 _scale;

	void Awake()
	{
		_animator = GetComponentInChildren<Animator>();
		_audioSource = GetComponentInChildren<AudioSource>();
		_scale = transform.localScale;
	}

	void Update()
	{
		if (!_landed)
		{
			Vector3 position = transform.position;
			position.y -= fallSpeed * Time.deltaTime;
			if (position.y <= floorHeight)
			{
				position.y = floorHeight;
				transform.position = position;
				Land();
			}
			else
			{
				transform.position = position;
			}
			return;
		}

		_lifeCounter += Time.deltaTime;
		float shrinkStart = lifeTime - shrinkTime;
		if (_lifeCounter >= lifeTime)
		{
			Destroy(gameObject);
		}
		else if (_lifeCounter > shrinkStart && shrinkTime > 0f)
		{
			transform.localScale = Vector3.Lerp(_scale, Vector3.zero, (_lifeCounter - shrinkStart) / shrinkTime);
		}
	}

	private void Land()
	{
		_landed = true;
		_lifeCounter = 0f;
		if (_animator)
		{
			_animator.SetTrigger("Splat");
		}
		if (_audioSource && splatSound)
		{
			_audioSource.PlayOneShot(splatSound);
		}
		if (MainCamera.instance)
		{
			MainCamera.instance.Shake(0.1f, 0.5f);
		}
	}

	void OnTriggerStay(Collider other)
	{
		if (_landed && other.tag == "Player" && !Player.instance.isDead && !Player.evil)
		{
			Player.instance.Hurt(damage, DamageSource.Ink);
		}
	}
}
