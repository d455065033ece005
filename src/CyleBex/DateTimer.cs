using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyleBex
{
    /// <summary>
    /// A countdown to a UTC date. A persistent one keeps its date and original duration in PlayerPrefs
    /// under its save key, so a later run finds it again by its id.
    /// </summary>
    public class DateTimer : Timer
    {
        private const string TIMER_TARGET_DATE_KEY = "TargetDate";

        private DateTime m_target_date;
        private TimeSpan m_original_duration;

        public DateTimer(string timer_id, DateTime target_date, bool persistent)
        {
            TimerID = timer_id;
            TimerType = TimerType.Date;
            IsPersistent = persistent;
            m_target_date = target_date;
            m_original_duration = target_date - GCDateTime.UtcNow;
        }

        public override TimeSpan TimeRemaining
        {
            get
            {
                TimeSpan remaining = m_target_date - GCDateTime.UtcNow;
                return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
            }
        }

        public override TimeSpan OriginalDuration { get { return m_original_duration; } }

        public override DateTime TargetDate { get { return m_target_date; } }

        /// <summary>
        /// The persistent timer saved under this id, or null when none is saved.
        /// </summary>
        public static DateTimer load(string timer_id)
        {
            var timer = new DateTimer(timer_id, GCDateTime.UtcNow, true);
            var saved = PlayerPrefs.GetString(timer.build_save_key()).dictionary_from_json();
            if (saved == null)
            {
                return null;
            }

            timer.m_target_date = new DateTime(long.Parse(saved[TIMER_TARGET_DATE_KEY] as string), DateTimeKind.Utc);
            timer.m_original_duration = TimeSpan.FromTicks(long.Parse(saved[TIMER_ORIGINAL_DURATION_KEY] as string));
            return timer;
        }

        public override void save()
        {
            if (!IsPersistent)
            {
                return;
            }

            PlayerPrefs.SetString(build_save_key(), new Dictionary<string, object>
            {
                { TIMER_TARGET_DATE_KEY, m_target_date.Ticks.ToString() },
                { TIMER_ORIGINAL_DURATION_KEY, m_original_duration.Ticks.ToString() },
            }.to_json());
        }

        public override void clear()
        {
            PlayerPrefs.DeleteKey(build_save_key());
        }

        /// <summary>
        /// Starts the countdown again from now with its original duration.
        /// </summary>
        public override void reset()
        {
            m_target_date = GCDateTime.UtcNow + m_original_duration;
            save();

            if (on_timer_reset_event != null)
            {
                on_timer_reset_event(TimerID);
            }
        }
    }
}
