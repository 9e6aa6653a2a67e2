// Stand-in for the maker's native Android plug-in adaptor (GarnoviaAndroidPluginAdaptor: local notifications); see README.
// There is no device here: it prints the notification it would schedule.
using UnityEngine;

public class GarnoviaAndroidPluginAdaptor
{
    private static GarnoviaAndroidPluginAdaptor _instance;

    public static GarnoviaAndroidPluginAdaptor instance
    {
        get
        {
            if (_instance == null) _instance = new GarnoviaAndroidPluginAdaptor();
            return _instance;
        }
    }

    /// <summary>Schedules a local notification `seconds` from now (printed only). The last flag is passed on unread.</summary>
    public void SetPendingNotificationBySeconds(int id, int seconds, string title, string message, bool flag)
    {
        Debug.Log("[Notification] #" + id + " in " + seconds + " s: " + title + " - " + message + " (" + flag + ")");
    }
}
