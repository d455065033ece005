namespace CyleBex.Sweepstakes
{
    /// <summary>
    /// The server's claim_state numbers under their server names; each is the ClaimState of that number.
    /// </summary>
    public static class SweepstakesConstants
    {
        public const int CLAIM_STATE_SHOW_RESULTS = (int)ClaimState.NotifyPending;
        public const int CLAIM_STATE_ACKNOWLEDGE_RESULTS = (int)ClaimState.Acknowledged;
        public const int CLAIM_STATE_REQUEST_CLAIM = (int)ClaimState.ClaimRequested;
        public const int CLAIM_STATE_RECEIVED_CLAIM = (int)ClaimState.ClaimReceived;
        public const int CLAIM_STATE_PAYMENT_IN_PROGRESS = (int)ClaimState.TaxInfoPending;
        public const int CLAIM_STATE_TAX_INFO_AND_PAYMENT_INFO_REQUIRED = (int)ClaimState.TaxAndPaymentInfoPending;
        public const int CLAIM_STATE_REJECTED = (int)ClaimState.ClaimPending;
        public const int CLAIM_STATE_PROCESSED = (int)ClaimState.Claimed;
    }
}
