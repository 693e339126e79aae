// Plain stand-ins for two services the game calls, not the services: Google Analytics (the
// GoogleAnalyticsV3 component) and the device's local notifications. Each prints the call as the
// service would have received it.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen (string title)
	{
		print ("analytics screen: " + title);
	}
}

public class LocalNotification
{
	public static void SendNotification (int id, long delaySeconds, string title, string message, Color32 color, bool sound, bool vibrate, bool lights, string bigIcon)
	{
		Debug.Log ("notification " + id + " in " + delaySeconds + " s: " + title + " - " + message);
	}

	public static void CancelNotification (int id)
	{
		Debug.Log ("notification " + id + " cancelled");
	}
}
