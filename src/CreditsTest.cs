/*
 * Loads the title screen when a "credits" message reports "finished", or "textfinished" when
 * backToStart is set, and unsubscribes on destroy.
 */
using UnityEngine;

public class CreditsTest : MonoBehaviour
{
    public bool hardwarBackWorks;
    public bool backToStart;

    public void Start()
    {
        Messenger.instance.Subscribe("credits", OnCreditsMessage);
    }

    public void OnCreditsMessage(Message message)
    {
        if (message.message == "finished" || (message.message == "textfinished" && backToStart))
        {
            GoToTitle();
        }
    }

    public void OnDestroy()
    {
        // Checked because the messenger may already be destroyed when the scene unloads.
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("credits", OnCreditsMessage);
        }
    }

    public void GoToTitle()
    {
        SceneLoader.Load("TitleScreen");
    }

}
