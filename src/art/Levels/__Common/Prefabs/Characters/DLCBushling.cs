/*
 * A bushling creature. While its boss is alive, it keeps 20 to 25 units from the boss until it has
 * been rained on. Then it grows, walks to within 17 units and jumps onto a point the boss
 * supplies, adding itself to the boss and deactivating. With no boss, or once the boss is
 * defeated, it circles frolicPoint and plays a happy loop. Grow and Jump set _acting so that
 * Update does nothing while they animate. OnBossDefeat reactivates and restores a bushling.
 */
using UnityEngine;
using System.Collections;

public class DLCBushling : MonoBehaviour
{
    public Transform frolicPoint;
    public EnemyBushlingBoss boss;

    public AudioClip worriedClip;
    public AudioClip confidentClip;
    public AudioClip happyClip;

    private Rainable _rainable;
    private Animator _animator;
    private Rigidbody _rigidbody;

    private bool _grown = false;
    /// <summary>
    /// While true, Update returns at once, so Grow or Jump cannot be restarted mid-animation.
    /// </summary>
    private bool _acting = false;
    /// <summary>
    /// SetFacing uses this to re-evaluate facing at most every 0.66 s.
    /// </summary>
    private float _facingDelay = 0;
    private bool _frolicLayerSet = false;

    private AudioSource _audioSource;

    public void Start()
    {
        _rainable = GetComponentInChildren<Rainable>();
        _animator = GetComponentInChildren<Animator>();
        _rigidbody = GetComponentInChildren<Rigidbody>();

        _audioSource = GetComponent<AudioSource>();
        _audioSource.loop = true;

        if (boss)
        {
            _audioSource.clip = worriedClip;
        }
        else
        {
            _animator.SetLayerWeight(1, 0);
            _animator.SetLayerWeight(2, 1);
            _audioSource.clip = happyClip;
            // A random start offset keeps several bushlings from looping in unison.
            _audioSource.time = Random.Range(0, _audioSource.clip.length);
        }

		_audioSource.Play();
    }

    public void Update()
    {
        if (_acting)
        {
            return;
        }

        if (!boss || boss.defeated)
        {
            if (!_frolicLayerSet)
            {
                _frolicLayerSet = true;
                _animator.SetLayerWeight(1, 0);
                _animator.SetLayerWeight(2, 1);
                _audioSource.clip = happyClip;
                _audioSource.time = Random.Range(0, _audioSource.clip.length);

				_audioSource.Play();
            }

            _animator.SetBool("Moving", true);

            Vector3 lastPosition = transform.position;

            // Orbits at 22 degrees per second around the vertical axis through frolicPoint.
            transform.RotateAround(frolicPoint.position, Vector3.up, 22 * Time.deltaTime);

            // The target point lies on a radius-18 circle around frolicPoint at the current
            // height. MoveTowards pulls toward it at 3 units/s, so a bushling 24 units out reaches
            // the circle in about 2 s while still orbiting.
            Vector3 targetPoint = ((transform.position - frolicPoint.position).normalized*18) + frolicPoint.position;
            targetPoint.y = transform.position.y;

            transform.position = Vector3.MoveTowards(transform.position, targetPoint, 3 * Time.deltaTime);
            
            // RotateAround also turns the object; resetting rotation keeps it upright, and facing
            // is handled by scale instead.
            transform.rotation = Quaternion.identity;

            float xChange = transform.position.x - lastPosition.x;

            // The x-scale is flipped when the horizontal movement disagrees with the current
            // facing sign.
            if (xChange > 0 && transform.localScale.x < 0 || xChange < 0 && transform.localScale.x > 0)
            {
                Vector3 theScale = transform.localScale;
                theScale.x *= -1;
                transform.localScale = theScale;
            }
        }
        else
        {
			// Growth happens only once, and the return skips movement for this frame.
			if (_rainable.hasBeenRained && !_grown)
			{
				StartCoroutine(Grow());
				return;
			}

			Vector3 bossPosition = boss.transform.position;
			bossPosition.y = transform.position.y;

			float targetDistance = Vector3.Distance(transform.position, bossPosition);
			Vector3 movementDirection = (bossPosition - transform.position).normalized;

			if (_grown)
			{
				// A grown bushling advances until within 17 units, then jumps. Jump sets _acting,
				// so this branch does not run again during the jump.
				if (targetDistance > 17)
				{
					transform.position += movementDirection * Time.deltaTime * 3;
					_animator.SetBool("Moving", true);
				}
				else
				{
					_animator.SetBool("Moving", false);
					StartCoroutine(Jump());
				}
			}
			else
			{
				// An ungrown bushling backs away inside 20 units, approaches beyond 25 and idles
				// in between.
				if (targetDistance < 20)
				{
					transform.position -= movementDirection * Time.deltaTime*3;
					_animator.SetBool("Moving", true);
				}
				else if (targetDistance > 25) 
				{
					transform.position += movementDirection * Time.deltaTime * 3;
					_animator.SetBool("Moving", true);
				}
				else
				{
					_animator.SetBool("Moving", false);
				}
			}
        }
    }

    public void SetFacing()
    {
        if (_facingDelay > 0)
        {
            _facingDelay -= Time.deltaTime;
        } else
        {
            _facingDelay = 0.66f;

            float xDiff = boss.transform.position.x - transform.position.x;

            if (!_grown)
            {
                // An ungrown bushling faces away from the boss.
                xDiff *= -1;
            }

            if (xDiff > 0 && transform.localScale.x < 0 || xDiff < 0 && transform.localScale.x > 0)
            {
                Vector3 theScale = transform.localScale;
                theScale.x *= -1;
                transform.localScale = theScale;
            }
        }
    }

    private IEnumerator Grow ()
    {
        _grown = true;
        _acting = true;

        // Asks the boss to wait 1 s while the bushling grows.
        boss.StartCoroutine(boss.Wait(1f));

        _animator.SetTrigger("Grow");

        yield return new WaitForSeconds(0.5f);

        _animator.SetLayerWeight(1, 1);

        _audioSource.clip = confidentClip;
        _audioSource.Play();
        // The random offset is applied after Play starts the confident loop.
        _audioSource.time = Random.Range(0, _audioSource.clip.length);

        float time = 0f;
        Vector3 scale = transform.localScale;
        while (time < 1.5f)
        {
            time += Time.deltaTime;
            // Scales from the current size to full size over 1.5 s.
            transform.localScale = Vector3.Lerp(scale, Vector3.one, time / 1.5f);

            yield return null;
        }

        _acting = false;
    }

    private IEnumerator Jump()
    {
        _acting = true;

        _animator.SetTrigger("Jump");

        yield return new WaitForSeconds(0.25f);

        // Switching to kinematic stops physics from fighting the scripted lerp.
        _rigidbody.isKinematic = true;

        // The target's position is read on every frame, so a moving target is followed.
        Transform targetTransform = boss.GetBushlingTarget();

        float time = 0f;
        Vector3 startPosition = transform.position;
        while (time < 0.5f)
        {
            time += Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, targetTransform.position, time / 0.5f);

            yield return null;
        }

        if (boss)
        {
            boss.AddBushling(this);
        }

        _acting = false;
        // The bushling stays hidden until OnBossDefeat reactivates it.
        gameObject.SetActive(false);
    }

    public void OnBossDefeat ()
    {
        gameObject.SetActive(true);
        // Restores full size and the grown animation layer, and hands the body back to physics.
        transform.localScale = Vector3.one;
        _animator.SetLayerWeight(1, 1);
        _rigidbody.isKinematic = false;
    }
}
