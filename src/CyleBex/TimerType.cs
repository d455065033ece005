namespace CyleBex
{
    /// <summary> The kind of a saved timer (Timer.TimerType). </summary>
    public enum TimerType
    {
        Date
    }
}
