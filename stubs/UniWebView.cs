// Stand-in for the UniWebView plug-in: a web view that fetches its page (http, https or file) and
// raises OnPageFinished or OnPageErrorReceived on a later frame; it draws nothing. The back key
// (Escape) asks OnShouldClose.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public class UniWebView : MonoBehaviour
{
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
    public delegate void PageErrorReceivedDelegate(UniWebView webView, int errorCode, string errorMessage);
    public delegate bool ShouldCloseDelegate(UniWebView webView);
    public delegate void WebContentProcessTerminatedDelegate(UniWebView webView);
    public event PageFinishedDelegate OnPageFinished;
    public event PageErrorReceivedDelegate OnPageErrorReceived;
    public event ShouldCloseDelegate OnShouldClose;
    public event WebContentProcessTerminatedDelegate OnWebContentProcessTerminated;

    static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    (int status, string page, string error)? loaded;
    public string Url { get; private set; }
    public string Page { get; private set; }
    public bool Shown { get; private set; }
    public Rect Frame { get; private set; }
    public RectTransform ReferenceRectTransform { get; set; }
    public Color BackgroundColor { get; set; }
    public string SpinnerText { get; private set; }

    /// <summary>
    /// These three settings are ignored here.
    /// </summary>
    public void SetShowSpinnerWhileLoading(bool flag) { }
    public void SetLoadWithOverviewMode(bool flag) { }
    public void SetShowToolbar(bool show, bool animated, bool onTop, bool adjustInset) { }
    public void SetSpinnerText(string text) => SpinnerText = text;
    public void UpdateFrame() => Frame = ReferenceRectTransform != null ? ReferenceRectTransform.rect : Frame;

    // Fetched at once; the page or its error is reported on the next frame.
    public void Load(string url)
    {
        Url = url;
        try
        {
            var uri = new Uri(url);
            if (uri.IsFile) loaded = (200, File.ReadAllText(uri.LocalPath), null);
            else
            {
                // The request blocks the calling frame, for up to the ten-second timeout, whereas
                // the plug-in loads the page without blocking.
                var response = http.GetAsync(uri).GetAwaiter().GetResult();
                loaded = ((int)response.StatusCode, response.Content.ReadAsStringAsync().GetAwaiter().GetResult(), null);
            }
        }
        catch (Exception e) when (e is IOException || e is HttpRequestException || e is UriFormatException || e is TaskCanceledException || e is UnauthorizedAccessException)
        {
            // Every failure reports error code -1 here, whereas the plug-in passes the platform's
            // own error code.
            loaded = (-1, null, e.Message);
        }
    }

    public void Reload() => Load(Url);
    public void Show(bool fade, UniWebViewTransitionEdge edge, float duration) { UpdateFrame(); Shown = true; }
    public void Hide(bool fade, UniWebViewTransitionEdge edge, float duration) => Shown = false;

    void Update()
    {
        if (loaded is var (status, page, error))
        {
            loaded = null;
            Page = page;
            if (error == null) OnPageFinished?.Invoke(this, status, Url);
            else OnPageErrorReceived?.Invoke(this, status, error);
        }
        if (Shown && Input.GetKeyDown(KeyCode.Escape) && (OnShouldClose?.Invoke(this) ?? true))
        {
            Shown = false;
            Destroy(this);
        }
    }
}
