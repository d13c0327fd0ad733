/*
 * A choppable rock that, when destroyed, notifies the fisherman and cutscene channels and, after
 * 1.5 seconds, makes its puzzle piece float.
 */
using UnityEngine;
using System.Collections;

public class PondRock : ChoppableRock
{
    public PuzzlePiece piece;

    public override void OnDeath()
    {
        base.OnDeath();

        Messenger.instance.Publish("fisherman", new Message(this, "toggleoffsba"));
        // The coroutine is started by method name, so renaming ShowPuzzlePiece breaks this call.
        StartCoroutine("ShowPuzzlePiece");
        
        Messenger.instance.Publish("cutscene", new Message(this, "FishermanPuzzle"));
    }

    IEnumerator ShowPuzzlePiece()
    {
        yield return new WaitForSeconds(1.5f);

        // With no piece assigned, nothing floats.
        if (piece)
        {
            piece.GetComponentInChildren<Animator>().SetTrigger("Float");
        }
    }
}
