using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

using CyleBex.Sweepstakes;

/// <summary>
/// Manages the life cycle of all player sweepstakes.
/// 
/// CyleBex.Sweepstakes System:
///		This manager is the primary point of contact with the CyleBex.Sweepstakes API wrapper.
/// 
/// Typical Flow:
///		This manager's workflow is split into basic parts.
///		
///		1. Getting Info
///			When the game requests information about sweeps this manager gathers the info it needs from the backend in a sequence of steps. 
///			Eventually it will use an internal function to get all necessary information that it will cache for future calls if needed.
///			If an error occurs during this general process it reports the error back to whoever is listening to its events.
///		
///		2. Claiming Entries
///			Claiming entries is the next couple steps in the sweepstakes life cycle.
///			Currently the game will use its own mechanics to determine when the player has earned an entry and then call `claim_entry()` with the necessary data.
///			If any errors occur durring the process it reports back to whoever is listening to the event(s) that fail.
///			
///			On successfully entering a game a few client side things will be changed.
///			1. Adding to the Sweepstake History
/// 			This is a general record of recently started sweepstakes.
///				*Format* - Type: Sweepstake_GUID Ends: Datetime_String - Entered at DataTime_String
///			2. Add to the Entry Claim History
///				This is a general record of successful entry claims and their results.
///				*Format* - +Number Earned [Total Sweeps Entry Total] from Entry: Entry_GUID in Type: Sweepstake_GUID Time: DataTime_String
///		
///		3. Getting Results
///			Getting sweepstakes results is the last step in the sweepstakes life cycle.
///			The game will call `get_results()` to get a list of sweepstakes results the player still needs to confirm.
///			Results will be presented to the player via an interface defined by the client.
///			Once the user has confirmed the results the client will report back with data confirming the player's acknowledgment.
///			If the player won the sweepstake the interface will also gather personal information from the player to send to CyleBex should the prize need to be distributed.
///			If any errors occur durring the process it reports back to whoever is listening to the event(s) that fail.
/// 
///			On player confirm results client side we record a message to the SweepstakeHistory to timestamp when the results were confirmed.
///			When player submits their personal information we store it to use if they ever win again.
/// 
/// See Also:
///		SweepstakesApiRelay.cs
/// 
/// Events: ----------
///	*  on_get_user_history_complete - Fires when `get_user_history` finished
///	*  on_get_active_sweepstakes_complete - Fires when `get_active_sweepstakes` finished
///	*  on_get_user_info_complete - Fires when `get_user_info` finished
///	*  on_get_user_info_failed - Fires when `get_user_info` failed
///	*  on_get_available_entries_complete - Fires when `get_available_entries` finished
///	*  on_get_available_entries_failed - Fires when `get_available_entries` failed
///	*  on_get_promotion_info_complete - Fires when `get_promotion_info` finished
///	*  on_claim_entry_complete - Fires when `claim_entry` finished
///	*  on_claim_entry_failed - Fires when `claim_entry` failed
///	*  on_get_sweepstakes_results_complete - Fires when `get_results()` finished
///	*  on_get_sweepstakes_results_failed - Fires when `get_results()` failed
///	*  on_acknowledge_results_complete - Fires when `acknowledge_result` finished
///	*  on_verify_personal_info_results_complete - Fires when `verify_stored_personal_info` finished
///	*  on_submit_personal_info_results_complete - Fires when `submit_personal_info` finished
///	*  on_request_tax_info_complete - Fires when `request_tax_info` finished
///	*  on_claim_reward_complete - Fires when `claim_reward` finished
/// 
/// Events Listened For: ---------
///		* CyleBex.Sweepstakes.GetUserHistory.on_get_user_history_finished - Gets the resulting information for player participation during sweepstakes in the past
///		* CyleBex.Sweepstakes.GetActiveSweepstakes.on_get_active_sweepstakes_finished - Gets the resulting information for what sweepstakes are currently active
///		* CyleBex.Sweepstakes.GetUserInfo.on_get_user_info_finished - Gets the resulting information for player participation with sweepstakes
///		* CyleBex.Sweepstakes.GetAvailableEntries.on_get_available_entries_finished - Gets the resulting information for what entries the player can currently claim
///		* CyleBex.Sweepstakes.GetPromotionInfo.on_get_promotion_info_finished - Gets the resulting information for run time data needed to validate entries in sweepstakes
///		* CyleBex.Sweepstakes.ClaimEntry.on_claim_entry_finished - Gets the resulting information for what happened when the player claimed an entry
///		* CyleBex.Sweepstakes.GetSweepstakesResults.on_get_sweepstakes_results_finished - Gets the resulting information for what sweepstake results the player needs to confirm
///		* CyleBex.Sweepstakes.AcknowledgeSweepstakeResult.on_acknowledge_results_finished - Gets the resulting information for what happened when the user confirmed results
///		* CyleBex.Sweepstakes.VerifyPersonalInfo.on_verify_personal_info_finished_event - Gets the resulting information for what happened when we tried to assert what personal info the player previously sent has changed.
///		* CyleBex.Sweepstakes.SubmitPersonalInfo.on_submit_personal_info_finished_event - Gets the resulting information for what happened when the player sent us personal information for prize giveaways
///		* CyleBex.Sweepstakes.RequestTaxInfo.on_request_tax_info_finished - Gets the resulting confirmation of the tax info request
///		* CyleBex.Sweepstakes.ClaimReward.on_claim_reward_finished - Gets the resulting confirmation the player recieved their prize
/// </summary>
public class SweepstakesManager : Singleton<SweepstakesManager> {

	// ========================
	// LISTENABLE EVENTS
	// ========================
	public static event Action<UserHistoryInfo, SweepstakesApiRelay.ErrorCode> on_get_user_history_complete = null;
	public static event Action<List<Sweepstake>, SweepstakesApiRelay.ErrorCode> on_get_active_sweepstakes_complete = null;
	public static event Action<PromotionInfo, SweepstakesApiRelay.ErrorCode> on_get_promotion_info_complete = null;
	public static event Action<List<Sweepstake>> on_get_user_info_complete = null;
	public static event Action<SweepstakesApiRelay.ErrorCode> on_get_user_info_failed = null;
	public static event Action<Dictionary<string, List<EntryInfo>>> on_get_available_entries_complete = null;
	public static event Action<SweepstakesApiRelay.ErrorCode> on_get_available_entries_failed = null;
	public static event Action<List<SweepstakesResultInfo>, List<SweepstakesResultInfo>> on_get_sweepstakes_results_complete = null;
	public static event Action<SweepstakesApiRelay.ErrorCode> on_get_sweepstakes_results_failed = null;
	public static event Action<List<ClaimResult>, Dictionary<string, List<EntryInfo>>> on_claim_entry_complete = null;
	public static event Action<SweepstakesApiRelay.ErrorCode> on_claim_entry_failed = null;
	public static event Action<List<SweepstakesResultInfo>, SweepstakesApiRelay.ErrorCode> on_acknowledge_results_complete = null;
	public static event Action<VerifyPersonalInfo.VerifyResults, SweepstakesApiRelay.ErrorCode> on_verify_personal_info_results_complete = null;
	public static event Action<SweepstakesApiRelay.ErrorCode> on_submit_personal_info_results_complete = null;
	public static event Action<SweepstakesApiRelay.ErrorCode> on_request_tax_info_complete = null;
	public static event Action<SweepstakesApiRelay.ErrorCode> on_claim_reward_complete = null;

	public const string SYSTEM_IDENTIFIER 	= "Sweepstakes";
	public const string DATE_TIME_FORMAT 	= "yyyy-MM-dd HH:mm:ss";

	// Init Data
	public bool SystemEnabled { get; private set; }
	public enum PlayerValueType {
		PlayerLevel,
	}

	/// <summary>
	/// Every PlayerValueType needs a key here; set_player_value and get_player_value ignore types
	/// that are missing.
	/// </summary>
	public static readonly Dictionary<PlayerValueType, string> KEYS_PLAYER_VALUE_TYPES = new Dictionary<PlayerValueType, string>
	{
		{ PlayerValueType.PlayerLevel, "level" },
	};
	/// <summary>
	/// These are static, so the values are shared across instances and outlive any single manager.
	/// </summary>
	static Dictionary<string, object> s_game_specific_player_values = new Dictionary<string, object>();
	static Dictionary<PlayerValueType, object> s_game_specific_player_value_requirements = new Dictionary<PlayerValueType, object>();
	
