using UnityEngine;

// One piece of drill-cart track. Pieces are linked to their neighbours in the inspector; a cart
// asks each piece for the piece after it (GetNextTrack), which is the neighbour it did not come from.
public class TrackPiece : MonoBehaviour
{
    public TrackType trackType = TrackType.Normal;

    // The neighbouring pieces this one joins (one at the end of a line, two in the middle).
    public TrackPiece[] connectedTracks = new TrackPiece[0];

    // The piece a cart reaches after this one, set by GetNextTrack. Null at the end of the line.
    [HideInInspector]
    public TrackPiece nextTrack;

    // The piece a cart came from to reach this one.
    TrackPiece _previousTrack;

    // True when the two pieces this one joins are not in a straight line with it (a corner).
    public bool IsCurved
    {
        get
        {
            TrackPiece[] connections = GetConnections();
            TrackPiece first = null;
            TrackPiece second = null;

            foreach (TrackPiece piece in connections)
            {
                if (!piece)
                {
                    continue;
                }

                if (!first)
                {
                    first = piece;
                }
                else if (!second)
                {
                    second = piece;
                }
            }

            if (!first || !second)
            {
                return false;
            }

            // straight when the two neighbours lie on opposite sides (within 30 degrees of a line)
            Vector3 toFirst = (first.transform.position - transform.position).normalized;
            Vector3 toSecond = (second.transform.position - transform.position).normalized;
            return Vector3.Dot(toFirst, toSecond) > -0.866f;
        }
    }

    // Forget the direction of travel: the next GetNextTrack starts a new run from this piece.
    public void Reset()
    {
        _previousTrack = null;
        nextTrack = null;
    }

    // Works out nextTrack: the first joined piece that is not the one the cart came from,
    // and tells that piece it is entered from here.
    public void GetNextTrack()
    {
        nextTrack = null;

        foreach (TrackPiece piece in GetConnections())
        {
            if (piece && piece != _previousTrack)
            {
                nextTrack = piece;
                break;
            }
        }

        if (nextTrack)
        {
            nextTrack._previousTrack = this;
        }
    }

    // The pieces this one currently joins.
    protected virtual TrackPiece[] GetConnections()
    {
        return connectedTracks ?? new TrackPiece[0];
    }
}
