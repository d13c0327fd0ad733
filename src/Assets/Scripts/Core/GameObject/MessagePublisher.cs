/*
 * Publishes a Message on the Messenger channel named by key. It sends the stored message unless a
 * non-empty replacement is passed.
 */
using UnityEngine;

public class MessagePublisher : MonoBehaviour
{
    public string key;
    public string message;

    public MessagePublisher()
    {
    }

    public void PublishMessage(string newMessage = "")
    {
        if(string.IsNullOrEmpty(newMessage))
        {
            Messenger.instance.Publish(key, new Message(this, message));
        }
        else
        {
            Messenger.instance.Publish(key, new Message(this, newMessage));
        }
    }
}
