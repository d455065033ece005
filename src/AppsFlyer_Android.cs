/*
 * Forwards tracking calls to static methods of a Java class through Unity's AndroidJavaClass,
 * which is created once on first use and then reused.
 */
using UnityEngine;

public class AppsFlyer_Android
{
	private static AndroidJavaClass s_plugin_class;
	
	/// <summary>
	/// Returns the cached AndroidJavaClass typed as its base, AndroidJavaObject; CallStatic then
	/// invokes the Java method of the given name with the given arguments.
	/// </summary>
	private static AndroidJavaObject PluginInstance {
		get {
			
			if (s_plugin_class == null){
				
				s_plugin_class = new AndroidJavaClass("com.dalratec.GCAppsFlyer");
			}
			
			return s_plugin_class;
		}
	}
	
	//basic event
	public static void track_event(string event_name)
	{
		PluginInstance.CallStatic("track_event", event_name);
	}
	
	//event with value
	public static void track_event(string event_name, int event_value)
	{
		PluginInstance.CallStatic("track_event_with_value", event_name, event_value);
	}
	
	//purchase value
	public static void track_purchase(float revenue_amount)
	{
		PluginInstance.CallStatic("track_purchase", revenue_amount);
	}
	
	public static void track_player_level(int level)
	{
		PluginInstance.CallStatic("track_player_level", level);
	}
}
