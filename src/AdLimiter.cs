using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class to handle determining whether an ad should be shown.
/// </summary>
public abstract class AdLimiter
{
    /// <summary>
    /// The parameters are passed as a dictionary of the type
    /// specified in the content data (e.g. "Sim_Engine_Ads.csv".
    /// </summary>
    /// <param name="param_in">Parameter in.</param>
    public abstract void parse_parameters(Dictionary<string, object> param_in);
    /// <summary>
    /// May update internal state, so calling it isn't always side-effect free.
    /// </summary>
    public abstract bool should_show();

    // Some limiters (e.g. ScreenByMissionsLimiter) are just meant to manage 
    // removing ads when the number of ads exceeds the screen size. In that case,
    // if ignore_global is true, the kind of global limiters like 
    // AdLimiterSkip or AdLimiterTimeout will be ignored.
    public abstract bool should_ignore_global();
    /// <summary>
    /// Called once per displayed ad, after should_show returned true.
    /// </summary>
    public abstract void shown();
}

/// <summary>
/// Ad Limiter that will require a certain number
/// of attempts to pass.
///
/// DEPRECATED.
///
/// E.g. "Interval" = "2" will "skip" every other attempt.
/// </summary>
public class AdLimiterSkip : AdLimiter
{
    private int m_curr_time = 1;
    private int m_interval = 1;

    public override void parse_parameters(Dictionary<string, object> param_in)
    {
        // Interval 1 shows every time; 3 shows when the counter reaches 3, then it wraps to 1.
        m_interval = System.Convert.ToInt32(param_in["Interval"]);
    }

    public override bool should_show()
    {
        if(m_curr_time < m_interval)
        {
            m_curr_time++;
            return false;
        }
        return true;
    }

    public override bool should_ignore_global()
    {
        return false;
    }

    public override void shown()
    {
        // The counter wraps back after a show, and never exceeds the interval.
        m_curr_time++;
        if(m_curr_time > m_interval)
        {
            m_curr_time -= m_interval;
        }
    }
}

/// <summary>
/// Ad Limiter that will only allow an ad to be
/// shown after a certain number of seconds since
/// it was last shown.
///
/// E.g. "Seconds" = "60" will only allow an ad to be
/// shown 60 seconds since it was last shown.
/// </summary>
public class AdLimiterTimeout : AdLimiter
{
    private float m_last_shown_time = 0f;
    private float m_seconds = 1f;

    public override void parse_parameters(Dictionary<string, object> param_in)
    {
        m_seconds = System.Convert.ToSingle(param_in["Seconds"], System.Globalization.CultureInfo.InvariantCulture);
    }

    public override bool should_show()
    {
        // Game time since startup, so it pauses with the game and resets on restart; the first
        // check passes once Seconds have elapsed.
        float now = Time.time;
        // Strictly greater: with Seconds 60, a check exactly 60 seconds later still fails.
        return now - m_last_shown_time > m_seconds;
    }

    public override bool should_ignore_global()
    {
        return false;
    }

    public override void shown()
    {
        m_last_shown_time = Time.time;
    }
}

/// <summary>
/// Ad Limiter that will allow an ad to be shown as long as it
/// is no more than a certain number of times per certain
/// period.
///
/// E.g. "Times" = "1" and "Seconds" = "60", an ad will be allowed
/// to be shown once per minute.
/// </summary>
public class AdLimiterMaxPerPeriod : AdLimiter
{
    private int m_times_per_period = 1;
    private float m_seconds_in_period = 1f;

    private List<float> m_last_shown_times = new List<float>();

    public override void parse_parameters(Dictionary<string, object> param_in)
    {
        m_times_per_period = System.Convert.ToInt32(param_in["Times"]);
        m_seconds_in_period = System.Convert.ToSingle(param_in["Seconds"], System.Globalization.CultureInfo.InvariantCulture);
    }

    public override bool should_show()
    {
        float now = Time.time;
        float valid_period_start = now - m_seconds_in_period;
        // Drops shows older than the window, e.g. with Seconds 3600 and Times 5, a sixth show
        // waits until the oldest is an hour old.
        m_last_shown_times.RemoveAll(delegate(float item){
            return item < valid_period_start;
        });

        return m_last_shown_times.Count < m_times_per_period;
    }

    public override bool should_ignore_global()
    {
        return false;
    }

    public override void shown()
    {
        m_last_shown_times.Add(Time.time);
    }
}

/// <summary>
/// Special AdLimiter that just tells any other AdLimiters to
/// ignore the global limiters.
///
/// E.g. When included in the ScreenByMissionsLimiter ad type,
/// it allows displaying ads that show the missions in the queue
/// even if the screen is closed for more than one minute.
/// </summary>
public class AdLimiterIgnoreGlobal : AdLimiter
{
    public override void parse_parameters(Dictionary<string, object> param_in)
    {
        // Do nothing.
    }

    public override bool should_show()
    {
        // Always allows the ad; its only effect is switching off the global limiters for its set.
        return true;
    }

    public override bool should_ignore_global()
    {
        return true;
    }

    public override void shown()
    {
        // Do nothing
    }
}

/// <summary>
/// An AdLimiter that checks if the app has internet connectivity.
/// </summary>
public class AdLimiterHasInternet : AdLimiter
{
    public override void parse_parameters(Dictionary<string, object> param_in)
    {
        // Do nothing.
    }
    public override bool should_show()
    {
        // Checked on every ask, so a lost connection blocks ads at once; no state is kept.
        return NetworkStateManager.isConnected;
    }
    public override bool should_ignore_global()
    {
        return false;
    }
    public override void shown()
    {
        // Do nothing.
    }
}
