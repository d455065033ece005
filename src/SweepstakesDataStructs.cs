/// <summary>
/// Empty class; the sweepstake data types are declared in the CyleBex.Sweepstakes namespace.
/// </summary>
public class SweepstakesDataStructs
{
}
