/*
 * On iPhone it tries the Facebook app's profile link first and opens the web page only if OpenUrl
 * returns false. Other platforms go straight to the web page.
 */
using UnityEngine;

public class UIFacebookURL : MonoBehaviour
{
    public void OpenFacebook()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (!FileService.instance.OpenUrl("fb://profile/000000000000000"))
            {
                FileService.instance.OpenUrl("http://www.facebook.com/ExampleGamePage");
            }
        }
        else
        {
            FileService.instance.OpenUrl("http://www.facebook.com/ExampleGamePage");
        }
    }
}
