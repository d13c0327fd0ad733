/*
 * An ink patch that hurts the player every physics step they stay inside it. Once an object tagged
 * "DestroyInk" touches it, it enables its Animator and destroys itself one second later.
 * _destroyed makes that removal start only once.
 */
using UnityEngine;

public class InkTrigger : MonoBehaviour
{
    public float damageAmount = 2f;

    private Animator _anim;

    private bool _destroyed;

    private float _destroyTimer = 1f;

    void Start()
    {
        _anim = GetComponent<Animator>();
    }

    void OnTriggerStay(Collider other)
    {
        // Damage repeats each physics step while the player overlaps the patch.
        if (other.tag == "Player")
        {
            Player.instance.Hurt(damageAmount, DamageSource.Generic);
        }

        if (!_destroyed && other.tag == "DestroyInk")
        {
            // The Animator is enabled here rather than being given a parameter.
            _anim.enabled = true;
            _destroyed = true;
        }
    }

    void Update()
    {
        if (_destroyed)
        {
            _destroyTimer -= Time.deltaTime;

            // The countdown starts at 1 s, so removal comes about one second after the first
            // DestroyInk contact.
            if (_destroyTimer <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
