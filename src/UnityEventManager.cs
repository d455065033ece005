using System;
using UnityEngine;

/// <summary>
/// Hands the engine's frame events to plain classes: one persistent object raises
/// on_unity_update_event each frame with the frame's delta time.
/// </summary>
public class UnityEventManager : MonoBehaviour
{
    private static UnityEventManager s_instance = null;

    public event Action<float> on_unity_update_event;

    public static UnityEventManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                var go = new GameObject("UnityEventManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<UnityEventManager>();
            }
            return s_instance;
        }
    }

    private void Update()
    {
        if (on_unity_update_event != null)
        {
            on_unity_update_event(Time.deltaTime);
        }
    }
}
