/*
 * Runs a frightened creature that dies when the player touches it or when it is inked. It speeds
 * up by 6 while the player is in sight, and on ink it shows hurt particles for 0.35 seconds before
 * stopping them in Update.
 */
using UnityEngine;

public class Cockroach : CreatureMoving
{
    [HeaderAttribute("Sounds")]
    public AudioClip inkSound;
    public AudioClip alertSound;

    private ParticleSystem _inkHurtParticles;

    /// <summary>
    /// Seconds left before the ink particles stop; set by OnInk.
    /// </summary>
    private float _inkCounter;
    private bool _justInked;

    protected override void Start()
    {
        base.Start();
        attidude               = CreatureAttitude.Frightened;
        _inkHurtParticles      = GetComponentInChildren<ParticleSystem>();
        _inkHurtParticles.Stop();
        animator.logWarnings = false;
    }

    protected override void Update()
    {
        // The countdown runs before base.Update, so the particles stop even after Die has been
        // called.
        if (_justInked)
        {
            if (_inkCounter > 0)
            {
                _inkCounter -= Time.deltaTime;
            }
            else
            {
                _inkHurtParticles.Stop();
                _justInked = false;
            }
        }
        base.Update();
    }

    public override void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Player")
            Die();
        else
            base.OnCollisionEnter(collision);
    }

    public override void PlayerJustSighted()
    {
        if (alertSound) _audioSource.PlayOneShot(alertSound);
        // Speed is rebuilt from _originalSpeed rather than increased, so repeated sightings do not
        // stack the boost.
        speed = _originalSpeed + 6f;
        base.PlayerJustSighted();
    }

    public override void PlayerJustOutOfSight()
    {
        speed = _originalSpeed;
        base.PlayerJustOutOfSight();
    }


    public override void OnInk()
    {
        _justInked = true;
        _inkCounter = 0.35f;
        _inkHurtParticles.Play();
        // Inking sets destroyOnDeath before Die, so an inked cockroach is destroyed while one
        // touched by the player follows the default death.
        destroyOnDeath = true;
        _audioSource.PlayOneShot(inkSound);
        Die();
    }


}
