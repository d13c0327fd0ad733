using UnityEngine;

// A track piece where the line splits in two. connectedTracks holds the shared side; the switch
// joins it to branchFalse or branchTrue depending on switchPosition (thrown by an InteractSwitch).
public class TrackSwitch : TrackPiece
{
    public bool switchPosition;

    public TrackPiece branchFalse;
    public TrackPiece branchTrue;

    protected override TrackPiece[] GetConnections()
    {
        TrackPiece[] shared = base.GetConnections();
        TrackPiece[] connections = new TrackPiece[shared.Length + 1];
        shared.CopyTo(connections, 0);
        connections[shared.Length] = switchPosition ? branchTrue : branchFalse;
        return connections;
    }
}