	// Cached Api Data.
	public UserHistoryInfo 							UserHistory									{ get; private set; }
	List<Sweepstake>								m_current_active_sweepstakes				= new List<Sweepstake>();
	PromotionInfo									m_current_promotion;
	List<SweepstakesResultInfo>						m_pending_sweepstakes_results				= new List<SweepstakesResultInfo>();
	List<SweepstakesResultInfo>						m_uncalculated_sweepstakes					= new List<SweepstakesResultInfo>();
	List<string>									m_pending_acknowledge_sweepstakes_results	= new List<string>();

	Dictionary<string, List<EntryInfo>>				m_current_available_entries					= new Dictionary<string, List<EntryInfo>>();
	/// <summary>
	/// MaxValue means no cached entry is due to expire.
	/// </summary>
	DateTime 										m_first_expiring_entry_date					= DateTime.MaxValue;
	string											m_pending_expected_claim_target_sweepstake	= string.Empty;
	string											m_pending_expected_claim_target_entry		= string.Empty;
	/// <summary>
	/// The expected award doubles as the in-flight claim flag; the claim handlers reset it to 0.
	/// </summary>
	int 											m_pending_expected_claim_entries_awarded		= 0;
	string											m_pending_verify_email						= string.Empty;
	string											m_pending_verify_full_name					= string.Empty;
	string											m_pending_submit_email						= string.Empty;
	string											m_pending_submit_full_name					= string.Empty;
	
	// Claim History for debugging.
	CircularBuffer<string> 							m_entry_claim_history						= null;
	CircularBuffer<string> 							m_sweepstake_history						= null;
	/// <summary>
	/// The capacity of each history buffer.
	/// </summary>
	const int MAX_NUM_HISTORY = 100;
	const string ENTRY_HISTORY_SAVE_KEY = "SweepstakesManager::EntryHistory";
	const string SWEEPSTAKE_HISTORY_SAVE_KEY = "SweepstakesManager::SweepstakeHistory";
	const string SWEEPSTAKE_RESULT_TRACKED_SAVE_KEY = "SweepstakesManager::SweepstakeResultTracked";
	List<string> TrackedResultStatuses {
		get {
			if (m_tracked_result_status_sweepstakes == null) {
				string temp_data = PlayerPrefs.GetString(SWEEPSTAKE_RESULT_TRACKED_SAVE_KEY);
				// The saved string is split on '|'. With no saved value this gives a single empty
				// element, which the pruning after each results fetch removes.
				m_tracked_result_status_sweepstakes = temp_data.Split('|').ToList();
			}
			return m_tracked_result_status_sweepstakes;
		} set {
			m_tracked_result_status_sweepstakes = value;
		}
	}
	List<string>									m_tracked_result_status_sweepstakes		= null;

	// Promotion Save Data
	const string									PROMOTION_INFO_SAVE_KEY					= "SweepstakesManager::PromotionInfo";
	const string SPLITTER_ONE = ",,,,";
	const string SPLITTER_TWO = "::::";
 	public PromotionInfo Promotion {
		get {
			return m_current_promotion;
		}
	}

	// Stored Personal Info Save Data
	const string									CONTACT_INFO_SAVE_KEY					= "SweepstakesManager::ContactInfo";
	const string									NAME_INFO_SAVE_KEY						= "SweepstakesManager::NameInfo";
	const string									LAST_CONTACT_INFO_SAVE_KEY				= "SweepstakesManager::LastContactInfo";
	const string									LAST_NAME_INFO_SAVE_KEY					= "SweepstakesManager::LastNameInfo";
	/// <summary>
	/// This key encrypts and decrypts all saved contact and name data. Values saved under one key
	/// do not decrypt to the same text under another.
	/// </summary>
	const string 									STORED_INFO_KEY							= "I'm a little obfuscator, short and stout.";
	List<KeyValuePair<string, string>> 				m_stored_emails							= new List<KeyValuePair<string, string>>();
	List<KeyValuePair<string, string>> 				m_stored_names							= new List<KeyValuePair<string, string>>();
	public string LastEmail { get; private set; }
	public string LastFullName { get; private set; }

	// Properties --------------

	/// <summary>
	/// These include both Active and Upcoming sweepstakes.
	/// You can differentiate by calling `IsUpcoming()` on any sweeps object.
	/// </summary>
	public List<Sweepstake> 						CurrentActiveSweepstakes				{ get { return m_current_active_sweepstakes; } }
	
	/// <summary>
	/// This is the list of results pending user acknowledgment.
	/// They should be shown in UI and removed with `acknowledge_result(SWEEPSTAKES_GUID)` after the player resolves each result.
	/// </summary>
	public List<SweepstakesResultInfo> 				PendingSweepstakesResults				{ get { return m_pending_sweepstakes_results; } }
	public List<SweepstakesResultInfo>				UncalculatedSweepstakes					{ get { return m_uncalculated_sweepstakes; } }
	
	/// <summary>
	/// This manager does cache entries locally - but caution if you manage claiming entries normally these will be invalid.
	/// This manager does its best to keep those client side cached entries up to date.
	/// Please do not request information from the server about available entries every time you want to check availabled entries.
	/// Refer to the `on_get_available_entries_complete` event instead as that is fired every time new information arrives from the server.
	/// 
	/// Note - I still cannot trust that a dictionary is sorted correctly in the page data I get back, 
	///			but I know for certain they are usually in the correct order - so the ability exists to check expire times and order them via EntryInfo.IsValid() - its just not cheap.
	/// </summary>
	public Dictionary<string, List<EntryInfo>> 		CurrentAvailableEntries {
		get {
			// Expired entries are pruned only once the projected time passes the earliest cached
			// end date, so most reads skip the scan.
			if (NetworkTime.ProjectedDate > m_first_expiring_entry_date) {
				delete_expired_entries();
			}
			return m_current_available_entries;
		} private set {
			m_current_available_entries = value;
			// Every assignment recomputes the earliest expiry that the getter checks against.
			update_first_entry_expiration_date();
		}
	}
	public CircularBuffer<string> EntryClaimHistory {
		get {
			if (m_entry_claim_history == null) {
				m_entry_claim_history = new CircularBuffer<string>(MAX_NUM_HISTORY);
				// With no saved history, Split yields a single empty element. get_sweepstakes_info
				// skips empty lines.
				string data_string = PlayerPrefs.GetString(ENTRY_HISTORY_SAVE_KEY);
				string[] data = data_string.Split('|');
				for (int i = 0; i < data.Length; ++i) {
					m_entry_claim_history.Add(data[i]);
				}
			}
			return m_entry_claim_history;
		} private set {
			m_entry_claim_history = value;
		}
	}
	public CircularBuffer<string> SweepstakeHistory {
		get {
			if (m_sweepstake_history == null) {
				m_sweepstake_history = new CircularBuffer<string>(MAX_NUM_HISTORY);
				string data_string = PlayerPrefs.GetString(SWEEPSTAKE_HISTORY_SAVE_KEY);
				string[] data = data_string.Split('|');
				for (int i = 0; i < data.Length; ++i) {
					m_sweepstake_history.Add(data[i]);
				}
			}
			return m_sweepstake_history;
		} private set {
			m_sweepstake_history = value;
		}
	}

	// Initialization -------------

	public void initialize() {
		// Only the promotion and the stored personal info are loaded here. The histories and
		// tracked results load the first time they are read.
		load_data();
	}

	private void load_data() {
		load_promotion_info();
		load_stored_info();
	}

	private void load_promotion_info() {
		string data = PlayerPrefs.GetString(PROMOTION_INFO_SAVE_KEY);
		if (!string.IsNullOrEmpty(data)) {
			// This must read the format that get_data_as_string writes in save_promotion_info.
			m_current_promotion = new PromotionInfo(data);
		}
	}

	private void load_stored_info() {
		string email_data = PlayerPrefs.GetString(CONTACT_INFO_SAVE_KEY);
		string name_data = PlayerPrefs.GetString(NAME_INFO_SAVE_KEY);
		string last_email = PlayerPrefs.GetString(LAST_CONTACT_INFO_SAVE_KEY);
		string last_name = PlayerPrefs.GetString(LAST_NAME_INFO_SAVE_KEY);
		
		m_stored_emails = parse_kvp_stored_info(email_data);
		m_stored_names = parse_kvp_stored_info(name_data);
		if (!string.IsNullOrEmpty(last_email)) {
			LastEmail = CryptoUtilities.gc_rc4_decrypt(STORED_INFO_KEY, last_email);
		}
		if (!string.IsNullOrEmpty(last_name)) {
			LastFullName = CryptoUtilities.gc_rc4_decrypt(STORED_INFO_KEY, last_name);
		}
	}

