/*
 * Scrolls the credits text upward and, once the last entry passes the top marker, announces
 * "textfinished" on the "credits" channel, which the controller uses to close the book.
 */
using System.Collections;
using UnityEngine;

public class CreditsText : MonoBehaviour
{
    public Transform lastObject;
    public Transform top;

    public bool titleScreenOnEnd;

    public float speed = 0.3f;

    public void Update()
    {
        // Moves speed units per second whatever the frame rate.
        transform.position += Vector3.up * speed * Time.deltaTime;

        if (lastObject && top)
        {
            Vector3 pos = lastObject.transform.position;
            if (pos.y > top.transform.position.y)
            {
                Messenger.instance.Publish("credits", new Message(this, "textfinished"));
                // Disabling stops Update, so the message is sent once; the coroutine started below
                // keeps running, as disabling a component does not stop its coroutines.
                enabled = false;

                if (titleScreenOnEnd)
                {
                    StartCoroutine(GoToTitleScreen());
                }
            }
        }
    }

    private IEnumerator GoToTitleScreen()
    {
        yield return new WaitForSeconds(5);
        SceneLoader.Load("TitleScreen");
    }

}
