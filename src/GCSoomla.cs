using UnityEngine;
using P31;
using Soomla.Traceback;

/// <summary> 
/// Initializes the Soomla Traceback service once, using the advertiser id when ad tracking is enabled and no identifier otherwise.
/// </summary>
public class GCSoomla : Singleton<GCSoomla> 
{

	private bool m_initialized = false;

	public void initialize(string advertiser_id, bool test_mode = false) {
		if (!m_initialized) {
			string app_key = AppIDs.get_string_id (ValidAppIDs.SoomlaAppKey);
			if (string.IsNullOrEmpty (app_key)) {
				// Returns before setting m_initialized, so a later call can try again once a key
				// is available.
				return;
			}

            // With ad tracking off, no identifier is sent in place of the advertiser id.
            string track_id = DeviceUtilities.IsAdTrackingEnabled ? advertiser_id : string.Empty;

            SoomlaTraceback.Initialize(app_key, track_id, test_mode);
			m_initialized = true;
		}
	}

}
