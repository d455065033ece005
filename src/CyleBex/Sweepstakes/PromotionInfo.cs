/*
 * Holds one promotion's settings and converts them to and from JSON: its date window, rules link,
 * disclosure text, required player values and per-sweepstake entries. get_data_as_string
 * serializes the public fields with Newtonsoft, and the string constructor reads back the same key
 * names. get_sweepstakes_info looks up one sweepstake entry by its Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyleBex.Sweepstakes
{
    public class PromotionInfo
    {
        public string Type;

        public DateTime StartDate;
        public DateTime EndDate;

        public string RulesURL;
        public string DisclosureText;

        /// <summary>
        /// Keyed by player value type. Values keep whatever object type the JSON reader produced,
        /// with no conversion.
        /// </summary>
        public Dictionary<SweepstakesManager.PlayerValueType, object> RequiredGameValues;

        public List<SweepstakePromotionInfo> SweepstakesTypes;

        public PromotionInfo()
        {
            SweepstakesTypes = new List<SweepstakePromotionInfo>();
        }

        public PromotionInfo(string type, DateTime start_date, DateTime end_date, string rules_url, string disclosure_text,
            Dictionary<SweepstakesManager.PlayerValueType, object> required_game_values,
            List<SweepstakePromotionInfo> sweepstakes)
        {
            Type = type;

            StartDate = start_date;
            EndDate = end_date;

            RulesURL = rules_url;
            DisclosureText = disclosure_text;

            RequiredGameValues = required_game_values;

            SweepstakesTypes = sweepstakes;
        }

        /// <summary>
        /// Every field gets a default first, so if parsing throws partway, the fields read so far
        /// keep their values and the rest keep these defaults; the exception is swallowed. For
        /// example, an EndDate that DateTime.Parse rejects leaves Type and StartDate set, EndDate
        /// at DateTime.MaxValue and both collections empty.
        /// </summary>
        public PromotionInfo(string save_data)
        {
            Type = string.Empty;
            StartDate = DateTime.MaxValue;
            EndDate = DateTime.MaxValue;
            RulesURL = string.Empty;
            DisclosureText = string.Empty;
            RequiredGameValues = new Dictionary<SweepstakesManager.PlayerValueType, object>();
            SweepstakesTypes = new List<SweepstakePromotionInfo>();
            // ==================================================================
            Dictionary<string, object> saved_dict = save_data.dictionary_from_json();

            try
            {
                Type = saved_dict["Type"] as string;
                StartDate = DateTime.Parse(saved_dict["StartDate"] as string);
                EndDate = DateTime.Parse(saved_dict["EndDate"] as string);
                RulesURL = saved_dict["RulesURL"] as string;
                DisclosureText = saved_dict["DisclosureText"] as string;
                Dictionary<string, object> value_dict = saved_dict["RequiredGameValues"] as Dictionary<string, object>;
                if (value_dict.is_null_or_empty() == false)
                {
                    foreach(var key_value in value_dict)
                    {
                        // A key that is not a PlayerValueType name makes Enum.Parse throw, which
                        // also stops SweepstakesTypes from being read.
                        SweepstakesManager.PlayerValueType curr_type = (SweepstakesManager.PlayerValueType)Enum.Parse(typeof(SweepstakesManager.PlayerValueType), key_value.Key);
                        RequiredGameValues[curr_type] = key_value.Value;
                    }
                }
                List<object> sweepstake_type_container = saved_dict["SweepstakesTypes"] as List<object>;
                if (sweepstake_type_container.is_null_or_empty() == false)
                {
                    foreach (var sweepstake in sweepstake_type_container)
                    {
                        SweepstakesTypes.Add(new SweepstakePromotionInfo(sweepstake as Dictionary<string, object>));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public SweepstakePromotionInfo get_sweepstakes_info(string sweepstake_type)
        {
            // Returns the first entry whose Type matches, or null when none does.
            return SweepstakesTypes.FirstOrDefault(x => x.Type == sweepstake_type);
        }

        public string get_data_as_string()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
