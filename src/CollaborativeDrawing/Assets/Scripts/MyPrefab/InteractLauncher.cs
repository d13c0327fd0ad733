/*
 * Lets a powered launcher console start drill carts. Start caches the animator, every DrillCart
 * present at that moment and the nearest launcher-type TrackPiece. OnInteraction plays the press
 * animation and, unless isControlPanel is set, sets moveTrigger on each cached cart within
 * _cartDistance of that piece.
 */
using UnityEngine;

public class InteractLauncher : PoweredInteractable
{

    public TrackPiece track;
    public Animator _anim;
    DrillCart[] _drillCarts;
    public bool isControlPanel;

    public string pressState = "Press";

    float _cartDistance = 5f;

    public override void Start()
    {
        base.Start();

        _anim = GetComponentInChildren<Animator>();

        _drillCarts = FindObjectsOfType<DrillCart>();

        // find the closest track piece
        var tracks = FindObjectsOfType<TrackPiece>();
        // closestDist starts at infinity, so the first launcher found is always taken; tracks[0]
        // stays selected only when no piece is a launcher.
        if (tracks.Length > 0)
        {
            var closestDist = Mathf.Infinity;
            track = tracks[0];

            foreach (TrackPiece piece in tracks)
            {
                if (piece.trackType == TrackType.Launcher)
                {
                    var dist = Vector3.Distance(transform.position, piece.transform.position);
                    if (dist < closestDist || !track)
                    {
                        track = piece;
                        closestDist = dist;
                    }
                }
            }
        }
    }

    public override void OnInteraction()
    {        
        if (powered)
        {
            if (! _anim)
            {
                _anim = GetComponentInChildren<Animator>();
            }
            
            if (_anim)
            {
                _anim.SetTrigger(pressState);
            }

            if (!isControlPanel)
            {
                // activate all nearby carts
                foreach (DrillCart cart in _drillCarts)
                {
                    if (Vector3.Distance(cart.transform.position, track.transform.position) < _cartDistance)
                    {
                        cart.moveTrigger = true;
                    }
                }
            }
            _damage = 0;
        }

        PlayInteractionSound();
        base.OnInteraction();

        // Key interactions re-enable interaction afterwards unless singleInteraction is set, so
        // the console can be used again.
        if (_lastToolInteracted == ToolType.Key && !singleInteraction)
        {
            enableInteraction = true;
        }
    }
}
