// Stand-in for a store's billing service (the Google Play and Amazon billing libraries the store
// platforms wrap): it connects, restores nothing and takes no payment. Only a test's own call,
// debug_complete_purchase, completes a purchase, raising the purchase and receipt events as a store does.
using System;
using System.Collections;
using UnityEngine;

public abstract class IAPPlatformStandIn : IIAPPlatform
{
    public bool Initialized { get; private set; }
    public bool ReadyForPurchases { get { return this.Initialized && this.OngoingTransaction == null; } }
    public IAPOffer OngoingTransaction { get; private set; }

    public event Action on_initialized_event;
    public event Action<string> on_purchase_initiated_event;
    public event Action on_restore_transactions_successful_event;
    public event Action<string> on_restore_transactions_failed_event;
    public event Action<IAPOffer> on_purchase_complete_event;
    public event Action<string> on_purchase_failed_event;
    public event Action<IAPReceipt, IAPOffer> on_receipt_validated_event;
    public event Action<IAPReceipt> on_receipt_invalidated_event;

    protected abstract string StoreName { get; }

    /// <summary> The billing service answers on a later frame, as a store's connection does. </summary>
    public void init()
    {
        CoroutineManager.Instance.start_coroutine(this, "init", this.init_coroutine());
    }

    private IEnumerator init_coroutine()
    {
        yield return null;
        Debug.Log(this.StoreName + " billing (stand-in): connected");
        this.Initialized = true;
        if (on_initialized_event != null)
            on_initialized_event();
    }

    /// <summary> The stand-in store holds no purchases, so a restore brings back nothing. </summary>
    public void restore_transactions()
    {
        if (!this.Initialized)
        {
            if (on_restore_transactions_failed_event != null)
                on_restore_transactions_failed_event(this.StoreName + " billing not initialized");
            return;
        }
        if (on_restore_transactions_successful_event != null)
            on_restore_transactions_successful_event();
    }

    public void debug_consume_all_purchased_entitlements()
    {
        Debug.Log(this.StoreName + " billing (stand-in): no entitlements to consume");
    }

    /// <summary>
    /// A test's own call: the store takes payment for the offer and hands over its receipt, valid or not.
    /// </summary>
    public void debug_complete_purchase(IAPOffer offer, bool receipt_valid = true)
    {
        this.OngoingTransaction = offer;
        if (on_purchase_initiated_event != null)
            on_purchase_initiated_event(offer.OfferID);

        IAPReceipt receipt = new IAPReceipt { receipt_id = Guid.NewGuid().ToString("N"), offer_id = offer.OfferID, is_valid = receipt_valid };
        IAPReceiptManager.Instance.add_receipt(receipt);
        this.OngoingTransaction = null;
        if (receipt_valid)
        {
            if (on_receipt_validated_event != null)
                on_receipt_validated_event(receipt, offer);
            if (on_purchase_complete_event != null)
                on_purchase_complete_event(offer);
        }
        else
        {
            if (on_receipt_invalidated_event != null)
                on_receipt_invalidated_event(receipt);
            if (on_purchase_failed_event != null)
                on_purchase_failed_event("Invalid receipt for " + offer.OfferID);
        }
    }
}
