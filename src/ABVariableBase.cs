using System.Collections.Generic;

// Provides a dictionary registry for all derivative ABVariables, and provides an identifiable abstract base
// type for the derivative classes so that they can be stored in a registry.
public abstract class ABVariableBase
{
    protected ABVariableBase() {}

    public string Name { get; protected set; }

    public static void add(ABVariableBase variable)
    {
        // Throws on a duplicate or null name, so each Leanplum name can be defined only once.
        s_registry.Add(variable.Name , variable);
    }

    /// <summary>
    /// A null name or an unknown name gives null.
    /// </summary>
    public static ABVariableBase find(string name)
    {
        ABVariableBase result = null;
        if (name != null)
        {
            s_registry.TryGetValue(name, out result);
        }
        return result;
    }

    #region Data Members

    private static Dictionary<string, ABVariableBase> s_registry = new Dictionary<string, ABVariableBase>();

    #endregion
}
