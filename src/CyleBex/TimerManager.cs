using System;
using System.Collections.Generic;

namespace CyleBex
{
    /// <summary>
    /// Named countdown timers. Persistent timers live in PlayerPrefs (read by id on each use, so they
    /// carry over to later runs); the others only in memory for this run.
    /// </summary>
    public static class TimerManager
    {
        private static Dictionary<string, Timer> s_timers = new Dictionary<string, Timer>();

        private static Timer find_timer(string timer_id)
        {
            Timer timer;
            return s_timers.TryGetValue(timer_id, out timer) ? timer : DateTimer.load(timer_id);
        }

        /// <summary>
        /// A timer that does not exist has no time left.
        /// </summary>
        public static TimeSpan get_time_remaining(string timer_id)
        {
            Timer timer = find_timer(timer_id);
            return timer == null ? TimeSpan.Zero : timer.TimeRemaining;
        }

        /// <summary>
        /// Adds (or replaces) the timer of this id, counting down to the UTC date.
        /// </summary>
        public static void add_date_timer(string timer_id, DateTime utc_date, bool persistent)
        {
            var timer = new DateTimer(timer_id, utc_date, persistent);
            if (persistent)
            {
                s_timers.Remove(timer_id);
                timer.save();
            }
            else
            {
                timer.clear();
                s_timers[timer_id] = timer;
            }
        }

        public static void cancel_timer(string timer_id)
        {
            Timer timer = find_timer(timer_id);
            if (timer != null)
            {
                s_timers.Remove(timer_id);
                timer.cancel();
            }
        }

        public static void reset_timer(string timer_id)
        {
            Timer timer = find_timer(timer_id);
            if (timer != null)
            {
                timer.reset();
            }
        }
    }
}
