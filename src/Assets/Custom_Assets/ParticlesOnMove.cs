/*
 * Turns emission on in frames where the object moved since the last frame and off in still frames,
 * so particles appear only during motion.
 */
using UnityEngine;

public class ParticlesOnMove : MonoBehaviour {
    private Vector3 _lastPosition;
    private ParticleSystem _particles;
    
    public void Start() {
        // Seeded at start so that the first frame doesn't count as movement.
        _lastPosition = transform.position;
        _particles = GetComponent<ParticleSystem>();
    }

    public void Update() {
        if (!_particles.emission.enabled) {
            if (transform.position != _lastPosition) {
                var e = _particles.emission;
                e.enabled = true;
            }
        } else {
            if (transform.position == _lastPosition) {
                var e = _particles.emission;
                e.enabled = false;
            }
        }

        _lastPosition = transform.position;
    }
}
