/*
 * Emits particles and plays a sound only while the object moves, comparing its position with the
 * previous frame's. With delayShutoff, emission stops only after several still frames. With
 * ignoreTimeScale, particles are stepped by hand during slow motion so they keep real-time speed;
 * timeScaleSlowDownEffect limits that extra stepping to frames with movement.
 */
using UnityEngine;

public class ParticleTrail : MonoBehaviour
{
    public bool ignoreTimeScale = true;
    public Vector3 lastPosition;
    public bool RotateTowardPosition;
    public bool timeScaleSlowDownEffect;
    public bool emitting;
    public bool delayShutoff;
    private int delayUpdates = 5;
    public AudioSource drawingSound;
    public bool drawingSoundPitch;

    private ParticleSystem[] particles;
    private int delayCounter;

    void Start ()
    {
        particles = GetComponentsInChildren<ParticleSystem>();
        // Emission starts off until the first movement.
        ToggleParticles(false);

        drawingSound = GetComponent<AudioSource>();
    }

    void Update ()
    {
        // While paused nothing updates, so the emitting state and lastPosition stay frozen.
        if (Time.timeScale <= 0f)
        {
            return;
        }

        if (lastPosition != transform.position)
        {
            delayCounter = 0;

            if (RotateTowardPosition)
            {
                // Faces back toward the previous position, which is the trail's direction.
                transform.LookAt(lastPosition);
            }

            if (!emitting)
            {
                ToggleParticles(true);
                emitting = true;
            }

            if (ignoreTimeScale && timeScaleSlowDownEffect)
            {
                ForceUpdateParticles();
            }

            if (drawingSound)
            {
                if (!drawingSound.isPlaying)
                {
                    drawingSound.Play();
                }

                if(drawingSoundPitch) // Toggled by line thickness, used for DLC only
                    drawingSound.pitch = Mathf.Lerp(drawingSound.pitch, Mathf.Clamp(Vector3.Distance(lastPosition, transform.position) / Time.deltaTime / 100f, 0.4f, 1.25f), 0.25f);
            }

            lastPosition = transform.position;
        }
        else
        {
            // With delayUpdates 5 the counter climbs 0 to 5 over five still frames, and emission
            // stops on the sixth.
            if (emitting && (!delayShutoff || delayCounter >= delayUpdates))
            {
                ToggleParticles(false);
                emitting = false;
                if (drawingSound && drawingSound.isPlaying)
                    drawingSound.Pause();
            }
            else if (delayShutoff)
                delayCounter++;
        }

        if (ignoreTimeScale && !timeScaleSlowDownEffect)
        {
            ForceUpdateParticles();
        }
    }

    private void ForceUpdateParticles()
    {
        // deltaTime is scaled, so dividing by timeScale gives the real frame time; at timeScale
        // 0.25 a 0.005 s step becomes 0.02 s.
        if (Time.timeScale < 1f && Time.timeScale > 0f)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].Simulate(Time.deltaTime / Time.timeScale, false, false);
                particles[i].Play();
            }
        }
    }

    private void ToggleParticles(bool on)
    {
        for (int i = 0; i < particles.Length; i++)
        {
            var emitter = particles[i].emission;

            if (on)
            {
                particles[i].Play();
                emitter.enabled = true;
            }
            else
            {
                // Only new emission stops, so particles already alive finish their lifetimes.
                emitter.enabled = false;
            }
        }
    }
}
