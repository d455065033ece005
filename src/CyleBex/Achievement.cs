/*
 * Concrete achievement used by AchievementsManager. It holds the fields, copies them from any
 * AchievementBase and changes progress through two methods that raise a static update event shared
 * by all instances. update_current_amount clamps to the target, while update_from_achievement
 * overwrites every field from another achievement.
 */
using System;

using UnityEngine;

using P31.Extensions.Collections;

namespace CyleBex
{
    // Runtime Representation of an Achievement.
    public class Achievement : AchievementBase
	{
        /// <summary>
        /// Static, so one subscription hears updates from every instance, including copies.
        /// </summary>
        public static Action<Achievement, float> on_achievement_updated_event;

        public Achievement(string id, float target_amount, float initial_amount, string display_name = "", string description = "", bool is_hidden = false, bool has_claimed = false, string additional_data = "")
        {
            DisplayName      = display_name;
            Description      = description;
            IsHidden         = is_hidden;
            Identifier       = id;
            CurrentAmount    = initial_amount;
            TargetAmount     = target_amount;
            HasClaimed       = has_claimed;
            AdditionalData   = additional_data;
        }

        public Achievement(AchievementBase achievement)
        {
            Identifier      = achievement.Identifier;
            DisplayName     = achievement.DisplayName;
            Description     = achievement.Description;
            IsHidden        = achievement.IsHidden;
            CurrentAmount   = achievement.CurrentAmount;
            TargetAmount    = achievement.TargetAmount;
            HasClaimed      = achievement.HasClaimed;
            AdditionalData  = achievement.AdditionalData;
        }

        public void reveal_achievement()
        {
            IsHidden = false;
        }

        /// <summary>
        /// The delta is taken before clamping: target 10, current 8 and new 15 give a delta of 7
        /// but store 10. The event fires only while the achievement was below its target, and
        /// before CurrentAmount changes, so listeners still see the old amount. It fires for zero
        /// or negative deltas too.
        /// </summary>
        public void update_current_amount(float new_amount)
        {
            var delta_amount = new_amount - CurrentAmount;

            // Calls the event before just to insure this fires before and completion event for this achievement progress update.
            if(CurrentAmount < TargetAmount && on_achievement_updated_event != null)
            {
                on_achievement_updated_event(this, delta_amount);
            }
            CurrentAmount = Math.Min(new_amount, TargetAmount);
        }
        
        /// <summary>
        /// Unlike update_current_amount, this does not clamp, and the event fires after all fields
        /// are copied and only for a nonzero delta.
        /// </summary>
        public void update_from_achievement(AchievementBase achievement)
        {
            var delta_amount = achievement.CurrentAmount - CurrentAmount;

            Identifier      = achievement.Identifier;
            DisplayName     = achievement.DisplayName;
            Description     = achievement.Description;
            IsHidden        = achievement.IsHidden;
            CurrentAmount   = achievement.CurrentAmount;
            TargetAmount    = achievement.TargetAmount;
            HasClaimed      = achievement.HasClaimed;
            AdditionalData  = achievement.AdditionalData;

            if (delta_amount != 0f && on_achievement_updated_event != null)
                on_achievement_updated_event(this, delta_amount);
        }
    }
}
