using System;
using System.Threading;
using Steamworks;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// What the services' tests share: waiting for the sharing server's answer (it comes on another thread) while frames
// run, a drawing already on the server, and the Steam share canvas as the PC build's scene holds it.
public static class ServiceScene
{
    public static void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Thread.Sleep(5);
            Runner.Frame();
        }
        Assert.True(done(), "timed out");
    }

    // A drawing shared earlier by someone else: its id on the server.
    public static string Posted(DrawingData drawing)
    {
        string url = new HttpClient().PostDrawing(drawing, false).Wait().Result;
        return url.Substring(url.IndexOf("id=", StringComparison.Ordinal) + 3);
    }

    // The share canvas (inactive until shown) with its panels, the friends list and the friend button prefab whose
    // click invites (the prefab's onClick calls Share, as set in the inspector).
    public static SteamShareCanvas ShareCanvas()
    {
        GameObject root = new GameObject("Steam Share Canvas");
        root.SetActive(false);
        SteamShareCanvas canvas = root.AddComponent<SteamShareCanvas>();
        canvas.shareLink = GameHost.Scenes.Child<Text>("Share Link", root.transform);
        canvas.sharePanel = GameHost.Scenes.Child<Image>("Share Panel", root.transform);
        canvas.successPanel = GameHost.Scenes.Child<Image>("Success Panel", root.transform);
        canvas.scrollRect = GameHost.Scenes.Child<ScrollRect>("Scroll", canvas.sharePanel.transform);
        canvas.content = GameHost.Scenes.Child<VerticalLayoutGroup>("Content", canvas.scrollRect.transform);
        canvas.content.gameObject.AddComponent<RectTransform>();
        canvas.content.spacing = 4;

        GameObject prefab = new GameObject("Steam User Button");
        SteamUserButton button = prefab.AddComponent<SteamUserButton>();
        button.rectTransform = prefab.AddComponent<RectTransform>();
        button.rectTransform.sizeDelta = new Vector2(300, 40);
        button.button = prefab.AddComponent<Button>();
        button.button.onClick.StandInAddPersistentCall(button, "Share");
        button.userName = GameHost.Scenes.Child<Text>("Name", prefab.transform);
        button.avatar = GameHost.Scenes.Child<RawImage>("Avatar", prefab.transform);
        canvas.buttonPrefab = button;
        canvas.buttons = new System.Collections.Generic.List<SteamUserButton>();
        root.SetActive(true);
        return canvas;
    }
}
