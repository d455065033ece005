using UnityEngine;

/// <summary>
/// The scene object the device's native plugins answer through (the buttons of a native dialog,
/// ...). It exists once a component of the start object adds it; until then Instance is null.
/// </summary>
public class NativeUtilitiesCallbackManager : MonoBehaviour
{
    public static NativeUtilitiesCallbackManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
}
