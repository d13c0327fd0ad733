/*
 * A chest that opens only once: the first interaction runs the base behavior, reveals the puzzle
 * piece after 1.5 seconds and, if a reward drawing is assigned, grants it as a secret stickman.
 */
using System.Collections;
using UnityEngine;

public class ToyChest : InteractableObject {
    public GameObject puzzlePiece;
    public TextAsset rewardDrawing;

    private bool _opened = false;

    public override void OnInteraction ()
    {
        if(!_opened)
        {
            base.OnInteraction();

            StartCoroutine(EnablePuzzle());
            _opened = true;

            if(rewardDrawing)
            {
                GameScreen.instance.GiveSecretStickman(rewardDrawing);
            }
        }
    }

    public IEnumerator EnablePuzzle()
    {
        yield return new WaitForSeconds(1.5f);
        puzzlePiece.SetActive(true);
    }
}
