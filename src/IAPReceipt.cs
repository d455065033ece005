/// <summary>
/// A store's proof of one purchase, kept by IAPReceiptManager until the game deletes (consumes) it.
/// </summary>
public class IAPReceipt
{
    public string receipt_id;
    public string offer_id;
    public bool is_valid;
}
