/// <summary>
/// One lazily created instance of a plain class, made with new T() on first use. Managers that
/// derive from it start their coroutines through CoroutineManager.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T s_instance = null;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new T();
            }
            return s_instance;
        }
    }

    /// <summary> Creates the instance now if it does not exist yet. </summary>
    public static void instantiate()
    {
        var instance = Instance;
    }
}
