/*
 * On Android only, Start schedules three local notifications with ids 1, 2 and 3 at delay, twice
 * delay and three times delay seconds. Each carries title and a random entry of
 * AppInfo.Instance.notifications, so a delay of 600 gives 10, 20 and 30 minutes.
 */
using UnityEngine;

public class Notifications : MonoBehaviour
{
	public int delay;

	public string title;
	public string[] strings;

	void Start ()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			LocalNotification.SendNotification(1, System.TimeSpan.FromSeconds(delay), title, AppInfo.Instance.notifications[Random.Range(0, AppInfo.Instance.notifications.Length)]);
			LocalNotification.SendNotification(2, System.TimeSpan.FromSeconds(delay*2), title, AppInfo.Instance.notifications[Random.Range(0, AppInfo.Instance.notifications.Length)]);
			LocalNotification.SendNotification(3, System.TimeSpan.FromSeconds(delay*3), title, AppInfo.Instance.notifications[Random.Range(0, AppInfo.Instance.notifications.Length)]);
		}


	}
}
