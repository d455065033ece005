using System;

/// <summary>
/// A store's billing service as IAPManager drives it: initialize, restore, and the events of a purchase.
/// </summary>
public interface IIAPPlatform
{
    bool Initialized { get; }
    bool ReadyForPurchases { get; }
    /// <summary> The offer being bought, null when no purchase is under way. </summary>
    IAPOffer OngoingTransaction { get; }

    event Action on_initialized_event;
    event Action<string> on_purchase_initiated_event;
    event Action on_restore_transactions_successful_event;
    event Action<string> on_restore_transactions_failed_event;
    event Action<IAPOffer> on_purchase_complete_event;
    event Action<string> on_purchase_failed_event;
    event Action<IAPReceipt, IAPOffer> on_receipt_validated_event;
    event Action<IAPReceipt> on_receipt_invalidated_event;

    void init();
    void restore_transactions();
    void debug_consume_all_purchased_entitlements();
}
