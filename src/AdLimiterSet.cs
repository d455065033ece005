/*
 * Combines a per-ad list of limiters with an optional global set. An ad may show only when every
 * consulted limiter agrees, and a shown ad is recorded in each of those limiters. If any limiter
 * in the ad's own set asks to ignore global limiters, the global set is left out of both steps.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class to contain one full set (usually only one of these
/// per ad, and usually one property per limiter).
/// </summary>
public class AdLimiterSet
{
    private List<AdLimiter> m_list_limiters = new List<AdLimiter>();

    public void add_limiter(AdLimiter limiter_in)
    {
        m_list_limiters.Add(limiter_in);
    }

    /// <summary>
    /// Every limiter's should_show is called even after one fails. This matters because
    /// AdLimiterMaxPerPeriod prunes its history there and AdLimiterSkip advances its counter there.
    /// </summary>
    public bool should_show(AdLimiterSet global_set)
    {
        bool ignore_global = false;
        bool all_true = true;
        foreach(AdLimiter limiter in m_list_limiters)
        {
            if(limiter.should_ignore_global())
            {
                ignore_global = true;
            }
            if(!limiter.should_show())
            {
                all_true = false;
            }
        }

        if(!ignore_global)
        {
            if(global_set != null)
            {
                foreach(AdLimiter limiter in global_set.m_list_limiters)
                {
                    if(!limiter.should_show())
                    {
                        all_true = false;
                    }
                }
            }
        }

        return all_true;
    }

    /// <summary>
    /// Chooses limiters the same way as should_show, so global limiters record only the shows they
    /// were consulted about.
    /// </summary>
    public void shown(AdLimiterSet global_set)
    {
        bool ignore_global = false;
        foreach(AdLimiter limiter in m_list_limiters)
        {
            if(limiter.should_ignore_global())
            {
                ignore_global = true;
            }
            limiter.shown();
        }

        if(!ignore_global)
        {
            if(global_set != null)
            {
                foreach(AdLimiter limiter in global_set.m_list_limiters)
                {
                    limiter.shown();
                }
            }
        }
    }
}
