/*
 * Shares drawings by posting them through an HTTP client and receives shared drawings by id; the
 * static constructor picks one platform-specific instance. Share and ShareCommunity are
 * enumerators that yield once per step until the post completes, then pass the resulting link on
 * or report an error. Incoming ids from deep links or subclasses go to OnDrawing, which fetches
 * the drawing on a pool thread and sets drawing and recievedDrawing. A caller polls that flag and
 * calls UseDrawing to consume it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Unity.Threading;
using UnityEngine;

public class SharingService
{
    public static readonly SharingService instance;
    public bool recievedDrawing = false;
    public DrawingData drawing;

    private Dictionary<string, string> _communityCache = new Dictionary<string, string>();
    protected readonly HttpClient httpClient = new HttpClient();
    protected bool shorten = true;

    static SharingService()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                instance = new iOSSharingService();
                break;

            case RuntimePlatform.Android:
                instance = new AndroidSharingService();
                break;

            case RuntimePlatform.WSAPlayerX86:
            case RuntimePlatform.WSAPlayerX64:
            case RuntimePlatform.WSAPlayerARM:
                instance = new WindowsSharingService();
                break;

            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
                instance = new SteamSharingService();
                break;

            default:
                instance = new SharingService();
                break;
        }
    }

    protected SharingService()
    {
        MATSDK.MATDelegate.DeepLinkReceived += (url) => {
            if (!string.IsNullOrEmpty(url) && url.Contains("epic2://")) {
                OnDrawing(url.Replace("epic2://", string.Empty));
            }
        };
    }

    public virtual void Initialize()
    {
    }

    public virtual void Update()
    {
    }

    public IEnumerable Share(DrawingData drawing, Action<System.Exception> errorCallback)
    {
        Task<string> task       = httpClient.PostDrawing(drawing, shorten);

        // Yields null while the post is pending, so the caller must keep iterating, for example
        // one step per frame in a Unity coroutine.
        while (!task.isCompleted)
            yield return null;

        if (task.isSuccessful)
        {
            ShareUrl(drawing, task.Result);
        }
        else if (task.exception != null)
        {
            Debug.Log("Error Sharing: " + task.exception);
            if (errorCallback != null)
                errorCallback(task.exception);
        }
        else if(errorCallback != null)
        {
            errorCallback(new Exception("Cancelled by user"));
        }
    }

    public IEnumerable ShareCommunity(DrawingData drawing, Action<System.Exception> errorCallback)
    {
        string key = drawing.GetKey();
        string url;
        // Community links are cached by drawing key, so sharing the same drawing again reopens the
        // earlier link without posting it again.
        if (_communityCache.TryGetValue(key, out url) && !string.IsNullOrEmpty(url))
        { 
            FileService.instance.OpenUrl(url);
            yield break;
        }

        Task<string> task = httpClient.PostDrawing(drawing, false);

        while (!task.isCompleted)
            yield return null;

        if (task.isSuccessful)
        {
            string title    = string.Empty;
            if (drawing.name != null)
                title = drawing.name.Trim();
            AnalyticsService.instance.ShareDrawingCommunity(drawing);
            // Expects the returned link to contain '=' and takes the text after the first one as
            // the gallery id.
            string id = task.Result.Split('=')[1];
            url = "http://gallery.example/drawings/submit?drawing[title]=" + Uri.EscapeUriString(title) + "&drawing[api_id]=" + id + "&drawing[type]=" + drawing.type;
            _communityCache[key] = url;
            FileService.instance.OpenUrl(url);
        }
        else if (task.exception != null)
        {
            Debug.Log("Error Sharing: " + task.exception);
            if (errorCallback != null)
                errorCallback(task.exception);
        }
        else if(errorCallback != null)
        {
            errorCallback(new Exception("Cancelled by user"));
        }
    }

    protected virtual void ShareUrl(DrawingData drawing, string text)
    {
        AnalyticsService.instance.ShareDrawing(drawing);
    }

    public void UseDrawing()
    {
        AnalyticsService.instance.UseDrawing(drawing);
        recievedDrawing = false;
    }

    public virtual void OnDrawing(string drawingId)
    {
        Task<DrawingData> task  = httpClient.GetDrawing(drawingId);
        // The wait runs on a pool thread so the caller is not blocked; drawing and recievedDrawing
        // are set from that thread.
        ThreadPool.QueueUserWorkItem((_) =>
        {
            task.Wait();
            if (task.isSuccessful)
            {
                drawing             = task.Result;
                recievedDrawing     = true;
            }
            else
            {
                Debug.Log("Error Opening Drawing: " + task.exception);
            }
        });
    }
}