	private List<KeyValuePair<string, string>> parse_kvp_stored_info(string loaded_data) {
		List<KeyValuePair<string, string>> ret_val = new List<KeyValuePair<string, string>>();
		if (string.IsNullOrEmpty(loaded_data)) {
			return ret_val;
		}
		string decrypted_data = CryptoUtilities.gc_rc4_decrypt(STORED_INFO_KEY, loaded_data);
		if (string.IsNullOrEmpty(decrypted_data)) {
			return ret_val;
		}
		
		string[] data = decrypted_data.Split(new string[] { SPLITTER_ONE }, StringSplitOptions.None);
		for (int i = 0; i < data.Length; ++i) {
			string[] line_info = data[i].Split(new string[] { SPLITTER_TWO }, StringSplitOptions.None);
			// Pieces without a SPLITTER_TWO, such as an empty string, are skipped.
			if (line_info.is_null_or_empty() || line_info.Length < 2) {
				continue;
			}

			// A pair sharing either its hash or its value with an earlier pair is dropped, so the
			// first one saved wins.
			if (ret_val.Exists(x => x.Key == line_info[0] || x.Value == line_info[1])) {
				continue;
			}

			ret_val.Add(new KeyValuePair<string, string>(line_info[0], line_info[1]));
		}

		return ret_val;
	}

	private void save_promotion_info() {
		// Nothing is persisted while unit tests run, so the fake data does not overwrite the
		// player's saved data.
		if (UnitTest.UnitTestManager.IsUnitTestingActive) {
			return;
		}

		if (Promotion == null) {
			PlayerPrefs.DeleteKey(PROMOTION_INFO_SAVE_KEY);
		} else {
			PlayerPrefs.SetString(PROMOTION_INFO_SAVE_KEY, Promotion.get_data_as_string());
		}
	}

	private void save_stored_info() {
		if (UnitTest.UnitTestManager.IsUnitTestingActive) {
			return;
		}

		string email_data = string.Join(SPLITTER_ONE, m_stored_emails.Select(x => x.Key + SPLITTER_TWO + x.Value).ToArray());
		string name_data = string.Join(SPLITTER_ONE, m_stored_names.Select(x => x.Key + SPLITTER_TWO + x.Value).ToArray());

		// Only save if we at least have something to save.
		if (!string.IsNullOrEmpty(email_data) || !string.IsNullOrEmpty(name_data)) {
			PlayerPrefs.SetString(CONTACT_INFO_SAVE_KEY, CryptoUtilities.gc_rc4_encrypt(STORED_INFO_KEY, email_data));
			PlayerPrefs.SetString(NAME_INFO_SAVE_KEY, CryptoUtilities.gc_rc4_encrypt(STORED_INFO_KEY, name_data));
		} else {
			PlayerPrefs.DeleteKey(CONTACT_INFO_SAVE_KEY);
			PlayerPrefs.DeleteKey(NAME_INFO_SAVE_KEY);
		}
	}

	// ACTIONS DEFINED FOR THE MANAGER ==============================

	// get_user_history() {}			- Gets the player's history of drawn sweepstakes.
	// get_active_sweepstakes() {} 		- Gets all sweepstakes that are currently running.
	// get_promotion_info() {}			- Gets any player data or game data that the server provides should be included with each sweeps.
	// get_user_info() {}				- Gets all the players sweepstakes data
	// get_available_entries() {}		- Gets the sweepstakes data for entries currently available for claiming.
	// claim_entry() {} 				- Claims an entry to one or more sweepstakes via this manager - This is the primary call to use this system within game code (but requires other supporting calls to be made first).
	// get_results() {}					- Gets any pending results for sweepstakes
	// acknowledge_result() {}			- Acknowledges a sweepstake's result to inform the sweepstakes system the player has seen the results and should no longer be notified about that result.
	// verify_stored_personal_info() {}	- Sends the stored hashes of the player's personal info to the server to verify they are still valid.
	// submit_personal_info() {}		- Sends the personal information for a winner to the server.
	// request_tax_info() {}			- Requests the server to resend any tax data needed if the player wins a winning sweepstakes which requires it.
	// claim_reward() {}				- Tells the system the player has confirmed receipt of their prize so that no further action is needed.
	// delete_expired_sweepstakes() {}	- Removes sweepstakes from the manager when the end date is reached
	// get_sweepstakes_info() {}		- creates a debug string to represent all the sweepstakes data for debugging.
	// set_unit_test_data() {}			- allows you to set stored email/name before unit tests to duplicate many different conditions for debugging errors in the system.
	// clear_unit_test_data() {}		- run this any time you want to clear the unit test data and restore the stored personal info we are using on the live game.

	public void get_user_history() {
		GetUserHistory.on_get_user_history_finished += on_get_user_history_finished_listener;
		GetUserHistory.get_user_history();
	}

	private void on_get_user_history_finished_listener(UserHistoryInfo user_history, SweepstakesApiRelay.ErrorCode error_code) {
		GetUserHistory.on_get_user_history_finished -= on_get_user_history_finished_listener;
		UserHistory = user_history;
		if (on_get_user_history_complete != null) {
			on_get_user_history_complete(UserHistory, error_code);
		}
	}
	
	public void get_active_sweepstakes() {
		// First make sure we don't need to delete any running sweeps;
		delete_expired_sweepstakes();

		GetActiveSweepstakes.on_get_active_sweepstakes_finished += on_get_active_sweepstakes_listener;
		GetActiveSweepstakes.get_active_sweepstakes();
	}

	private void on_get_active_sweepstakes_listener(List<SweepstakeDetailInfo> sweepstakes_info, SweepstakesApiRelay.ErrorCode error_code) {
		GetActiveSweepstakes.on_get_active_sweepstakes_finished -= on_get_active_sweepstakes_listener;

		if (error_code != SweepstakesApiRelay.ErrorCode.None) {
			// SystemEnabled changes only on this reply: SystemDisabled turns it off and any
			// success turns it on. Other errors leave it as it was.
			if (error_code == SweepstakesApiRelay.ErrorCode.SystemDisabled) {
				SystemEnabled = false;
				if (ABVariables.SWEEPSTAKES_ENABLED.Value) {
					 // Log Error. Since we had it as enabled in the client but the system says it should be disabled on the backend.
				}
			}

			if (on_get_active_sweepstakes_complete != null) {
				on_get_active_sweepstakes_complete(null, error_code);
			}
			return;
		}

		SystemEnabled = true;
		if (!ABVariables.SWEEPSTAKES_ENABLED.Value) {
			 // Log Error. Since we had it as disabled in the client but the system says it should be enabled on the backend.
		}

		// Update the Current Active Sweepstakes if needed.
		string[] missing_sweepstakes = m_current_active_sweepstakes.Where(x => !sweepstakes_info.Exists(y => y.SweepstakeGUID == x.SweepstakeGUID)).Select(x => x.SweepstakeGUID).ToArray();
		if (!missing_sweepstakes.is_null_or_empty()) {
			// Remove Sweeps Objects the back end doesn't report as active anymore.
			m_current_active_sweepstakes.RemoveAll(x => missing_sweepstakes.Any(y => x.SweepstakeGUID == y));
		}

		// Check all current list entries
		foreach (SweepstakeDetailInfo info in sweepstakes_info) {
			Sweepstake sweepstake = m_current_active_sweepstakes.Find(x => x.SweepstakeGUID == info.SweepstakeGUID);
			if (sweepstake == null) {
				// New Sweeps detected.
				m_current_active_sweepstakes.Add(new Sweepstake(info));
			} else {
				// Update the existing object we have no matter the GUID changed or not,
				sweepstake.add_sweepstake_info(info);
			}
		}

		// So if we don't have any sweeps active any more for the user just don't continue with the flow to avoid pinging the API for no reason.
		if (m_current_active_sweepstakes.is_null_or_empty()) {
			// With no active sweepstakes the chain stops here. The cached entries are cleared, and
			// promotion, user info and entries are not requested.
			CurrentAvailableEntries.Clear();

			if (on_get_active_sweepstakes_complete != null) {
				on_get_active_sweepstakes_complete(m_current_active_sweepstakes, error_code);
			}
			return;
		}

		// Sort them so we know the list is in the same order regardless of the incomming order, this makes implementation a little easier and is a cheap method.
		m_current_active_sweepstakes.Sort((Sweepstake a, Sweepstake b) => { return a.EndDate.CompareTo(b.EndDate); });

		// We successfully retrieved the sweepstakes data, now set the promotion info for them.
		get_promotion_info(get_active_sweepstakes_on_get_promotion_info_complete_listener);
	}

	private void get_active_sweepstakes_on_get_promotion_info_complete_listener(PromotionInfo promotion_info, SweepstakesApiRelay.ErrorCode error_code) {
		if (error_code != SweepstakesApiRelay.ErrorCode.None) {
			// We failed out trying to get the promotion info - report it back as an auto fail early.
			if (on_get_active_sweepstakes_complete != null) {
				on_get_active_sweepstakes_complete(m_current_active_sweepstakes, error_code);
			}
			return;
		}

		// Request additional user information.
		get_user_info(get_active_sweepstakes_on_get_user_info_complete_listener);
	}

