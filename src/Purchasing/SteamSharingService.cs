/*
 * Handles sharing on the Steam desktop build. It registers a per-user URL protocol in the Windows
 * registry that relaunches the game through Steam, shows share links in a Steam share canvas, and
 * opens shared drawings from launch arguments or Steam rich-presence join requests. Both incoming
 * paths go through CheckArguements, which strips the protocol prefix and slashes and passes the
 * remaining id to OnDrawing. Update must be polled to notice new command-line arguments.
 */
using System.Linq;
using Microsoft.Win32;
using UnityEngine;
using Steamworks;

public class SteamSharingService : SharingService
{
    private string _lastArguments;
    protected Callback<GameRichPresenceJoinRequested_t> m_GameRichPresenceJoinRequested = null;

    public SteamSharingService()
    {
        // Turns off link shortening for Share; ShareUrl reads the drawing id from the text after
        // the last '=' of the returned link.
        shorten                 = false;
        m_GameRichPresenceJoinRequested = Callback<GameRichPresenceJoinRequested_t>.Create(OnGameRichPresenceJoinRequested);
    }

    public override void Initialize()
    {
        base.Initialize();

        //Registry URL Protocol in Current User Registry
        RegistryKey     registryUser    = Registry.CurrentUser;
        RegistryKey     registrySoftwareClasses = registryUser.OpenSubKey("Software\\Classes", true);
        RegistryKey     steamKey        = registryUser.OpenSubKey("Software\\Valve\\Steam");
        if (steamKey != null)
        {
            string steamPath            = steamKey.GetValue("SteamExe").ToString();
            Debug.Log(steamPath);

            RegistryKey epicKey         = registrySoftwareClasses.OpenSubKey("epic2", true);
            // The protocol key is created only when absent. Its command runs the Steam executable
            // with -applaunch and passes the opened URL prefixed with '-', which CheckArguements
            // later matches as "-epic2:".
            if (epicKey == null)
            {
                Debug.Log("Creating Registry Key");
                epicKey                     = registrySoftwareClasses.CreateSubKey("epic2");
                epicKey.SetValue("URL Protocol", "epic2", RegistryValueKind.String);
                RegistryKey shellKey        = epicKey.CreateSubKey("shell");
                RegistryKey openKey         = shellKey.CreateSubKey("open");
                RegistryKey commandKey      = openKey.CreateSubKey("command");
                commandKey.SetValue(null, "\"" + steamPath + "\" -applaunch STEAM_APP_ID \"-%1\"");
            }
        }
    }

    protected override void ShareUrl(DrawingData drawing, string url)
    {
        base.ShareUrl(drawing, url);

        // A link ending in id=XYZ yields XYZ. With no share canvas or no id, the link is opened in
        // the browser instead.
        string drawingId            = url.Split('=').LastOrDefault();
        
        if (!string.IsNullOrEmpty(drawingId) && SteamShareCanvas.instance)
        {
            string shareUrl         = httpClient.baseUrl.Replace("/api/", string.Empty) + "/send?id=" + drawingId + "&url=" + System.Uri.EscapeUriString(url);
            string shareCode        = "-epic2://" + drawingId;

            SteamShareCanvas.instance.Show(shareCode, shareUrl);
        }
        else
        {
            Application.OpenURL(url);
        }
    }

    public override void Update()
    {
        string lastArgument         = System.Environment.GetCommandLineArgs().LastOrDefault();
        // Only a change in the last command-line argument triggers handling, so an unchanged
        // argument is handled once.
        if (lastArgument != _lastArguments)
        {
            _lastArguments          = lastArgument;
            CheckArguements(lastArgument);
        }
    }

    private void CheckArguements(string arguments)
    {
        if (!string.IsNullOrEmpty(arguments) && arguments.Contains("-epic2:"))
        {
            string shareCode        = arguments.Replace("-epic2:", string.Empty).Replace("/", string.Empty);
            Debug.Log("Drawing opened: " + shareCode);
            if (!string.IsNullOrEmpty(shareCode))
            {
                OnDrawing(shareCode);
            }
        }
    }

    private void OnGameRichPresenceJoinRequested(GameRichPresenceJoinRequested_t pCallback)
    {
        string shareCode            = pCallback.m_rgchConnect;
        CheckArguements(shareCode);
        Debug.Log("[" + GameRichPresenceJoinRequested_t.k_iCallback + " - GameRichPresenceJoinRequested] - " + pCallback.m_steamIDFriend + " -- " + pCallback.m_rgchConnect);
    }
}
