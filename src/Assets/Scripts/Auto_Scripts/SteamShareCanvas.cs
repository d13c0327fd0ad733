/*
 * Shows a popup that lists the user's immediate Steam friends as share buttons. Show stores the
 * share text and URL, resets to the share panel, activates the popup and rebuilds the list, then
 * shows the spinner after the frame ends. Each button gets a friend's id, name, avatar and the
 * share text, and clicking it switches to the success panel. ShareLink opens the URL and hides
 * everything.
 */
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SteamShareCanvas : MonoBehaviour
{
    public static SteamShareCanvas instance;
    public Text shareLink;
    public Image sharePanel;
    public Image successPanel;
    public ScrollRect scrollRect;
    public VerticalLayoutGroup content;
    public SteamUserButton buttonPrefab;
    public List<SteamUserButton> buttons;

    private string _shareString;
    private string _shareUrl;

    public void Awake()
    {
        // Other code reaches the popup through this static field; the popup starts hidden until
        // Show is called.
        instance = this;
        gameObject.SetActive(false);
    }

    public void Show(string shareString, string shareUrl)
    {
        _shareString = shareString;
        _shareUrl = shareUrl;
        sharePanel.gameObject.SetActive(true);
        successPanel.gameObject.SetActive(false);
        gameObject.SetActive(true);

        Popuplate();

        // but, wait for render resizing...
        StartCoroutine(WaitShowSpinner());
    }

    public IEnumerator WaitShowSpinner()
    {
        yield return new WaitForEndOfFrame();
        GameScreen.instance.ShowSpinner();
    }

    public void Hide()
    {
        GameScreen.instance.HideSpinner();
        gameObject.SetActive(false);
    }

    public void Success()
    {
        sharePanel.gameObject.SetActive(false);
        successPanel.gameObject.SetActive(true);
    }

    public void Popuplate()
    {
        // Destroys the buttons from any earlier Show so repeated calls don't stack duplicate
        // entries.
        foreach (var button in buttons)
        {
            Destroy(button.gameObject);
        }

        buttons.Clear();

        int count = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
        Debug.Log("Listing " + count + " Friends.");

        RectTransform root = content.GetComponent<RectTransform>();
        // Height is the padding plus one spacing, then each button adds its height and a spacing:
        // spacing 10, padding 5 and 5, two 40-high buttons gives 20 + 50 + 50 = 120.
        float height = content.spacing + content.padding.top + content.padding.bottom;
        for (int i = 0; i < count; i++)
        {
            var friendID = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
            var name = SteamFriends.GetFriendPersonaName(friendID);

            var button = Instantiate(buttonPrefab);
            button.id = friendID;
            button.userName.text = name;
            button.shareString = _shareString;
            button.rectTransform.SetParent(content.transform);
            // Success is added next to any listeners the prefab already has.
            button.button.onClick.AddListener(Success);
            button.avatar.texture = GetFriendAvatar(friendID);
            
            height += button.rectTransform.sizeDelta.y + content.spacing;
            
            buttons.Add(button);
            // SetParent keeps the world scale by default, which can change localScale, so it is
            // reset here.
            button.transform.localScale = Vector3.one;
        }

        // Only the height changes; the content width is kept.
        root.sizeDelta = new Vector2(root.sizeDelta.x, height);        
        scrollRect.Rebuild(CanvasUpdate.PostLayout);
    }

    public Texture2D GetFriendAvatar(CSteamID friendID)
    {
        int imageId = SteamFriends.GetSmallFriendAvatar(friendID);
        uint width;
        uint height;
        bool ret = SteamUtils.GetImageSize(imageId, out width, out height);
        // A failed or zero size lookup returns null, leaving that button's avatar without a
        // texture.
        if (ret && width > 0 && height > 0)
        {
            // Four bytes per RGBA pixel: a 32x32 avatar needs 4096 bytes.
            byte[] image = new byte[width * height * 4];
            ret = SteamUtils.GetImageRGBA(imageId, image, (int)(width * height * 4));
            if (ret)
            {
                Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, true);
                // Unity raw texture data starts at the bottom row, so the rows are reversed before
                // loading.
                texture.LoadRawTextureData(FlipRows(image, (int)width, (int)height));
                texture.Apply();
                return texture;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Copies row y to row height-1-y; with height 3, row 0 goes to 2, row 1 stays and row 2 goes
    /// to 0.
    /// </summary>
    private static byte[] FlipRows(byte[] image, int width, int height)
    {
        int stride = width * 4;
        byte[] flipped = new byte[image.Length];
        for (int y = 0; y < height; y++)
        {
            System.Array.Copy(image, y * stride, flipped, (height - 1 - y) * stride, stride);
        }
        return flipped;
    }

    public void ShareLink()
    {
        Application.OpenURL(_shareUrl);
        Hide();
    }
}