	private void get_active_sweepstakes_on_get_user_info_complete_listener(List<Sweepstake> current_active_sweepstakes, SweepstakesApiRelay.ErrorCode error_code) {
		if (error_code != SweepstakesApiRelay.ErrorCode.None) {
			// We failed out trying to get the user info - report it back as an auto fail early.
			if (on_get_active_sweepstakes_complete != null) {
				on_get_active_sweepstakes_complete(current_active_sweepstakes, error_code);
			}
			return;
		}

		// Request available entries information.
		get_available_entries(get_active_sweepstakes_on_get_available_entries_complete_listener);
	}

	private void get_active_sweepstakes_on_get_available_entries_complete_listener(Dictionary<string, List<EntryInfo>> entries, SweepstakesApiRelay.ErrorCode error_code) {
		// We're done, report back to listeners.
		if (on_get_active_sweepstakes_complete != null) {
			on_get_active_sweepstakes_complete(m_current_active_sweepstakes, error_code);
		}
	}

	/// <summary>
	/// Requests promotion info for the active sweepstakes that don't have it cached yet.
	/// </summary>
	private void get_promotion_info(bool force_refresh = false) {
		// First check that we don't have any running today sweeps since we don't know if we've needed to reset for them today.
		delete_expired_sweepstakes();

		string[] sweepstakes_needing_info;
		if (Promotion == null || Promotion.SweepstakesTypes.is_null_or_empty() || force_refresh) {
			sweepstakes_needing_info = CurrentActiveSweepstakes.Select(x => x.SweepstakeGUID).ToArray();
		} else {
			// Only request the sweepstakes whose type the promotion doesn't cover yet.
			sweepstakes_needing_info = CurrentActiveSweepstakes.Where(x => !Promotion.SweepstakesTypes.Exists(y => y.Type == x.Type)).Select(x => x.SweepstakeGUID).ToArray();
		}

		// Request lists are empty or null -- meaning every thing we currently have is already cached properly.
		if (sweepstakes_needing_info.is_null_or_empty()) {
			// Nothing needs fetching, but the cached promotion is still applied to the
			// sweepstakes. The reply is then given at once with ErrorCode.None, without a server
			// call.
			update_sweepstakes_promotion_info();
			if (m_cached_promotion_info_handler != null) {
				m_cached_promotion_info_handler(m_current_promotion, SweepstakesApiRelay.ErrorCode.None);
				m_cached_promotion_info_handler = null;
			} else if (on_get_promotion_info_complete != null) {
				on_get_promotion_info_complete(m_current_promotion, SweepstakesApiRelay.ErrorCode.None);
			}
			return;
		}

		GetPromotionInfo.on_get_promotion_info_finished += on_get_promotion_info_listener;
		GetPromotionInfo.get_promotion_info(sweepstakes_needing_info);
	}
	[SerializeField] Action<PromotionInfo, SweepstakesApiRelay.ErrorCode>	m_cached_promotion_info_handler				= null;
	/// <summary>
	/// Only one chained callback is held at a time. A second chained call before the reply replaces
	/// the first, and the reply goes only to the newer one. While a callback is held, the public
	/// event does not fire.
	/// </summary>
	private void get_promotion_info(Action<PromotionInfo, SweepstakesApiRelay.ErrorCode> callback) {
		// Cache our callback so that we don't have to make it a listenable instead of callback.
		m_cached_promotion_info_handler = callback;
		get_promotion_info();
	}

	private void on_get_promotion_info_listener(PromotionInfo promotion_info, SweepstakesApiRelay.ErrorCode error_code) {
		GetPromotionInfo.on_get_promotion_info_finished -= on_get_promotion_info_listener;
		// The request asked only for the types the cached promotion lacks: keep the cached ones.
		if (promotion_info != null && m_current_promotion != null) {
			// The request asked only for the types the cache lacked, so the reply is widened with
			// the cached types it does not repeat. A reply entry wins over a cached entry of the
			// same type.
			promotion_info.SweepstakesTypes.AddRange(m_current_promotion.SweepstakesTypes.Where(x => !promotion_info.SweepstakesTypes.Exists(y => y.Type == x.Type)));
		}
		// The merged reply replaces the cache only on success. On error, the old promotion stays
		// and is still passed to the handler.
		if (error_code == SweepstakesApiRelay.ErrorCode.None) {
			m_current_promotion = promotion_info;
		}
		// This runs on error too, so the cached promotion is reapplied to the current sweepstakes
		// and to the required values either way.
		update_sweepstakes_promotion_info();
		save_promotion_info();

		if (m_cached_promotion_info_handler != null) {
			m_cached_promotion_info_handler(m_current_promotion, error_code);
			m_cached_promotion_info_handler = null;
		} else if (on_get_promotion_info_complete != null) {
			on_get_promotion_info_complete(m_current_promotion, error_code);
		}
	}

	private void delete_expired_promotion_info() {
		if (Promotion == null) {
			return;
		}

		if (Promotion.EndDate > NetworkTime.ProjectedDate) {
			return;
		}

		m_current_promotion = null;
		save_promotion_info();
	}

	private void update_sweepstakes_promotion_info() {
		// Update Registered Game Values.
		if (Promotion != null) {
			foreach (var type in Promotion.RequiredGameValues) {
				set_player_required_value(type.Key, type.Value);
			}
		}
		
		if (m_current_active_sweepstakes.is_null_or_empty()) {
			// Nothing to update.
			return;
		}

		// Don't continue if we don't have the promotion ready.
		if (Promotion == null || Promotion.SweepstakesTypes.is_null_or_empty()) {
			// If we didn't have any info for this set clear our active stuff.
			if (!m_current_active_sweepstakes.is_null_or_empty()) {
				m_current_active_sweepstakes = new List<Sweepstake>();
			}
			return;
		}

		List<string> invalid_sweepstakes = new List<string>();
		foreach (var sweepstake in m_current_active_sweepstakes) {
			var matching_promotion = Promotion.SweepstakesTypes.Find(x => x.Type == sweepstake.Type);
			// When no type matches, Find yields the default value, which IsValidObject rejects.
			if (!matching_promotion.IsValidObject) {
				// The promotion data no longer includes this sweepstake type.
				//	 Just remove it since back end will refuse its entries anyway.
				invalid_sweepstakes.Add(sweepstake.SweepstakeGUID);
				continue;
			}

			sweepstake.add_promotion_info(matching_promotion);
		}

		// Remove ones that we don't have promotions for.
		m_current_active_sweepstakes.RemoveAll(x => invalid_sweepstakes.Contains(x.SweepstakeGUID));
	}

	public void get_user_info() {
		delete_expired_sweepstakes();

		GetUserInfo.on_get_user_info_finished += on_get_user_info_listener;
		GetUserInfo.get_user_info();
	}
	[SerializeField] Action<List<Sweepstake>, SweepstakesApiRelay.ErrorCode>				m_cached_user_info_handler					= null;
	private void get_user_info(Action<List<Sweepstake>, SweepstakesApiRelay.ErrorCode> callback) {
		// Cache our callback so that we don't have to make it a listenable instead of callback.
		m_cached_user_info_handler = callback;
		get_user_info();
	}

	private void on_get_user_info_listener(List<SweepstakeUserInfo> sweepstakes_info, SweepstakesApiRelay.ErrorCode error_code) {
		GetUserInfo.on_get_user_info_finished -= on_get_user_info_listener;

		if (error_code != SweepstakesApiRelay.ErrorCode.None) {
			// The caller failed, report back an early end to the chaining.
			if (m_cached_user_info_handler != null) {
				m_cached_user_info_handler(null, error_code);
				m_cached_user_info_handler = null;
			} else if (on_get_user_info_failed != null) {
				on_get_user_info_failed(error_code);
			}
			return;
		}

		// Check all current list entries
		foreach (SweepstakeUserInfo info in sweepstakes_info) {
			// User info can add sweepstakes that the active list did not return. These have no
			// promotion data applied.
			Sweepstake sweepstake = m_current_active_sweepstakes.Find(x => x.SweepstakeGUID == info.SweepstakeGUID);
			if (sweepstake == null) {
				// New Sweeps detected.
				m_current_active_sweepstakes.Add(new Sweepstake(info));
			} else {
				// Update the existing object.
				sweepstake.add_user_info(info);
			}
		}

		// If the caller wanted to chain it do so.
		if (m_cached_user_info_handler != null) {
			m_cached_user_info_handler(m_current_active_sweepstakes, error_code);
			m_cached_user_info_handler = null;
		} else if (on_get_user_info_complete != null) {
			on_get_user_info_complete(m_current_active_sweepstakes);
		}
	}

