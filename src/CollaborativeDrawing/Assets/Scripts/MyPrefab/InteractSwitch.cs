/*
 * Toggles a TrackSwitch from a powered lever. Start binds the nearest TrackSwitch when none is
 * assigned and copies its switchPosition; OnInteraction flips position and writes it to the
 * switch, or plays a jiggle when unpowered; Update pushes position into the Position bool of both
 * animators every frame.
 */
using UnityEngine;

public class InteractSwitch : PoweredInteractable
{
    public bool position;
    public TrackSwitch track;

    public Animator _anim;
    public Animator _otherAnim;

    
    public override void Start()
    {
        base.Start();

        _anim = GetComponentInChildren<Animator>();

        // find the closest track piece
        if (!track)
        {
            var tracks = FindObjectsOfType<TrackSwitch>();
            if (tracks.Length > 0)
            {
                var closestDist = Vector3.Distance(transform.position, tracks[0].transform.position);
                track = tracks[0];

                foreach (TrackSwitch piece in tracks)
                {
                    var dist = Vector3.Distance(transform.position, piece.transform.position);
                    if (dist < closestDist)
                    {
                        track = piece;
                        closestDist = dist;
                    }
                }

                // Switches farther than 15 units are dropped, leaving the lever unbound; toggling
                // it then only changes its own animation.
                if (closestDist > 15f)
                {
                    track = null;
                }
                else
                {
                    position = track.switchPosition;

                }
            }
        }
      }

    public override void Update()
    {
        base.Update();
        if (_anim)
        {
            _anim.SetBool("Position", position);            
        }
        if (_otherAnim)
        {
            _otherAnim.SetBool("Position", position);            
        }
    }
    
    public override void OnInteraction()
    {
        // The base handler runs before the toggle, so position still holds the old value during
        // it.
        base.OnInteraction();

        if (powered)
        {
            _damage = 0;
            position = !position;

            if (track)
            {
                track.switchPosition = position;
            }

        }
        else
        {
            _anim.SetTrigger("Jiggle");
        }
    }
}
