/*
 * Calls static Java methods through a plugin object that plugin_instance fetches once, through the
 * Java class's static "instance" method, and caches for every later call.
 */
using UnityEngine;

public class GCPushNotificationsAndroid
{
	static AndroidJavaObject s_plugin_class;
	static AndroidJavaObject plugin_instance()
	{
		// The object is fetched only while the cache is null, so later calls skip the Java class
		// lookup.
		if (s_plugin_class == null)
		{
			using (AndroidJavaClass cls = new AndroidJavaClass("com.dalratec.GCPushNotifications"))
			{
				s_plugin_class = cls.CallStatic<AndroidJavaObject>("instance");
			}
		}
		
		return s_plugin_class;
	}
	
	public static string get_push_notification_reward_information()
	{
		return plugin_instance().CallStatic<string>("get_push_notification_reward_information");
	}
	
	public static void clear_reward_information()
	{
		plugin_instance().CallStatic("clear_reward_information");
	}
}
