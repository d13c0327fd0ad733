/*
 * Listens on the "level2" channel of Messenger and hides the pond puzzle piece, or moves it to the
 * target and shows it, depending on the message text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PuzzleControllerLevel2 : MonoBehaviour
{
    public PuzzlePiece pondPuzzlePiece;
    public Transform pondPuzzleTarget;

    private void Awake()
    {
        Messenger.instance.Subscribe("level2", OnLevel2Message);
    }

    private void OnLevel2Message(Message message)
    {
        switch (message.message)
        {
            case "hidepuzzle1":
                pondPuzzlePiece.Hide();
                break;

            case "showpuzzle1":
                // Moving the piece before Show makes it appear at the target rather than where it
                // was hidden.
                pondPuzzlePiece.transform.position = pondPuzzleTarget.transform.position;
                pondPuzzlePiece.Show();
                break;
        }
    }

    private void OnDestroy()
    {
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("level2", OnLevel2Message);
        }
    }
}
