/*
 * Holds one friend entry's UI parts; Share sends that Steam friend a game invite carrying the
 * stored share string, with id set from code.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class SteamUserButton : MonoBehaviour
{
    public Text userName;
    public RectTransform rectTransform;
    public Button button;
    public RawImage avatar;
    [HideInInspector]
    public CSteamID id;
    public string shareString;

    public void Share()
    {
        SteamFriends.InviteUserToGame(id, shareString);
    }
}
