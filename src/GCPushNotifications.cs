/*
 * Passes reads and clears of push-notification reward information straight to the Android bridge,
 * adding no checks.
 */
using UnityEngine;

public class GCPushNotifications
{
	public static string get_push_notification_reward_information()
	{	
		return GCPushNotificationsAndroid.get_push_notification_reward_information();
	}
	
	public static void clear_reward_information()
	{
		GCPushNotificationsAndroid.clear_reward_information();
	}
}
