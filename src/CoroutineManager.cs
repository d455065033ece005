/*
 * Keeps one persistent scene object that runs coroutines, each tracked under a key made of an
 * owner object and a name, so a caller can start, stop or clear them by that pair. start_coroutine
 * adds the key, then runs an outer wrapper coroutine that starts the caller's enumerator as an
 * inner coroutine and waits on it. When the inner one finishes, the wrapper removes the key, so
 * the same owner and name can be started again. Stopping halts both coroutines and drops the key,
 * so the wrapper never reaches its own removal.
 */
using System.Collections;

using UnityEngine;

using Debug = UnityEngine.Debug;

public class CoroutineManager : MonoBehaviour
{
    /// <summary>
    /// Both the lookup in Instance and the created object use this name, so one named object in the
    /// scene is reused rather than duplicated.
    /// </summary>
    public const string COROUTINE_MANAGER_NAME = "GlobalCoroutineManager";
    /// <summary>
    /// Cached on first access to Instance; every later call returns this component without
    /// searching the scene again.
    /// </summary>
    private static CoroutineManager s_instance = null;

    /// <summary>
    /// Holds one entry per running coroutine. An entry is added in start_coroutine and removed by
    /// on_coroutine_complete or stop_all_coroutines.
    /// </summary>
    private System.Collections.Generic.Dictionary<CoroutineInfoKey, CoroutineHandles> m_info_to_coroutine =
        new System.Collections.Generic.Dictionary<CoroutineInfoKey, CoroutineHandles>();

    public static CoroutineManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                // If a scene already has an object with this name, it is reused. A component is
                // added only when that object lacks one.
                var go = GameObject.Find(COROUTINE_MANAGER_NAME);

                if (go == null)
                {
                    go = new GameObject(COROUTINE_MANAGER_NAME);
                }
                s_instance = go.GetComponent<CoroutineManager>();

                if (s_instance == null)
                {
                    s_instance = go.AddComponent<CoroutineManager>();
                }
                // Keeps the object and its running coroutines alive across scene loads.
                DontDestroyOnLoad(go);
            }

            return s_instance;
        }
    }

    public bool start_coroutine(object calling_object, string coroutine_name, IEnumerator coroutine_return_value)
    {
        var coroutine_info_key = new CoroutineInfoKey(calling_object, coroutine_name);

        // Keys match when the owner is the same reference and the name is the same string. A
        // second start_coroutine(owner, "Fade", ...) while the first still runs returns false and
        // starts nothing.
        if (m_info_to_coroutine.ContainsKey(coroutine_info_key))
        {
            log_warning_internal(string.Format("CoroutineManager: start_coroutine: Already running coroutine '{0}'", coroutine_name));
            return false;
        }

        CoroutineHandles handles = new CoroutineHandles();
        // The key is added before StartCoroutine, because the wrapper runs up to its first yield
        // inside that call and checks the dictionary there.
        m_info_to_coroutine.Add(coroutine_info_key, handles);

        Coroutine new_coroutine = StartCoroutine(coroutine_wrapper(coroutine_info_key, handles, coroutine_return_value));
        // Set only after StartCoroutine returns, so Outer is still null while the wrapper runs its
        // first synchronous part.
        handles.Outer = new_coroutine;

        return true;
    }

    /// <summary>
    /// Dictionary key pairing an owner with a coroutine name.
    /// </summary>
    private struct CoroutineInfoKey
    {
        public readonly object Owner;
        public readonly string CoroutineName;

        public CoroutineInfoKey(object owner, string coroutine_name)
        {
            this.Owner = owner;
            this.CoroutineName = coroutine_name;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is CoroutineInfoKey))
            {
                return false;
            }

            var other = (CoroutineInfoKey) obj;

            if (this.Owner == other.Owner && this.CoroutineName == other.CoroutineName)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            // Combines both field hashes with the usual 17/23 multiply-and-add, so keys that are
            // equal under Equals land in the same bucket.
            hash = hash * 23 + this.Owner.GetHashCode();
            hash = hash * 23 + this.CoroutineName.GetHashCode();

            return hash;
        }
    }

    private class CoroutineHandles
    {
        // The outer-most coroutine that wraps the other functions
        public Coroutine Outer;

        // The coroutine that was specified by the user to run and generate the return-value enumerator
        public Coroutine Inner;
    }

    /// <summary>
    /// Outer coroutine that runs the caller's enumerator, waits for it, and then drops the tracking
    /// entry.
    /// </summary>
    private IEnumerator coroutine_wrapper(CoroutineInfoKey key, CoroutineHandles handles, IEnumerator coroutine_result)
    {
        // Start the user specified coroutine
        var coroutine = StartCoroutine(coroutine_result);
        // StartCoroutine runs the inner enumerator up to its first yield before returning. Any
        // stop_coroutine or stop_all_coroutines call made during that part has already removed the
        // key by this point.
        handles.Inner = coroutine;

        // If the inner coroutine isn't tracked anymore, just return; the outer coroutine has probably been stopped
        if (!m_info_to_coroutine.ContainsKey(key))
        {
            // Outer is still unset here, so in practice this halts only the inner coroutine.
            stop_coroutines(handles);
            yield break;
        }

        yield return coroutine;

        // Reached only when the inner coroutine finishes by itself. A stopped wrapper never gets
        // here, which is why the stop paths remove the key themselves.
        on_coroutine_complete(key);
    }

    private void on_coroutine_complete(CoroutineInfoKey key)
    {
        // Remove returns false when the key is already gone. That is logged as an error, not
        // thrown.
        var status = m_info_to_coroutine.Remove(key);

        if (!status)
        {
            log_error_internal(string.Format("CoroutineManager: on_coroutine_complete: Coroutine '{0}' was not present in the dictionary upon removal", key.CoroutineName));
        }
    }

    public void stop_coroutine(object calling_object, string coroutine_name)
    {
        var coroutine_info_key = new CoroutineInfoKey(calling_object, coroutine_name);

        CoroutineHandles handles;

        // If the user specified coroutine is no longer keyed, then it has probably finished
        if (!m_info_to_coroutine.TryGetValue(coroutine_info_key, out handles))
        {
            log_debug_internal("Coroutine " + coroutine_name + " was not present in the dictionary when it was stopped");
            return;
        }

        stop_coroutines(handles);

        // The wrapper has been halted and cannot remove its own entry, so it is removed here.
        on_coroutine_complete(coroutine_info_key);
    }

    public void stop_all_coroutines()
    {
        foreach (var kvp in m_info_to_coroutine)
        {
            stop_coroutines(kvp.Value);
        }

        // Cleared after the loop, because changing a Dictionary while enumerating it throws.
        m_info_to_coroutine.Clear();
    }

    // Since we can't identify if a coroutine has errored out,
    // just stop both the outer and inner coroutines to be safe
    private void stop_coroutines(CoroutineHandles handles)
    {
        // Either handle can be null when stopping happens before the wrapper or start_coroutine
        // has assigned it.
        if (handles.Inner != null)
        {
            StopCoroutine(handles.Inner);
        }

        if (handles.Outer != null)
        {
            StopCoroutine(handles.Outer);
        }
    }

    private static void log_debug_internal(string message)
    {
    }

    private static void log_warning_internal(string message)
    {
    }

    private static void log_error_internal(string message)
    {
    }
}