	public void get_available_entries() {
		GetAvailableEntries.on_get_available_entries_finished += on_get_available_entries_listener;
		GetAvailableEntries.get_available_entries();
	}

	[SerializeField] Action<Dictionary<string, List<EntryInfo>>, SweepstakesApiRelay.ErrorCode>	m_cached_available_entries_handler			= null;
	private void get_available_entries(Action<Dictionary<string, List<EntryInfo>>, SweepstakesApiRelay.ErrorCode> callback) {
		// Cache our callback so that we don't have to make it a listenable instead of callback.
		m_cached_available_entries_handler = callback;
		get_available_entries();
	}

	private void on_get_available_entries_listener(Dictionary<string, List<EntryInfo>> available_entries, SweepstakesApiRelay.ErrorCode error_code) {
		GetAvailableEntries.on_get_available_entries_finished -= on_get_available_entries_listener;

		if (error_code != SweepstakesApiRelay.ErrorCode.None) {
			// The caller failed, report back an early end to the chaining.
			if (m_cached_available_entries_handler != null) {
				m_cached_available_entries_handler(null, error_code);
				m_cached_available_entries_handler = null;
			} else if (on_get_available_entries_failed != null) {
				on_get_available_entries_failed(error_code);
			}
			return;
		}

		// Regardless of our caller paths - store the cached data.
		set_available_entries(available_entries);

		// If the caller wanted to chain it do so.
		if (m_cached_available_entries_handler != null) {
			m_cached_available_entries_handler(CurrentAvailableEntries, error_code);
			m_cached_available_entries_handler = null;
		} else if (on_get_available_entries_complete != null) {
			on_get_available_entries_complete(CurrentAvailableEntries);
		}
	}

	private void set_available_entries(Dictionary<string, List<EntryInfo>> available_entries) {
		// Cache the data.
		CurrentAvailableEntries = available_entries;

		// Update the helper things we had cached on the sweepstakes side of things; one not listed has none left.
		foreach (Sweepstake sweeps in m_current_active_sweepstakes.Where(x => !available_entries.ContainsKey(x.SweepstakeGUID))) {
			sweeps.set_available_entries(new List<EntryInfo>());
		}
		foreach (var kvp in available_entries) {
			Sweepstake sweeps = m_current_active_sweepstakes.Find(x => x.SweepstakeGUID == kvp.Key);
			// An entry list for a GUID with no matching active sweepstake stays in the cached
			// dictionary but is attached to no sweepstake.
			if (sweeps == null) {
				// Log some kind of error because there is a sweeps guid available with no matching sweepstakes.
				continue;
			}
			sweeps.set_available_entries(kvp.Value);
		}
	}

	/// <summary>
	/// Call this to claim any entry in sweepstakes, it should have info retrieved with get_available_entries(), get_active_sweepstakes() and get_promotion_info() before being called.
	/// </summary>
	/// <param name="entry_guid">
	/// GUID of the EntryInfo to claim.
	/// </param>
	/// <param name="multiply">
	/// Bool if the player received a "multiply" event such as a video advertisement or some other event that would allow that.
	/// </param>
	public void claim_entry(string entry_guid, bool multiply = false) {
		// A nonzero expected award marks a claim as in flight. A second claim before the reply
		// fails at once with InvalidData, and no request is sent for it.
		if (m_pending_expected_claim_entries_awarded > 0) {
			if (on_claim_entry_failed != null) {
				on_claim_entry_failed(SweepstakesApiRelay.ErrorCode.InvalidData);
			}
			return;
		}

		EntryInfo entry = new EntryInfo();
		foreach (Sweepstake sweeps in CurrentActiveSweepstakes) {
			List<EntryInfo> entries = sweeps.AvailableEntries;
			for (int i = 0; i < entries.Count; ++i) {
				if (entries[i].EntryGUID != entry_guid) {
					continue;
				}

				entry = entries[i];
				m_pending_expected_claim_target_entry = entry_guid;				
				m_pending_expected_claim_target_sweepstake = sweeps.SweepstakeGUID;

				m_pending_expected_claim_entries_awarded = entries[i].NumEntriesAwarded;
				if (multiply) {
					// A multiplier of 1.0 or less is ignored, and the request goes out without the
					// multiply flag.
					if (entries[i].VideoMultiplyAmount <= 1.0f) {
						// Another Log Error here for invalid sweeps flags from client side.
						multiply = false;
					} else {
						// Multiply awarded value for single entry -
						//   This makes assumptions that the math is client side - we validate it's all entered as one claim here to avoid this later.
						//		- This also makes the assumption of rounding down since the value used for this is an int in our data.
						m_pending_expected_claim_entries_awarded = (int)(m_pending_expected_claim_entries_awarded * entries[i].VideoMultiplyAmount);
					}
				}

				break;
			}

			// The first match ends the search. The sweepstakes are sorted by EndDate, so the
			// earliest-ending one that holds the GUID wins.
			if (entry.IsValidObject) {
				break;
			}
		}

		// Make sure we actually have found an entry to fire on.
		if (!entry.IsValidObject) {
			if (on_claim_entry_failed != null) {
				on_claim_entry_failed(SweepstakesApiRelay.ErrorCode.InvalidData);
			}
			return;
		}

		// Register for post event.
		ClaimEntry.on_claim_entry_finished += on_claim_entry_listener;

		// Attempt our claim entry with the retrieved values.
		ClaimEntry.claim_entry(entry.SweepstakeGUID, entry.EntryGUID, multiply);
	}

	private void on_claim_entry_listener(List<ClaimResult> claim_result, Dictionary<string, List<EntryInfo>> remaining_entries, SweepstakesApiRelay.ErrorCode error_code) {
		ClaimEntry.on_claim_entry_finished -= on_claim_entry_listener;

		// General Error checking first.
		if (error_code != SweepstakesApiRelay.ErrorCode.None) {
			if (!UnitTest.UnitTestManager.IsUnitTestingActive) {
				EntryClaimHistory.Add(string.Format("Entry Claim Failed for Entry: {0} Error: {1} Time: {2}", m_pending_expected_claim_target_entry, error_code.ToString(), NetworkTime.ProjectedDate));
				// History lines are joined with '|' and split on it when reloaded, so a line
				// containing '|' comes back as several lines.
				PlayerPrefs.SetString(ENTRY_HISTORY_SAVE_KEY, string.Join("|", EntryClaimHistory.ToArray()));
			}
			m_pending_expected_claim_target_entry = string.Empty;
			m_pending_expected_claim_target_sweepstake = string.Empty;
			m_pending_expected_claim_entries_awarded = 0;

			if (on_claim_entry_failed != null) {
				on_claim_entry_failed(error_code);
			}
			return;
		}

		// Update the cached available entries with what the server reports remaining.
		set_available_entries(remaining_entries);

		for (int i = 0; i < claim_result.Count; ++i) {
			Sweepstake sweeps = CurrentActiveSweepstakes.FirstOrDefault(x => x.SweepstakeGUID == claim_result[i].SweepstakeGUID);
			if (sweeps == null) {
				continue;
			}

			// Make sure the events triggering are behaving as expected.
			// NOTE - Should never trigger if game doesn't alter available entries and this flow isn't messed up all ready, but this is a sanity check nonetheless.
			if (sweeps.SweepstakeGUID == m_pending_expected_claim_target_sweepstake) {
				if (claim_result[i].EntriesAwarded != m_pending_expected_claim_entries_awarded) {
					// Log error.
				}
			}

			// If our current entry is 0 update our history for attempting to enter this to win a sweepstakes.
			if (!UnitTest.UnitTestManager.IsUnitTestingActive && sweeps.CurrentEntryCount == 0) {
				SweepstakeHistory.Add(string.Format("{0}: {1} Ends: {2} - Entered at {3}", sweeps.Type, sweeps.SweepstakeGUID, sweeps.EndDate.ToString(DATE_TIME_FORMAT), NetworkTime.ProjectedDate));
				PlayerPrefs.SetString(SWEEPSTAKE_HISTORY_SAVE_KEY, string.Join("|", SweepstakeHistory.ToArray()));
			}

			sweeps.CurrentEntryCount += claim_result[i].EntriesAwarded;

			if (!UnitTest.UnitTestManager.IsUnitTestingActive) {
				EntryClaimHistory.Add(string.Format("+{0}[{1}] from Entry: {2} in {3}: {4} Time: {5}", claim_result[i].EntriesAwarded, sweeps.CurrentEntryCount, m_pending_expected_claim_target_entry, sweeps.Type, sweeps.SweepstakeGUID, NetworkTime.ProjectedDate));
				PlayerPrefs.SetString(ENTRY_HISTORY_SAVE_KEY, string.Join("|", EntryClaimHistory.ToArray()));
			}

			// Update our cached auto entries as well - since we can't ask the server to remove it as it has no concept of the data within this object's cache.
			for (int j = 0; j < sweeps.AutoEntries.Count; ++j) {
				AutoEntryInfo auto_entry = sweeps.AutoEntries[j];
				// Progress wraps around at RequiredEntryCount. For example, progress 4 plus 3
				// awarded with 5 required gives 7 % 5 = 2. RequiredEntryCount must be nonzero,
				// because integer modulo by zero throws.
				auto_entry.CurrentEntryProgress = (auto_entry.CurrentEntryProgress + claim_result[i].EntriesAwarded) % auto_entry.RequiredEntryCount;
				sweeps.AutoEntries[j] = auto_entry;
			}
		}
		
		m_pending_expected_claim_target_entry = string.Empty;
		m_pending_expected_claim_target_sweepstake = string.Empty;
		m_pending_expected_claim_entries_awarded = 0;

		// Fire off a valid complete event after all that.
		// Create copy of available entries dict to be safe.
		if (on_claim_entry_complete != null) {
			// Listeners get their own dictionary, so adding or removing keys does not touch the
			// cache. The entry lists inside are still the cached list objects.
			on_claim_entry_complete(claim_result, new Dictionary<string, List<EntryInfo>>(remaining_entries));
		}
	}

