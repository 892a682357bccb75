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
    Task<(int status, string page)> loading;
    public string Url { get; private set; }
    public string Page { get; private set; }
    public bool Shown { get; private set; }
    public Rect Frame { get; private set; }
    public RectTransform ReferenceRectTransform { get; set; }
    public Color BackgroundColor { get; set; }
    public string SpinnerText { get; private set; }

    public void SetShowSpinnerWhileLoading(bool flag) { }
    public void SetLoadWithOverviewMode(bool flag) { }
    public void SetShowToolbar(bool show, bool animated, bool onTop, bool adjustInset) { }
    public void SetSpinnerText(string text) => SpinnerText = text;
    public void UpdateFrame() => Frame = ReferenceRectTransform != null ? ReferenceRectTransform.rect : Frame;

    public void Load(string url)
    {
        Url = url;
        loading = Task.Run(async () =>
        {
            var uri = new Uri(url);
            if (uri.IsFile) return (200, await File.ReadAllTextAsync(uri.LocalPath));
            var response = await http.GetAsync(uri);
            return ((int)response.StatusCode, await response.Content.ReadAsStringAsync());
        });
        // Fetched at once; the page or its error is reported on the next frame.
        try { loading.Wait(); } catch (AggregateException) { }
    }

    public void Reload() => Load(Url);
    public void Show(bool fade, UniWebViewTransitionEdge edge, float duration) { UpdateFrame(); Shown = true; }
    public void Hide(bool fade, UniWebViewTransitionEdge edge, float duration) => Shown = false;

    void Update()
    {
        if (loading != null && loading.IsCompleted)
        {
            var done = loading;
            loading = null;
            if (done.IsCompletedSuccessfully)
            {
                Page = done.Result.page;
                OnPageFinished?.Invoke(this, done.Result.status, Url);
            }
            else OnPageErrorReceived?.Invoke(this, -1, done.Exception.InnerException.Message);
        }
        if (Shown && Input.GetKeyDown(KeyCode.Escape) && (OnShouldClose?.Invoke(this) ?? true))
        {
            Shown = false;
            Destroy(this);
        }
    }
}
