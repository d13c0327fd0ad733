/*
 * Runs a cave-in once, either when a "cavein" message arrives through Messenger or when the
 * caveInTrigger flag is set in the inspector. StartCaveIn unmutes and plays the audio, plays every
 * particle system, enables this object's collider and sets cavingIn. Update then waits out the
 * delay and raises collisionPlane each frame until it reaches y = 15, where it pauses the
 * particles.
 */
using UnityEngine;

public class CaveIn : MonoBehaviour {

    public float speed = 7f;
    public GameObject collisionPlane;
    public ParticleSystem[] particleSystems;
    public bool caveInTrigger;
    public bool cavingIn;

    /// <summary>
    /// Seconds to wait before the plane starts rising; it counts down only while cavingIn and is
    /// not restored afterwards.
    /// </summary>
    private float delay = 0.5F;

    private AudioSource _audioSource;
    private Collider _collider;

    void Start()
    {
        Messenger.instance.Subscribe("cavein", OnCaveInMessage);

        _audioSource = GetComponent<AudioSource>();

        _collider = GetComponent<Collider>();

        // The collider stays off until StartCaveIn turns it on.
        _collider.enabled = false;
    }

    void Update () {

        if (caveInTrigger)
        {
            caveInTrigger = false;
            StartCaveIn();
        }

        if (cavingIn)
        {
            if (delay > 0.0)
            {
                delay -= Time.deltaTime;
            }
            else
            {
                // Rises speed units per second, so at the default 7 and 60 fps the plane moves
                // about 0.117 units per frame.
                collisionPlane.transform.position = collisionPlane.transform.position + new Vector3(0, speed * Time.deltaTime, 0);

                if (collisionPlane.transform.position.y >= 15)
                {
                    cavingIn = false;

                    foreach (ParticleSystem particles in particleSystems)
                    {
                        // Pause freezes the particles where they are rather than clearing them.
                        particles.Pause();
                    }
                }
            }
        }
	}

    public void StartCaveIn ()
    {
        _audioSource.mute = false;
        _audioSource.Play();

        foreach (ParticleSystem particles in particleSystems)
        {
            particles.Play();
        }

        cavingIn = true;

        _collider.enabled = true;
    }

    private void OnCaveInMessage(Message message)
    {
        StartCaveIn();
    }

    public void OnDestroy()
    {
        // Unity's bool check on the instance skips unsubscribing when the messenger object is
        // already gone.
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("cavein", OnCaveInMessage);
        }
    }
}
