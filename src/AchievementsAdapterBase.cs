/*
 * Abstract ScriptableObject base for achievement adapters. AchievementsManager finds adapters by
 * AdapterName and calls these methods on them. It listens to the progress event only on the one
 * adapter chosen as receiver.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//Base class to handle the IAchievementsAdapter interface.  Subclasses will be added as components.
public abstract class AchievementsAdapterBase : ScriptableObject, IAchievementsAdapter
{

	public virtual string AdapterName { get { return string.Empty; } }

	public abstract void init();
	public abstract void update_achievement_progress(string id, float target_amount, float new_amount, bool send_immediate);
	public abstract void complete_achievement(string id, float target_amount, bool send_immediate);
	public abstract void post_data();
	public abstract void refresh_data();
    public abstract void show_achievements();

	public abstract event Action<List<AchievementBase>> OnAchievementProgressReceivedEvent;
}
