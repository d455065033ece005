// Session_Manager.cs
// Manages session data required for analytics

using System;
using UnityEngine;

/// <summary> 
/// This class handles the creation and use of session variables. All paramters are globally static.
/// </summary>
public class SessionManager : MonoBehaviour
{
	/// <summary>
	/// The GameObject name the Instance getter searches for, so an object with this name placed in
	/// a scene is reused rather than duplicated.
	/// </summary>
	private const string SESSION_OBJECT_NAME = "SessionManager";
#region Session Variables
	private const string SESSION_NUMBER_SAVE_KEY = "Sessions:num_played";			//!< Name used to save sessions played.
	private const string TOTAL_ELAPSED_GAME_TIME_SAVE_KEY = "SessionManager.GameTime.Elapsed";	//!< Name used to save elapsed game time to PlayerPrefs.
	private const string TIME_OF_FIRST_RUN_SAVE_KEY = "SessionManager.GameTime.TimeOfFirstRun";	//!< Name used to save the UTC epoch timestamp of first launch.

#endregion

#region Session Events

/// <summary> Called when the application is being paused. The parameter indicates whether the next resume starts a new session.</summary>
	private event Action<bool> on_application_pause_event;

/// <summary> Called when the application is being resumed. An argument indicates whether the app is starting a new session.</summary>
	private event Action<bool> on_application_resume_event;

/// <summary> Called when the application is quiting.</summary>
	private event Action on_application_quit_event;

/// <summary> Called when a user is starting a new session on the next application resume.</summary>
	private event Action on_new_session_clean_up_event;
#endregion

#region Session Properties
	/// <summary> Accumulated game time since install. Adjusted for each game time update and saved on pause and quit. </summary>
	public static float TotalSecondsInGame
	{
		get
		{
			// Only need to load if we haven't already.
			if(!s_is_elasped_time_loaded)
			{
				// Reading the total before the first Update would otherwise return 0 instead of
				// the saved value.
				Instance.load();
			}
			return s_total_seconds_in_game;
		}
		private set
		{
			s_total_seconds_in_game = value; 
		}
	}

	/// <summary> The first time the application was run on this device.  </summary>
	public static double TimeOfFirstRun
	{
		get
		{        
			// Reads 0 until Start has run on the live instance.
			return s_time_of_first_run ?? 0;
		}
	}
#endregion

	/// <summary> Property used to access the single instance. Instantiates the singleton, spawns an object, and loads an instance the sessions manager should it not already exist. </summary>
	private static SessionManager Instance
	{
		get
		{
			// s_instance is assigned before load and increment_session_played run, so their own
			// Instance reads return it and do not re-enter this branch.
			if(s_instance == null)
			{
                var session_object = GameObject.Find(SESSION_OBJECT_NAME);
                if (session_object == null)
                {
                    session_object = new GameObject(SESSION_OBJECT_NAME);
                }
                s_instance = session_object.GetComponent<SessionManager>();
                if (s_instance == null)
                {
                    s_instance = session_object.AddComponent<SessionManager>();
                }
                s_instance.load();
				// Creating the instance counts a session, so the first access of any static member
				// in a run adds one to the saved count.
				increment_session_played();
				// Keeps the object, its counters and its event subscribers across scene loads.
				DontDestroyOnLoad(session_object);
			}
			return s_instance;
		}
	}


#region Session Events
/// <summary> Allows caller to determine when the application pauses. </summary>
/// <param name="bool : param newSessionOnResume"> Whether the next resume starts a new session. </param>
 public static event Action<bool> OnApplicationPauseEvent
	{
		add
		{
			Instance.on_application_pause_event += value;
		}
		remove
		{
			Instance.on_application_pause_event -= value;
		}
	}

/// <summary> Allows caller to determine when the application resumes. </summary>
/// <param name="bool : param newSessionStatus"> Whether the app is starting a brand new session. </param>
 public static event Action<bool> OnApplicationResumeEvent
	{
		add
		{
			Instance.on_application_resume_event += value;
		}
		remove
		{
			Instance.on_application_resume_event -= value;
		}
	}

///<summary> Allows caller to act when the application quits. </summary>
/// No arguments
 public static event Action OnApplicationQuitEvent
	{
		add
		{
			Instance.on_application_quit_event += value;
		}
		remove
		{
			Instance.on_application_quit_event -= value;
		}
	}

/// <summary> Allows caller to perfom clean up when the application resumes and no longer a continuation of a previous session. </summary>
 public static event Action OnNewSessionCleanUpEvent
	{
		add
		{
			Instance.on_new_session_clean_up_event += value;
		}
		remove
		{
			Instance.on_new_session_clean_up_event -= value;
		}
	}
#endregion

