/*
 * Spins the object about Y at speed degrees per second. It adds the current Y angle, converted to
 * radians, to the particles' original start rotation; for example, 90° adds π/2.
 */
using UnityEngine;

public class RotatingParticleSystem : MonoBehaviour 
{
    public float speed = 25f;

    private ParticleSystem particles;
    private float startRotation;

    void Start()
    {
        particles = GetComponent<ParticleSystem>();
        startRotation = particles.startRotation;
    }

    void Update()
    {
        transform.rotation = transform.rotation * (Quaternion.Euler(0f, (Time.deltaTime * speed), 0f));
        particles.startRotation = startRotation + ((transform.rotation.eulerAngles.y / 180f) * Mathf.PI);
    }
}
