using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class AppsFlyer
{
	public const string TYPE1_CPE = "CPE";
	public const string EVENT_REACHED = "EventReached";
	
	public static void track_event(string event_name)
	{
#if UNITY_ANDROID
		AppsFlyer_Android.track_event(event_name);
#endif

#if !DISABLE_METRICS && (UNITY_IPHONE || UNITY_ANDROID)
		track_event_with_metrics(event_name);
#endif
	}
	
	public static void track_event(string event_name, int event_value)
	{
#if UNITY_ANDROID
		AppsFlyer_Android.track_event(event_name, event_value);
#endif
		
#if !DISABLE_METRICS && (UNITY_IPHONE || UNITY_ANDROID)
		track_event_with_metrics(event_name);
#endif
	}
	
	public static void track_purchase(string revenue_amount)
	{
		float val;
		if(!float.TryParse(revenue_amount, out val))
		{
			return;
		}
		
#if UNITY_ANDROID
		AppsFlyer_Android.track_purchase(val);
#endif
		
#if !DISABLE_METRICS && (UNITY_IPHONE || UNITY_ANDROID)
		track_event_with_metrics("PurchaseMade");
#endif
	}

	public static void track_player_level(int level)
	{
#if UNITY_ANDROID
		AppsFlyer_Android.track_player_level(level);
#endif
		
#if !DISABLE_METRICS && (UNITY_IPHONE || UNITY_ANDROID)
		track_event_with_metrics("LevelReached");
#endif
	}

	private static void track_event_with_metrics(string apps_flyer_event_name)
	{
		try
		{
			//dynamically call the track event method so this plugin isn't reliant upon the integration of the event metrics plugin
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType("Metrics")).FirstOrDefault(found => found != null);
			if(type == null)
			{
				return;
			}
			
			MethodInfo method = type.GetMethod("track_event_normal", BindingFlags.Public | BindingFlags.Static);
			if(method == null)
			{
				return;
			}
			
			Type metric_event_data_type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType("MetricEventData")).FirstOrDefault(found => found != null);
			if(metric_event_data_type == null)
			{
				return;
			}
			
			ConstructorInfo constructor = metric_event_data_type.GetConstructor(new Type[]{typeof(string), typeof(string), typeof(Dictionary<string, string>)});
			if(constructor == null)
			{
				return;
			}
			
			Dictionary<string, string> extra_event_data_info = new Dictionary<string, string>();
			extra_event_data_info["Type"] = apps_flyer_event_name;
			
			object metric_event_data = constructor.Invoke(new object[]{EVENT_REACHED, TYPE1_CPE, extra_event_data_info});
			method.Invoke(null, new object[]{metric_event_data});
		}
		catch(Exception)
		{
		}
	}
}
