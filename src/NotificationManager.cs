using UnityEngine;

/// <summary>
/// Shows short messages to the player; on a device this is a toast, here it goes to the log.
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
    public void ShowToastOnUiThread(string message)
    {
        Debug.Log("Toast: " + message);
    }
}
