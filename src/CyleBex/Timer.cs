/*
 * Abstract base for timers that carry a string ID and can be cancelled, saved, cleared and reset.
 * Subclasses supply save, clear and reset and override the time properties; until overridden, the
 * base reports zero remaining time, zero duration and the current UTC time as the target.
 * Cancelling clears the timer first and then raises a static event, shared by all timers, with
 * that timer's ID.
 */
using System;
using UnityEngine;

namespace CyleBex
{
    public abstract class Timer
    {
        #region Constants

        protected const string TIMER_ORIGINAL_DURATION_KEY = "OriginalDuration";
        protected const string TIMER_PARENT_OBJECT_NAME = "TimerManager";

        #endregion Constants

        #region Properties

        public string TimerID { get; protected set; }
        public bool Paused { get; protected set; }
        public TimerType TimerType { get; protected set; }

        public bool IsPersistent
        {
            get { return (m_timer_persists); }
            set { m_timer_persists = value; }
        }

        public virtual bool IsNetworkReliant
        {
            get { return (false); }
            set { }
        }

        public virtual TimeSpan TimeRemaining
        {
            get { return TimeSpan.Zero; }
        }

        public virtual TimeSpan OriginalDuration
        {
            get { return (TimeSpan.Zero); }
        }

        public virtual DateTime TargetDate
        {
            get { return (GCDateTime.UtcNow); }
        }

        #endregion Properties

        #region Variables

        /// <summary>
        /// Static, so one subscription hears cancellations from every timer; listeners tell timers
        /// apart only by the ID string passed in.
        /// </summary>
        public static Action<string> on_timer_cancelled_event;
        public static Action<string> on_timer_reset_event = null;

        private bool m_timer_persists = true;

        #endregion Variables

        #region Methods

        #region Public

        public virtual void cancel()
        {
            // Clearing runs before the event so listeners react to a timer that is already
            // cleared; an override that skips base.cancel also skips the event.
            clear();

            if (on_timer_cancelled_event != null)
            {
                on_timer_cancelled_event(TimerID);
            }
        }

        public abstract void save();
        public abstract void clear();
        public abstract void reset();

        public override string ToString()
        {
            return (string.Format("Type<{0}>: ID={1}, TimeRemaining={2}, Savable={3}", GetType().ToString(), TimerID, TimeRemaining, IsPersistent));
        }

        #endregion Public

        #region Protected

        protected string build_save_key()
        {
            // The key is a fixed prefix plus TimerID, so two timers with the same ID would share
            // one save key.
            return ("TimerManager::Timer_" + TimerID);
        }

        #endregion Protected

        #endregion Methods
    }
}
