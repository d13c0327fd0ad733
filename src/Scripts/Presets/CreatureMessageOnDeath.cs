/*
 * Publishes the configured message under the configured key when SendMessage is called.
 */
using UnityEngine;

public class CreatureMessageOnDeath : MonoBehaviour
{
    public string key;
    public string message;

    public void SendMessage()
    {
        Messenger.instance.Publish(key, new Message(this, message));
    }
}
