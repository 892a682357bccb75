/*
 * Drives a rewards button and a rotating message label from DataSyncManager's RewardsUpdated
 * event, and shows a reward web page in a UniWebView on demand. An active payload stores its
 * message list and starts a repeating UpdateLable timer, while ShowNotification pauses that
 * rotation for one interval. ShowRewardView adds a fresh web view component only when online.
 * Closing, HideWebView and DestroyWebView tear that component down, so each showing needs a new
 * ShowRewardView call.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab.ClientModels;
using PlayFab;
using UnityEngine.UI;
using PlayFab.UI;
using TMPro;
public class RewardsManager : Singleton<RewardsManager>
{
    public string url = "https://rewards.example";
    private bool isWebViewReady;
    public GameObject webViewGameObject;
    /// <summary>
    /// Seconds between message changes; it stays 30 until an active payload supplies
    /// refresh_interval.
    /// </summary>
    private int lableRefreshRate = 30;
    public GameObject RewardPanel;
    public GameObject RewardsButton;
    public TMP_Text RewardsMessage;
    UniWebView webView;
    bool rewardsActive = false;
    /// <summary>
    /// Stays null until the first active payload, which ShowNotification checks before it restarts
    /// rotation.
    /// </summary>
    List<string> lables;
    int lableCounter = 0;
    public RectTransform panel;
    private void Start()
    {
        ProgressBar.UpdateLabel("Loading Reward Page..");
        ProgressBar.UpdateProgress(0);
        // Subscribed once here, so each payload raised after Start reaches RewardsUpdated.
        DataSyncManager.Instance.RewardsUpdated += RewardsUpdated;
        RewardsButton.SetActive(false);
        RewardsMessage.text = "";
    }
    /// <summary>
    /// Shows the message at the counter, then advances it and wraps to zero once it reaches the
    /// count: with three messages it shows 0, 1, 2, then the counter becomes 3, and 3 % 3 resets
    /// it.
    /// </summary>
    void UpdateLable()
    {
        RewardsMessage.text = lables[lableCounter];
        lableCounter++;
        if (lableCounter % lables.Count == 0)
            lableCounter = 0;
    }
    void RewardsUpdated(Rewards rewards)
    {
        if (rewards.active)
        {
            rewardsActive = true;
            RewardsButton.SetActive(true);
            lableRefreshRate = rewards.refresh_interval;
            // Common messages come first, then Android ones, and the whole list is rebuilt on
            // every active payload.
            lables = new List<string>();
            lables.AddRange(rewards.messages.common);
            lables.AddRange(rewards.messages.android);
            // Cancels any earlier schedule so repeated payloads don't stack timers; the zero delay
            // shows a message at once.
            CancelInvoke();
            InvokeRepeating("UpdateLable", 0, lableRefreshRate);
            
        }
        else
        {

            rewardsActive = false;
            RewardsButton.SetActive(false);
            RewardsMessage.text = "";
        }
    }
    public void ShowNotification(string message)
    {
        // The notification stays until the first repeat fires after a full interval. The counter
        // is not reset, so rotation resumes where it stopped.
        CancelInvoke();
        RewardsMessage.text = message;
        // Before any active rewards payload there are no messages to rotate.
        if (lables != null)
        {
            InvokeRepeating("UpdateLable", lableRefreshRate, lableRefreshRate);
        }
    }
    private void OnPageFinished(UniWebView webView, int statusCode, string url)
    {
        Debug.Log("WebView Loaded");
        AnalyticsManager.Instance.Custom("Reward Page Loaded");
        webView.UpdateFrame();
    }
    /// <summary>
    /// Returning true lets the view close after the component is destroyed and the panel hidden.
    /// </summary>
    private bool OnWebViewShouldClose(UniWebView webView)
    {
        DestroyWebView();
        RewardPanel.SetActive(false);
        Debug.Log("Closing Webview");
        return true;
    }
    public void ShowRewardView()
    {
        AnalyticsManager.Instance.Custom("Reward Page Clicked");
        // When offline, only the label changes and no web view is created.
        if(AnalyticsManager.Instance.IsConnectedToInternet())
        {
            ProgressBar.UpdateLabel("");
            Debug.Log("Loading WebView");
            // A new component is added on every call. DestroyWebView needs this reference to be
            // non-null; HideWebView and ReloadWebView skip the view while it is null (offline).
            webView = webViewGameObject.AddComponent<UniWebView>();
            webView.SetShowSpinnerWhileLoading(true);
            webView.OnPageFinished += OnPageFinished;
            webView.OnShouldClose += OnWebViewShouldClose;
            webView.OnPageErrorReceived += OnPageErrorReceived;
            webView.OnWebContentProcessTerminated += OnWebContentProcessTerminated;
            webView.SetLoadWithOverviewMode(true);
            // The view's frame follows this panel's rect, and the finished-page handler refreshes
            // it with UpdateFrame.
            webView.ReferenceRectTransform = panel;
            webView.BackgroundColor = Color.black;
            webView.SetShowToolbar(false, false, true, false);
            webView.SetSpinnerText("Loading Reward Page..");
            webView.Load(url);
            webView.Show(false, UniWebViewTransitionEdge.None, 0.4F);
        }else
        {
            ProgressBar.UpdateLabel("Internet connection is required to load Reward Page!");
        }
    }
    void OnWebContentProcessTerminated(UniWebView webView)
    {
        Debug.Log("OnWebContentProcessTerminated");
    }

    void OnPageErrorReceived(UniWebView webView, int errorCode, string errorMessage)
    {
        Debug.Log("OnPageErrorReceived: " + errorMessage);
        ProgressBar.UpdateLabel(string.Format(errorMessage, ""));
    }
    public void HideWebView()
    {
        if (webView != null)
        {
            // Hides, then destroys the component; the close event is logged even when no view
            // existed.
            webView.Hide(false, UniWebViewTransitionEdge.None, 0.4F);
            DestroyWebView();
        }
        AnalyticsManager.Instance.Custom("Reward Page Closed");
    }
    public void DestroyWebView()
    {
        // Handlers are removed before Destroy, and the field is cleared so the null checks
        // elsewhere see no view.
        webView.OnPageFinished -= OnPageFinished;
        webView.OnShouldClose -= OnWebViewShouldClose;
        Destroy(webView);
        // Calls of DestroyWebView before ShowRewardView runs again will hit this null.
        webView = null; // Gets rid of the reference
        Debug.Log("WebView Destroyed");
    }
    public void ReloadWebView()
    {
        // Does nothing when no view is shown.
        if (webView == null)
        {
            return;
        }
        webView.Reload();
        webView.SetSpinnerText("Loading Reward Page..");
        ProgressBar.UpdateLabel("");
    }

    /// <summary>
    /// Shared status label; Start sets loading text and zero progress, and later steps reuse it for
    /// messages.
    /// </summary>
    public ProgressBarView ProgressBar;
}
