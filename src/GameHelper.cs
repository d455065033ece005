using UnityEngine;

/// <summary>
/// Yield instructions shared by the coroutines, made once.
/// </summary>
public static class GameHelper
{
    public static readonly WaitForEndOfFrame WAIT_FOR_END_OF_FRAME = new WaitForEndOfFrame();
}
