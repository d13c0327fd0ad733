using UnityEngine;

/// <summary>
/// A vanilla choppable rock, except when it's destroyed the lake drains
/// </summary>
public class LakeRock : ChoppableRock {
    public override void OnDeath()
    {
        base.OnDeath();
        // The drain message goes out after the base death handling, on the "level4" channel.
        Messenger.instance.Publish("level4",new Message(this,"drainpond"));
    }
}
