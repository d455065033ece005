using System;
using UnityEngine;

/// <summary>
/// Manages retrieving and storing information about the local time that can't be manipulated by the user.
/// This class will always report the time that the device knows, and request a better time from servers
/// in the event that it's available.
/// </summary>
public class NetworkTime : MonoBehaviour
{
	private const string LAST_NETWORK_CONNECT_DATE_KEY = "NetworkStateManager::LastNetworkDate";
	private const float REQUERY_SECONDS = 2 * 60.0f; //Every two minutes we'll send a query to the server (only in the event of bad info)

	private static float s_query_heartbeat = 0;

	private static bool s_is_initialized;

	/// <summary>
	/// Fired when we successfully receive a date from the server.
	/// </summary>
	public static event Action<DateTime> on_date_query_success_event;

	/// <summary>
	/// Fires when we fail to receive a date from the server.
	/// </summary>
	public static event Action on_date_query_fail_event;

	//Last confirmed date on server
	public static DateTime LastConfirmedDate { get; private set; }

	//Time.unscaledTime of last confirmed date
	public static float TimeOfLastConfirmedDate { get; private set; }

	//Have we queried the network-date?
	public static bool IsLoginDateSet { get; private set; }

	private const int MAX_NUM_HISTORY = 100;
	private const string HISTORY_SAVE_KEY = "NetworkStateManager::NetworkDateHistory";
	private static CircularBuffer<string> s_network_date_history;

	public static void initialize()
	{
		if ( s_is_initialized )
		{
			return;
		}

		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
		SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
		SessionManager.OnApplicationQuitEvent += on_application_quit_listener;
		NetworkStateManager.OnConnectedEvent += on_network_connected_listener;
		NetworkStateManager.on_date_set_event += on_date_set_listener;
		UnityEventManager.Instance.on_unity_update_event += on_unity_update_listener;

		long date_string_int;
		date_string_int = new DateTime().ToBinary();
		// The default is the binary form of new DateTime(), so a missing key gives
		// DateTime.MinValue.
		string date_string = PlayerPrefs.GetString( LAST_NETWORK_CONNECT_DATE_KEY, date_string_int.ToString() );

		DateTime date = new DateTime();
		// Bad or unreadable stored text falls back to new DateTime() and does not throw.
		if ( long.TryParse( date_string, out date_string_int ) )
		{
			try
			{
				date = DateTime.FromBinary( date_string_int );
			}
			catch( Exception ){}
		}
		
		LastConfirmedDate = date;

		// Called before s_is_initialized is set, but the listeners are already subscribed, so a
		// date arriving now is handled.
		update_network_date();
		
		s_is_initialized = true;
	}

	public static CircularBuffer<string> NetworkDateHistory
	{
		get
		{
			if ( s_network_date_history == null )
			{
				s_network_date_history = new CircularBuffer<string>( MAX_NUM_HISTORY );

				string hist = PlayerPrefs.GetString( HISTORY_SAVE_KEY );
				// An empty or missing saved value splits into one empty entry, which is added to
				// the history.
				string[] dates = hist.Split( '|' );
				for ( int i = 0; i < dates.Length; ++i )
				{
					s_network_date_history.Add( dates[i] );
				}
			}

			return s_network_date_history;
		}

		private set
		{
			s_network_date_history = value;
		}
	}

	public static void update_network_date()
	{
		s_query_heartbeat = 0;
			
		if ( NetworkStateManager.isConnected )
		{
			NetworkStateManager.query_network_date();
		}
		else if ( on_date_query_fail_event != null )
		{
			// IsLoginDateSet is cleared only when a fail listener exists.
			IsLoginDateSet = false;
			on_date_query_fail_event();
		}
	}

	public static DateTime ProjectedDate
	{
		get
		{
			if ( !IsLoginDateSet )
			{
				return new DateTime();
			}

			// Whole seconds elapsed since the confirmation, measured on unscaledTime so timeScale
			// has no effect. Example: 90.7 s later adds 90 s.
			return LastConfirmedDate + new TimeSpan( 0, 0, Mathf.FloorToInt( Time.unscaledTime - TimeOfLastConfirmedDate ) );
		}
		set
		{
			// A set date is confirmed now and projected on from here; new DateTime() unsets it.
			LastConfirmedDate = value;
			TimeOfLastConfirmedDate = Time.unscaledTime;
			IsLoginDateSet = value != new DateTime();
		}
	}

	//Polling to see if we have network connection
	private static void on_unity_update_listener( float delta_time )
	{
		if (NetworkStateManager.isConnected && !IsLoginDateSet )
		{
			//Scheduled poll to update the network date if the game was loaded without an internet connection
			if ( s_query_heartbeat < REQUERY_SECONDS )
			{
				// Counts only while online and unconfirmed; after 120 s it re-queries, and
				// update_network_date resets the counter.
				s_query_heartbeat += delta_time;
			}
			else
			{
				update_network_date();
			}
		}
	}

	private static void on_network_connected_listener( bool is_connected )
	{
		if ( is_connected )
		{
			update_network_date();
		}
	}

	private static void on_application_resume_listener( bool new_session )
	{
		// Cleared on resume so ProjectedDate returns new DateTime() until the server confirms
		// again, because unscaledTime may not cover the time spent paused.
		IsLoginDateSet = false;
		update_network_date();
	}

	private static void on_application_pause_listener( bool new_session )
	{
		save_last_confirmed_date();
	}

	private static void on_application_quit_listener()
	{
		save_last_confirmed_date();
	}

	private static void on_date_set_listener( DateTime date )
	{
		if ( Singleton<Automation>.Instance.IsEnabled )
		{
			date = DateTime.UtcNow; //If we're in automation mode, use the device time.
		}

		s_query_heartbeat = 0;

		//NetworkTime has been proven to return an older time on resume; prevents that
		if ( LastConfirmedDate >= date )
		{
			IsLoginDateSet = false;
			if ( on_date_query_fail_event != null )
			{
				on_date_query_fail_event();
			}
			return;
		}

		LastConfirmedDate = date;
		TimeOfLastConfirmedDate = Time.unscaledTime;
		IsLoginDateSet = true;
		save_last_confirmed_date();
		update_history();
		
		if ( on_date_query_success_event != null )
		{
			on_date_query_success_event( LastConfirmedDate );
		}
	}

	private static void save_last_confirmed_date()
	{
		if ( IsLoginDateSet )
		{
			// Stores the projected time and not the raw last confirmation, so the saved value
			// covers the time elapsed since that confirmation.
			PlayerPrefs.SetString( LAST_NETWORK_CONNECT_DATE_KEY, ProjectedDate.ToBinary().ToString() );
		}
	}

	private static void update_history()
	{
		string date = string.Format( "NetworkTime {0} - DeviceTime: {1}", LastConfirmedDate, DateTime.UtcNow );
	   // Entries where server and device time differ by more than one minute are wrapped in bold
	   // tags.
	   if ( Math.Abs( ( LastConfirmedDate - DateTime.UtcNow ).TotalMinutes ) > 1 )
		{
			date = date.Insert(0, "<b>") + "</b>";
		}
		NetworkDateHistory.Add( date );
		PlayerPrefs.SetString( HISTORY_SAVE_KEY, String.Join( "|", NetworkDateHistory.ToArray() ) );
	}
}
