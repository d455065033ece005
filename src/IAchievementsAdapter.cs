/// <summary>
/// An achievements service as AchievementsManager forwards progress to it.
/// </summary>
public interface IAchievementsAdapter
{
    string AdapterName { get; }

    void init();
    void update_achievement_progress(string id, float target_amount, float new_amount, bool send_immediate);
    void complete_achievement(string id, float target_amount, bool send_immediate);
    void post_data();
}
