namespace CyleBex.Sweepstakes
{
    /// <summary>
    /// Where the claim of a drawn sweepstake stands, as the server numbers it (claim_state). The
    /// SweepstakesConstants CLAIM_STATE_* values are these states.
    /// </summary>
    public enum ClaimState
    {
        Invalid = 0,
        NotifyPending = 1,
        Acknowledged = 2,
        ClaimRequested = 3,
        ClaimReceived = 4,
        TaxInfoPending = 5,
        TaxAndPaymentInfoPending = 6,
        ClaimPending = 7,
        Claimed = 8,
    }
}