	public void get_results() {
		GetSweepstakesResults.on_get_sweepstakes_results_finished += on_get_sweepstakes_results_listener;
		GetSweepstakesResults.get_sweepstakes_results();
	}

	private void on_get_sweepstakes_results_listener(List<SweepstakesResultInfo> sweepstakes_results, List<SweepstakesResultInfo> uncalculated_sweepstakes, SweepstakesApiRelay.ErrorCode error_code) {
		GetSweepstakesResults.on_get_sweepstakes_results_finished -= on_get_sweepstakes_results_listener;
		if (error_code != SweepstakesApiRelay.ErrorCode.None) {
			if (on_get_sweepstakes_results_failed != null) {
				on_get_sweepstakes_results_failed(error_code);
			}
			return;
		}

		m_pending_sweepstakes_results = sweepstakes_results ?? new List<SweepstakesResultInfo>();
		m_uncalculated_sweepstakes = uncalculated_sweepstakes ?? new List<SweepstakesResultInfo>();

		// Track if the result came out as a new unacknowledged result.
		if (!UnitTest.UnitTestManager.IsUnitTestingActive) {
			if (!m_pending_sweepstakes_results.is_null_or_empty()) {
				foreach (var result in m_pending_sweepstakes_results) {
					// The tracked list is saved between sessions, so each result gets one history
					// line even if it is fetched many times.
					if (!TrackedResultStatuses.Contains(result.SweepstakeGUID)) {
						TrackedResultStatuses.Add(result.SweepstakeGUID);
						SweepstakeHistory.Add(string.Format("{0}: {1} Ends: {2} - {3} at {4}", result.Type, result.SweepstakeGUID, result.EndDate.ToString(DATE_TIME_FORMAT), result.IsWinner ? "Won Tier " + result.UserReward.Tier : "Lost", NetworkTime.ProjectedDate));
					}
				}
			}

			// Remove any acknowledged by the server.
			TrackedResultStatuses.RemoveAll(x => !m_pending_sweepstakes_results.Exists(y => y.SweepstakeGUID == x));
			
			PlayerPrefs.SetString(SWEEPSTAKE_RESULT_TRACKED_SAVE_KEY, string.Join("|", TrackedResultStatuses.ToArray()));
			PlayerPrefs.SetString(SWEEPSTAKE_HISTORY_SAVE_KEY, string.Join("|", SweepstakeHistory.ToArray()));
		}

		if (on_get_sweepstakes_results_complete != null) {
			on_get_sweepstakes_results_complete(m_pending_sweepstakes_results, m_uncalculated_sweepstakes);
		}
	}

	public void acknowledge_result(List<string> sweepstakes_guids) {
		// Don't request these if we don't get a callback from the previous acknowledgement.
		if (!m_pending_acknowledge_sweepstakes_results.is_null_or_empty()) {
			return;
		}

		if (sweepstakes_guids.is_null_or_empty()) {
			if (on_acknowledge_results_complete != null) {
				on_acknowledge_results_complete(m_pending_sweepstakes_results, SweepstakesApiRelay.ErrorCode.MissingData);
			}
			return;
		}

		// Ensure all incomming guids are in our list,
		if (sweepstakes_guids.Exists(x => !m_pending_sweepstakes_results.Exists(y => y.SweepstakeGUID == x))) {
			if (on_acknowledge_results_complete != null) {
				on_acknowledge_results_complete(m_pending_sweepstakes_results, SweepstakesApiRelay.ErrorCode.InvalidData);
			}
			return;
		}

		// Cache off for when we call it.
		m_pending_acknowledge_sweepstakes_results = sweepstakes_guids;

		AcknowledgeSweepstakeResult.on_acknowledge_results_finished += on_acknowledge_results_listener;
		AcknowledgeSweepstakeResult.acknowledge_results(new List<string>(sweepstakes_guids));
	}

	private void on_acknowledge_results_listener(List<string> failed_sweepstakes) {
		AcknowledgeSweepstakeResult.on_acknowledge_results_finished -= on_acknowledge_results_listener;

		SweepstakesApiRelay.ErrorCode error_code = SweepstakesApiRelay.ErrorCode.None;
		if (!failed_sweepstakes.is_null_or_empty()) {
			// Remove the failed entries and pass back the error. Client implementation should determine next appropriate action.
			m_pending_acknowledge_sweepstakes_results.RemoveAll(x => failed_sweepstakes.Contains(x));
			error_code = SweepstakesApiRelay.ErrorCode.AcknowledgeFailed;
		}

		// Log the results client side.
		if (!UnitTest.UnitTestManager.IsUnitTestingActive) {
			foreach (string claimed_sweepstake_guid in m_pending_acknowledge_sweepstakes_results) {
				SweepstakesResultInfo result = m_pending_sweepstakes_results.FirstOrDefault(x => x.SweepstakeGUID == claimed_sweepstake_guid);
				if (!result.IsValidObject) {
					continue;
				}
				SweepstakeHistory.Add(string.Format("{0}: {1} Ends: {2} - Claimed at {3}", result.Type, result.SweepstakeGUID, result.EndDate.ToString(DATE_TIME_FORMAT), NetworkTime.ProjectedDate));
			}

			foreach (string failed_sweepstake_guid in failed_sweepstakes) {
				SweepstakesResultInfo result = m_pending_sweepstakes_results.FirstOrDefault(x => x.SweepstakeGUID == failed_sweepstake_guid);
				if (!result.IsValidObject) {
					continue;
				}
				SweepstakeHistory.Add(string.Format("{0}: {1} Ends: {2} - Claim Failed at {3}", result.Type, result.SweepstakeGUID, result.EndDate.ToString(DATE_TIME_FORMAT), NetworkTime.ProjectedDate));
			}

			PlayerPrefs.SetString(SWEEPSTAKE_HISTORY_SAVE_KEY, string.Join("|", SweepstakeHistory.ToArray()));
		}

		// Clean everything that succeeded out.
		m_pending_sweepstakes_results.RemoveAll(x => m_pending_acknowledge_sweepstakes_results.Contains(x.SweepstakeGUID));
		m_pending_acknowledge_sweepstakes_results.Clear();

		if (on_acknowledge_results_complete != null) {
			on_acknowledge_results_complete(m_pending_sweepstakes_results, error_code);
		}
	}

