/*
 * Asks the server whether a hashed email and hashed full name match what it holds for a
 * sweepstake, and whether the tax limit and tax info flags apply, returning four flags in
 * VerifyResults. verify_personal_info validates its inputs, connectivity and login, then sends the
 * guid and both hashes. on_call_finished reads the four boolean fields from the reply. It keeps no
 * pending state and updates nothing in SweepstakesManager, so overlapping calls each send and each
 * raise on_verify_personal_info_finished_event. Each outcome also logs a VerifyPersonalInfo metric
 * with the error code name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace CyleBex.Sweepstakes
{ 
    public static class VerifyPersonalInfo
    {
        /// <summary>
        /// All four flags default to false; ToString formats them on one line.
        /// </summary>
        public struct VerifyResults
        {
            public bool EmailVerified;
            public bool FullNameVerified;

            public bool OverTaxLimit;
            public bool NeedTaxInfo;

            public override string ToString()
            {
                return string.Format("EmailVerified: {0} FullNameVerified: {1} OverTaxLimit: {2} NeedTaxInfo: {3}",
                    EmailVerified, FullNameVerified, OverTaxLimit, NeedTaxInfo);
            }
        }

        // ====================================================================================================================
        // constants
        const string ACTION = "sweepstakes/verify_personal_information";
        const string KEY_ACTION = "action";

        const string KEY_SWEEPSTAKES_GUID = "sweepstakes_guid";

        const string KEY_HASHED_EMAIL = "hashed_email_address";
        const string KEY_HASHED_FULL_NAME = "hashed_full_name";

        const string KEY_VERIFIED_EMAIL = "verified_email_address";
        const string KEY_VERIFIED_FULL_NAME = "verified_full_name";

        const string KEY_OVER_TAX_LIMIT = "over_w9_limit";
        const string KEY_NEED_TAX_INFO = "need_w9";
        // ====================================================================================================================
        // variables
        public static event Action<VerifyResults, SweepstakesApiRelay.ErrorCode> on_verify_personal_info_finished_event;
        // ====================================================================================================================
        // com
        public static void verify_personal_info(string sweepstake_guid, string hashed_email, string hashed_full_name)
        {
            // Input checks come before the connectivity and login checks, so a missing argument
            // reports MissingData even while offline.
            if (string.IsNullOrEmpty(sweepstake_guid))
            {
                on_verify_personal_info_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }
            else if (string.IsNullOrEmpty(hashed_email))
            {
                on_verify_personal_info_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }
            else if (string.IsNullOrEmpty(hashed_full_name))
            {
                on_verify_personal_info_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }
            else if (!NetworkStateManager.isConnected)
            {
                on_verify_personal_info_result(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }
            else if (!AccountsManager.Instance.IsLoggedIn)
            {
                on_verify_personal_info_result(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            Dictionary<string, object> ret = new Dictionary<string, object>();
            ret[KEY_ACTION] = ACTION;
            {
                // The hash arguments are sent exactly as given; nothing here computes or checks
                // them beyond requiring them to be non-empty.
                ret[KEY_SWEEPSTAKES_GUID] = sweepstake_guid;
                ret[KEY_HASHED_EMAIL] = hashed_email;
                ret[KEY_HASHED_FULL_NAME] = hashed_full_name;

                SweepstakesApiRelay.add_required_data_fields(ret);
                SweepstakesManager.add_game_data_fields(ret);
            }

            SweepstakesApiRelay relay = new SweepstakesApiRelay(ret, true, false);
            relay.on_call_finished_event += on_call_finished;
            relay.send();
        }
        // ====================================================================================================================
        // callbacks
        private static void on_call_finished(object obj)
        {
            SweepstakesApiRelay relay = obj as SweepstakesApiRelay;

            if (relay == null)
            {
                on_verify_personal_info_result(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                on_verify_personal_info_result(relay.ResponseErrorCode);
                return;
            }

            // A reply with no data is MissingData, but a reply missing only some of the fields is
            // still a success.
            if (relay.ResponseData.is_null_or_empty())
            {
                on_verify_personal_info_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            VerifyResults result_info = new VerifyResults();
            {
                object temp_obj;
                // Each flag is set only when the reply holds a real bool. A missing key or another
                // type, such as the string "true" or the number 1, leaves it false.
                relay.ResponseData.TryGetValue(KEY_VERIFIED_EMAIL, out temp_obj);
                if (temp_obj is bool) { result_info.EmailVerified = (bool)temp_obj; }

                relay.ResponseData.TryGetValue(KEY_VERIFIED_FULL_NAME, out temp_obj);
                if (temp_obj is bool) { result_info.FullNameVerified = (bool)temp_obj; }

                relay.ResponseData.TryGetValue(KEY_OVER_TAX_LIMIT, out temp_obj);
                if (temp_obj is bool) { result_info.OverTaxLimit = (bool)temp_obj; }

                relay.ResponseData.TryGetValue(KEY_NEED_TAX_INFO, out temp_obj);
                if (temp_obj is bool) { result_info.NeedTaxInfo = (bool)temp_obj; }
            }

            if (on_verify_personal_info_finished_event != null)
            {
                on_verify_personal_info_finished_event(result_info, SweepstakesApiRelay.ErrorCode.None);
            }

            MetricEventData event_data = new MetricEventData("VerifyPersonalInfo", "CyleBex", "Sweepstakes", new Dictionary<string, string>()
            {
                { "Error", SweepstakesApiRelay.ErrorCode.None.ToString() },
            });
            Metrics.track_event_normal(event_data);
        }

        /// <summary>
        /// Shared failure exit: sends default results with the code and logs the metric; there is
        /// no state to reset.
        /// </summary>
        private static void on_verify_personal_info_result(SweepstakesApiRelay.ErrorCode error_code)
        {
            if (on_verify_personal_info_finished_event != null)
            {
                on_verify_personal_info_finished_event(default(VerifyResults), error_code);
            }

            MetricEventData event_data = new MetricEventData("VerifyPersonalInfo", "CyleBex", "Sweepstakes", new Dictionary<string, string>()
            {
                { "Error", error_code.ToString() },
            });
            Metrics.track_event_normal(event_data);
        }
        // ====================================================================================================================
    }
}
