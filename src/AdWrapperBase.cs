using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the ad network adapters: an asset whose serialized fields configure the network, brought
/// up with the name of the GameObject that receives the plugin's callbacks.
/// </summary>
public abstract class AdWrapperBase : ScriptableObject
{
    public abstract string get_identity();
    public abstract void initialize(string callback_handler);
    public abstract void shutdown();
    public abstract void enable_test_mode();
    public abstract void create_platform_banner(Dictionary<string, object> value_table);
    public abstract void create_platform_interstitial(Dictionary<string, object> value_table);

    /// <summary>
    /// Only networks that serve rewarded ads create them.
    /// </summary>
    public virtual void create_platform_incentivized(Dictionary<string, object> value_table) {}
}
