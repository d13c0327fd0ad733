using UnityEngine;

// The gear box that drives the level 3 elevator: its gears turn (and grind) while the elevator moves.
public class ElevatorGearBox : MonoBehaviour
{
    public bool turning;

    Animator _anim;
    AudioSource _audioSource;

    void Awake()
    {
        _anim = GetComponentInChildren<Animator>();
        _audioSource = GetComponent<AudioSource>();
    }

    public void SetTurning(bool value)
    {
        if (turning == value)
        {
            return;
        }
        turning = value;

        if (_anim)
        {
            _anim.SetBool("Turning", turning);
        }

        if (_audioSource)
        {
            if (turning)
            {
                _audioSource.loop = true;
                _audioSource.Play();
            }
            else
            {
                _audioSource.Stop();
            }
        }
    }
}