	/// <summary> Allows caller to indicate the next app resume should start a new session or not. </summary>
	/// <param name="bool : param new_session_on_resume"> Whether the app should be considered a new session on resume. </param>
	public static void set_start_new_session_on_resume(bool new_session_on_resume)
	{
		s_start_new_session_on_next_resume = new_session_on_resume;
	}

#region MONO
	private void Start()
	{
		if(s_instance != null && s_instance != this)
		{
			// Removes only this component; the GameObject it sits on is left alone.
			Destroy(this);    // new instance cannot replace existing instance
			return;
		}

		if(s_time_of_first_run == null)
		{
			// Only an empty or missing value counts as a first run; the stored string is kept from
			// then on so the date never moves.
			string timestamp = PlayerPrefs.GetString(TIME_OF_FIRST_RUN_SAVE_KEY, null);
			if(string.IsNullOrEmpty(timestamp))
			{
				timestamp = DateTimeUtilities.get_epoch_utc_timestamp();
				PlayerPrefs.SetString(TIME_OF_FIRST_RUN_SAVE_KEY, timestamp);
				PlayerPrefs.Save();
			}
			s_time_of_first_run = Convert.ToDouble(timestamp);
		}
	}

	private void OnApplicationPause(bool paused)
	{
		// Saves on both pause and resume, so the play time is written before the app may be killed
		// in the background.
		save();

		if(paused)
		{
			// Cleanup runs before the pause listeners, and only when the next resume will start a
			// new session.
			if(on_new_session_clean_up_event != null && s_start_new_session_on_next_resume)
			{
				on_new_session_clean_up_event();
			}

			if(on_application_pause_event != null)
			{
				on_application_pause_event(s_start_new_session_on_next_resume);
			}
		}
		else
		{
			bool is_new_session = s_start_new_session_on_next_resume;
			// Resets to true, so a false set through set_start_new_session_on_resume holds for one
			// resume only.
			s_start_new_session_on_next_resume = true;
			if(is_new_session)
			{
				if(s_instance == null)
				{
					// Creating the instance already counts this session.
					SessionManager created_instance = Instance;
				}
				else
				{
					increment_session_played();
				}
			}

			if(on_application_resume_event != null)
			{
				on_application_resume_event(is_new_session);
			}
		}
	}

	private void OnApplicationQuit()
	{
		save();

		if(on_application_quit_event != null)
		{
			on_application_quit_event();
		}
	}

	private void Update()
	{
		if(!s_is_elasped_time_loaded)
		{
			load();
		}

		// Unscaled time keeps counting when Time.timeScale is 0 or slowed, so menus that pause the
		// game still add to play time.
		TotalSecondsInGame += Time.unscaledDeltaTime;
	}
#endregion

#region Functions
	private void load()
	{
		// Guards against overwriting time already counted in this run with the older saved value.
		if(s_is_elasped_time_loaded)
		{
			return;
		}
		TotalSecondsInGame = PlayerPrefs.GetFloat(TOTAL_ELAPSED_GAME_TIME_SAVE_KEY, 0.0f);
		s_is_elasped_time_loaded = true;
	}

	private void save()
	{
		// Sets the value without calling PlayerPrefs.Save; it is written to disk whenever Unity or
		// other code next saves.
		PlayerPrefs.SetFloat(TOTAL_ELAPSED_GAME_TIME_SAVE_KEY, TotalSecondsInGame);
	}

	/// <summary> Returns the number of sessions the user has played. </summary>
	/// <returns> returns : Int representing the total sessions played. </returns>
	public static int get_num_sessions_played()
	{
        // The Instance read here may itself count the first session, so this branch only adds one
        // when the count is still 0.
        if(Instance.m_num_sessions <= 0)
        {
            increment_session_played();
        }
        return Instance.m_num_sessions;
	}

	/// <summary> Performs the session played incrementing for the user.  </summary>
	private static void increment_session_played()
	{
			// Counts from the saved value, not m_num_sessions; a stored 4 becomes 5, in memory and
			// in PlayerPrefs.
			Instance.m_num_sessions = PlayerPrefs.GetInt(SESSION_NUMBER_SAVE_KEY, 0) + 1;
			PlayerPrefs.SetInt(SESSION_NUMBER_SAVE_KEY, Instance.m_num_sessions);
	}

    /// <summary>
    /// Calls to this method are removed when DEBUG is not defined, so release builds cannot fake
    /// pause or resume.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    public static void debug_pause_application(bool pause)
    {
        Instance.OnApplicationPause(pause);
    }

#endregion

#region Members
	/// <summary> Holds the number of session played by the player.  </summary>
	private int m_num_sessions;

	/// <summary> When true starts a new session on resume, when false does not. This condition is reset to true after a single resume. </summary>
	private static bool s_start_new_session_on_next_resume = true;

	/// <summary> Indicates whether or not the elapsed time has been loaded from saved settings. Prevents double loading. </summary>
	private static bool s_is_elasped_time_loaded = false;

	/// <summary> Used to track the amount of time in seconds accumulated during gamplay. </summary>
	private static float s_total_seconds_in_game = 0.0f;

	/// <summary> Static accesss variable to help singlton pattern. </summary>
	private static SessionManager s_instance = null;

	/// <summary> Backer variable initialized by Start() of the first run using epoch UTC timestamp from the device. </summary>
	private static double? s_time_of_first_run = null;

#endregion
}
