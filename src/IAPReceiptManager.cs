using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps the unconsumed receipts with their validation state in PlayerPrefs until the game deletes them.
/// </summary>
public class IAPReceiptManager : Singleton<IAPReceiptManager>
{
    private const string RECEIPTS_SAVE_KEY = "IAPReceiptManager.Receipts";

    private List<IAPReceipt> m_receipts = new List<IAPReceipt>();
    private bool m_auto_consume_receipts = false;

    /// <summary>
    /// Loads the saved receipts. With auto_consume a valid receipt is consumed as it arrives and never kept.
    /// </summary>
    public void initialize(bool auto_consume)
    {
        this.m_auto_consume_receipts = auto_consume;
        this.m_receipts = JsonConvert.DeserializeObject<List<IAPReceipt>>(PlayerPrefs.GetString(RECEIPTS_SAVE_KEY, "[]"));
    }

    public void add_receipt(IAPReceipt receipt)
    {
        if (this.m_auto_consume_receipts && receipt.is_valid)
            return;

        this.m_receipts.Add(receipt);
        this.save();
    }

    public List<IAPReceipt> get_all_valid_unconsumed_receipts()
    {
        return this.m_receipts.Where(x => x.is_valid).ToList();
    }

    public List<IAPReceipt> get_all_invalid_unconsumed_receipts()
    {
        return this.m_receipts.Where(x => !x.is_valid).ToList();
    }

    public void delete_receipt(string receipt_id)
    {
        this.m_receipts.RemoveAll(x => x.receipt_id == receipt_id);
        this.save();
    }

    public void delete_receipts(IEnumerable<string> receipt_ids)
    {
        foreach (string receipt_id in receipt_ids.ToList())
            this.delete_receipt(receipt_id);
    }

    private void save()
    {
        PlayerPrefs.SetString(RECEIPTS_SAVE_KEY, JsonConvert.SerializeObject(this.m_receipts));
    }
}