	/// <summary>
	/// This should be called after a player has won a sweepstakes, sent over their personal information and requested their tax information to be returned.
	/// </summary>
	/// <param name="sweepstake_guid">
	/// A <see cref="System.String"/>
	/// </param>
	public void verify_stored_personal_info(string sweepstake_guid, string email, string full_name) {
		// Don't send a new request while one is still pending.
		if (!string.IsNullOrEmpty(m_pending_verify_email)) {
			return;
		}

		if (string.IsNullOrEmpty(sweepstake_guid)) {
			if (on_verify_personal_info_results_complete != null) {
				on_verify_personal_info_results_complete(new VerifyPersonalInfo.VerifyResults(), SweepstakesApiRelay.ErrorCode.MissingData);
			}
			return;
		}

		if (string.IsNullOrEmpty(email)) {
			if (on_verify_personal_info_results_complete != null) {
				on_verify_personal_info_results_complete(new VerifyPersonalInfo.VerifyResults(), SweepstakesApiRelay.ErrorCode.MissingData);
			}
			return;
		}

		if (string.IsNullOrEmpty(full_name)) {
			if (on_verify_personal_info_results_complete != null) {
				on_verify_personal_info_results_complete(new VerifyPersonalInfo.VerifyResults(), SweepstakesApiRelay.ErrorCode.MissingData);
			}
			return;
		}

		// Verification needs a hash stored by an earlier successful submit. An email or name never
		// submitted, or removed after a failed verify, gives InvalidData.
		string hashed_email = get_stored_hash_for_email(email);
		if (string.IsNullOrEmpty(hashed_email)) {
			if (on_verify_personal_info_results_complete != null) {
				on_verify_personal_info_results_complete(new VerifyPersonalInfo.VerifyResults(), SweepstakesApiRelay.ErrorCode.InvalidData);
			}
			return;
		}

		string hashed_name = get_stored_hash_for_name(full_name);
		if (string.IsNullOrEmpty(hashed_name)) {
			if (on_verify_personal_info_results_complete != null) {
				on_verify_personal_info_results_complete(new VerifyPersonalInfo.VerifyResults(), SweepstakesApiRelay.ErrorCode.InvalidData);
			}
			return;
		}

		m_pending_verify_email = email;
		m_pending_verify_full_name = full_name;
		VerifyPersonalInfo.on_verify_personal_info_finished_event += on_verify_personal_info_finished_listener;
		VerifyPersonalInfo.verify_personal_info(sweepstake_guid, hashed_email, hashed_name);
	}

	private void on_verify_personal_info_finished_listener(VerifyPersonalInfo.VerifyResults verify_result, SweepstakesApiRelay.ErrorCode error_code) {
		VerifyPersonalInfo.on_verify_personal_info_finished_event -= on_verify_personal_info_finished_listener;

		if (error_code == SweepstakesApiRelay.ErrorCode.None) {
			// Update our saved data to remove bad emails and names.
			if (!verify_result.EmailVerified) {
				// Details the server did not verify are removed from the store, so the player has
				// to submit them again.
				remove_stored_email(m_pending_verify_email);
			}
			if (!verify_result.FullNameVerified) {
				remove_stored_full_name(m_pending_verify_full_name);
			}
		}
		m_pending_verify_email = string.Empty;
		m_pending_verify_full_name = string.Empty;

		if (on_verify_personal_info_results_complete != null) {
			on_verify_personal_info_results_complete(verify_result, error_code);
		}
	}

	public void request_tax_info(string sweepstake_guid) {
		if (string.IsNullOrEmpty(sweepstake_guid)) {
			// The listener is called directly to report MissingData. Its unsubscribe is a no-op
			// because it was never subscribed.
			on_request_tax_info_finished_listener(SweepstakesApiRelay.ErrorCode.MissingData);
			return;
		}

		RequestTaxInfo.on_request_tax_info_finished += on_request_tax_info_finished_listener;
		RequestTaxInfo.request_tax_info(sweepstake_guid);
	}

	private void on_request_tax_info_finished_listener(SweepstakesApiRelay.ErrorCode error_code) {
		RequestTaxInfo.on_request_tax_info_finished -= on_request_tax_info_finished_listener;

		if (on_request_tax_info_complete != null) {
			on_request_tax_info_complete(error_code);
		}
	}

	public void submit_personal_info(string sweepstake_guid, string email, string full_name) {
		// Don't send a new request while one is still pending.
		if (!string.IsNullOrEmpty(m_pending_submit_email)) {
			return;
		}

		if (string.IsNullOrEmpty(sweepstake_guid)) {
			if (on_submit_personal_info_results_complete != null) {
				on_submit_personal_info_results_complete(SweepstakesApiRelay.ErrorCode.MissingData);
			}
			return;
		}

		if (string.IsNullOrEmpty(email)) {
			if (on_submit_personal_info_results_complete != null) {
				on_submit_personal_info_results_complete(SweepstakesApiRelay.ErrorCode.MissingData);
			}
			return;
		}

		if (string.IsNullOrEmpty(full_name)) {
			if (on_submit_personal_info_results_complete != null) {
				on_submit_personal_info_results_complete(SweepstakesApiRelay.ErrorCode.MissingData);
			}
			return;
		}

		m_pending_submit_email = email;
		m_pending_submit_full_name = full_name;
		// Cache data for this player to prefill later.
		LastEmail = email;
		LastFullName = full_name;
		PlayerPrefs.SetString(LAST_CONTACT_INFO_SAVE_KEY, CryptoUtilities.gc_rc4_encrypt(STORED_INFO_KEY, LastEmail));
		PlayerPrefs.SetString(LAST_NAME_INFO_SAVE_KEY, CryptoUtilities.gc_rc4_encrypt(STORED_INFO_KEY, LastFullName));

		SubmitPersonalInfo.on_submit_personal_info_finished_event += on_submit_personal_info_finished_listener;
		SubmitPersonalInfo.submit_personal_info(sweepstake_guid, email, full_name);
	}

	private void on_submit_personal_info_finished_listener(string hashed_email, string hashed_full_name, ClaimState current_claim, SweepstakesApiRelay.ErrorCode error_code) {
		SubmitPersonalInfo.on_submit_personal_info_finished_event -= on_submit_personal_info_finished_listener;

		if (error_code == SweepstakesApiRelay.ErrorCode.None) {
			// Store the personal info with the hashes the server returned.
			add_stored_email(m_pending_submit_email, hashed_email);
			add_stored_full_name(m_pending_submit_full_name, hashed_full_name);
		}
		m_pending_submit_email = string.Empty;
		m_pending_submit_full_name = string.Empty;

		if (on_submit_personal_info_results_complete != null) {
			on_submit_personal_info_results_complete(error_code);
		}
	}

	public void claim_reward(string sweepstake_guid, string email, string full_name) {
		if (string.IsNullOrEmpty(sweepstake_guid)) {
			// Each missing argument is reported as MissingData through the same listener, with no
			// request sent.
			on_claim_reward_finished_listener(SweepstakesApiRelay.ErrorCode.MissingData);
			return;
		}

		if (string.IsNullOrEmpty(email)) {
			on_claim_reward_finished_listener(SweepstakesApiRelay.ErrorCode.MissingData);
			return;
		}

		if (string.IsNullOrEmpty(full_name)) {
			on_claim_reward_finished_listener(SweepstakesApiRelay.ErrorCode.MissingData);
			return;
		}

		ClaimReward.on_claim_reward_finished += on_claim_reward_finished_listener;
		ClaimReward.claim_reward(sweepstake_guid, email, full_name);
	}

	private void on_claim_reward_finished_listener(SweepstakesApiRelay.ErrorCode error_code) {
		ClaimReward.on_claim_reward_finished -= on_claim_reward_finished_listener;

		if (on_claim_reward_complete != null) {
			on_claim_reward_complete(error_code);
		}
	}

	public List<Sweepstake> delete_expired_sweepstakes() {
		List<Sweepstake> ret_val = new List<Sweepstake>();
		if (m_current_active_sweepstakes.is_null_or_empty()) {
			return ret_val;
		}
		
		// Don't even run this unless the timer code has initialized correctly.
		if (!NetworkTime.IsLoginDateSet) {
			return ret_val;
		}

		// Remove All Ended Sweepstakes.
		DateTime current_time = NetworkTime.ProjectedDate;
		// Strictly earlier: a sweepstake ending exactly now is kept, while entries ending exactly
		// now count as expired below.
		ret_val = m_current_active_sweepstakes.Where(x => x.EndDate < current_time).ToList();
		foreach (var sweeps in ret_val) {
			m_current_active_sweepstakes.Remove(sweeps);
		}
		
		return ret_val;
	}
	
	private void update_first_entry_expiration_date() {
		if (CurrentAvailableEntries.is_null_or_empty()) {
			// MaxValue means no expiry is pending, so the getter never prunes.
			m_first_expiring_entry_date = DateTime.MaxValue;
			return;
		}

		// Find the earliest end date among all available entries.
		foreach (var kvp in CurrentAvailableEntries) {
			List<EntryInfo> entries = kvp.Value;
			foreach (EntryInfo entry in entries) {
				if (entry.EndDate < m_first_expiring_entry_date) {
					m_first_expiring_entry_date = entry.EndDate;
				}
			}
		}
	}

	public List<EntryInfo> delete_expired_entries() {
		List<EntryInfo> total_expired_entries = new List<EntryInfo>();
		if (!NetworkTime.IsLoginDateSet) {
			// Don't even run this unless the timer code has initialized correctly.
			return total_expired_entries;
		}

		// Remove All Expired Entries.
		DateTime current_time = NetworkTime.ProjectedDate;
		foreach (var sweeps in m_current_active_sweepstakes) {
			// Entries can be listed both inside a sweepstake and in the cached dictionary, so each
			// one is reported only once.
			total_expired_entries.AddRange(sweeps.delete_expired_entries().Where(x => !total_expired_entries.Contains(x)));
		}

		if (m_current_available_entries.is_null_or_empty()) {
			return total_expired_entries;
		}

		foreach (var kvp in m_current_available_entries) {
			List<EntryInfo> expired_entries = kvp.Value.Where(x => x.EndDate <= current_time).ToList();

			if (expired_entries.is_null_or_empty()) {
				continue;
			}

			total_expired_entries.AddRange(expired_entries.Where(x => !total_expired_entries.Contains(x)));
			foreach (var entry in expired_entries) {
				kvp.Value.Remove(entry);
			}
		}

		return total_expired_entries;
	}

	public void update_drawn_sweepstakes_claim_state(string sweepstake_guid, ClaimState new_state) {
		// An index of -1 gives a default item, which fails IsValidObject, so nothing is written.
		if (Singleton<SweepstakesManager>.Instance.UserHistory.IsValidObject) {
			int index = Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes.FindIndex(x => x.SweepstakeGUID == sweepstake_guid);
			DrawnSweepstakeInfo sweepstake_info = Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes.is_index_valid(index) ? Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[index] : new DrawnSweepstakeInfo();
			if (sweepstake_info.IsValidObject) {
				// The item is changed as a local copy and then stored back at the same index.
				sweepstake_info.CurrentState = new_state;
				Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[index] = sweepstake_info;
			}
		}
	}
	/// <summary>
	/// Call this anytime you are ready to submit newer player data, it will be included in the next request sent to the backend.
	/// </summary>
	public static void set_player_value(PlayerValueType key, object value) {
		string key_string;
		// A PlayerValueType without an entry in KEYS_PLAYER_VALUE_TYPES is ignored.
		if (!KEYS_PLAYER_VALUE_TYPES.TryGetValue(key, out key_string)) {
			// Log Error
			return;
		}
		// A later value for the same key replaces the earlier one.
		s_game_specific_player_values[key_string] = value;
	}

	public static object get_player_value(PlayerValueType key) {
		string key_string;
		if (!KEYS_PLAYER_VALUE_TYPES.TryGetValue(key, out key_string)) {
			// Log Error
			return null;
		}

		object ret_val = null;
		s_game_specific_player_values.TryGetValue(key_string, out ret_val);
		return ret_val;
	}

	public static void set_player_required_value(PlayerValueType key, object value) {
		// A null value removes the requirement instead of storing null.
		if (value != null) {
			s_game_specific_player_value_requirements[key] = value;
		} else {
			s_game_specific_player_value_requirements.Remove(key);
		}
	}

	public static object get_player_required_value(PlayerValueType key) {
		// If we don't know about the data - return null.
		object ret_val = null;
		s_game_specific_player_value_requirements.TryGetValue(key, out ret_val);
		return ret_val;
	}

	// Player Stored Info Helpers ========================================================
	public string get_stored_email_from_hash(string email_hash) {
		// Get with Hashing.
		var result = m_stored_emails.Find(x => x.Key == email_hash);
		// When Find has no match it returns a default pair with a null Value, which becomes an
		// empty string.
		return result.Value == null ? string.Empty : result.Value;
	}

	public string get_stored_hash_for_email(string email) {
		// Get with Hashing.
		var result = m_stored_emails.Find(x => x.Value == email);
		return result.Key == null ? string.Empty : result.Key;
	}

	public void add_stored_email(string email, string hashed_email) {
		// A new hash for an email already stored adds a second pair. On reload, the later pair
		// with the same value is dropped.
		if (!m_stored_emails.Exists(x => x.Key == hashed_email)) {
			m_stored_emails.Add(new KeyValuePair<string, string>(hashed_email, email));
			save_stored_info();
		}
	}

	public void remove_stored_email(string email) {
		// Every pair holding this email is removed, whatever its hash.
		m_stored_emails.RemoveAll(x => x.Value == email);
		save_stored_info();
	}

	// Name
	public string get_stored_name_from_hash(string full_name_hash) {
		// Get with Hashing.
		var result = m_stored_names.Find(x => x.Key == full_name_hash);
		return result.Value == null ? string.Empty : result.Value;
	}

	public string get_stored_hash_for_name(string full_name) {
		// Get with Hashing.
		var result = m_stored_names.Find(x => x.Value == full_name);
		return result.Key == null ? string.Empty : result.Key;
	}

	public void add_stored_full_name(string full_name, string hashed_full_name) {
		if (!m_stored_names.Exists(x => x.Key == hashed_full_name)) {
			m_stored_names.Add(new KeyValuePair<string, string>(hashed_full_name, full_name));
			save_stored_info();
		}
	}

	public void remove_stored_full_name(string full_name) {
		m_stored_names.RemoveAll(x => x.Value == full_name);
		save_stored_info();
	}


	// Game Helpers

	public static void add_game_data_fields(Dictionary<string, object> data) {
		foreach (var kvp in s_game_specific_player_values) {
			try {
				// Keys that are already present are skipped.
				data.Add(kvp.Key, kvp.Value);
			} catch (Exception) {
			}
		}
	}

	public string get_sweepstakes_info() {
		// This stays false until an active-sweepstakes fetch succeeds.
		if (!SystemEnabled) {
			return "System Not Enabled";
		}

		StringBuilder sb = new StringBuilder(1024);
		sb.AppendLine("\tCurrent Sweepstakes:");
		foreach (Sweepstake sweeps in CurrentActiveSweepstakes) {
			sb.AppendLine("\t\tType: " + sweeps.Type);
			sb.AppendLine("\t\tGUID: " + sweeps.SweepstakeGUID);
			sb.AppendLine("\t\tStartDate: " + sweeps.StartDate.ToString(DATE_TIME_FORMAT));
			sb.AppendLine("\t\tEndDate: " + sweeps.EndDate.ToString(DATE_TIME_FORMAT));
			
			sb.AppendLine("\t\tEntries:");
			foreach (EntryInfo entry in sweeps.AvailableEntries) {
				sb.AppendLine("\t\t\tType: " + entry.EntryType);
				sb.AppendLine("\t\t\tGUID: " + entry.EntryGUID);
				sb.AppendLine("\t\t\tStartDate: " + entry.StartDate.ToString(DATE_TIME_FORMAT));
				sb.AppendLine("\t\t\tEndDate: " + entry.EndDate.ToString(DATE_TIME_FORMAT));
				sb.AppendLine("\t\t\tNumEntriesAwarded: " + entry.NumEntriesAwarded);
				sb.AppendLine("\t\t\tVideoMultiplyAmount: " + entry.VideoMultiplyAmount);
				sb.AppendLine();
			}
			if (sweeps.AvailableEntries.is_null_or_empty()) {
				sb.AppendLine();
			}
		}

		sb.AppendLine("\tEntry Claim History:");
		foreach (string data in EntryClaimHistory) {
			if (!string.IsNullOrEmpty(data)) {
				sb.AppendLine(string.Format("\t\t{0}", data));
			}
		}

		sb.AppendLine();

		sb.AppendLine("\tSweepstake History:");
		foreach (string data in SweepstakeHistory) {
			if (!string.IsNullOrEmpty(data)) {
				sb.AppendLine(string.Format("\t\t{0}", data));
			}
		}

		return sb.ToString();
	}

	// Debugging utilities ========================

	List<KeyValuePair<string, string>> 				m_unit_test_stored_emails					= null;
	List<KeyValuePair<string, string>> 				m_unit_test_stored_names					= null;

	public void set_unit_test_data(List<KeyValuePair<string, string>> fake_email_data, List<KeyValuePair<string, string>> fake_name_data) {
		// The live lists are backed up only on the first call, so repeated calls never overwrite
		// the backup with fake data.
		if (m_unit_test_stored_emails == null) {
			m_unit_test_stored_emails = m_stored_emails;
		}
		m_stored_emails = fake_email_data;

		if (m_unit_test_stored_names == null) {
			m_unit_test_stored_names = m_stored_names;
		}
		m_stored_names = fake_name_data;
	}

	public void clear_unit_test_data() {
		// Restoring happens only while unit testing is active. The promotion is cleared in memory
		// only, since nothing is saved here.
		if (!UnitTest.UnitTestManager.IsUnitTestingActive) {
			return;
		}

		if (m_unit_test_stored_emails != null) {
			m_stored_emails = m_unit_test_stored_emails;
		}
		if (m_unit_test_stored_names != null) {
			m_stored_names = m_unit_test_stored_names;
		}

		m_current_promotion = null;
	}
}
