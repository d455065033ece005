using UnityEngine;

/// <summary>
/// One product on sale, a component of the IAPManager prefab.
/// </summary>
public class IAPOffer : MonoBehaviour
{
    [SerializeField]
    private string m_name = string.Empty;
    [SerializeField]
    private string m_offer_id = string.Empty;
    [SerializeField]
    private decimal m_price_in_local_currency = 0m;
    [SerializeField]
    private string m_usd_price = string.Empty;

    private IIAPPlatform m_iap_platform = null;

    public string Name { get { return this.m_name; } }
    /// <summary> The store's product id (sku). </summary>
    public string OfferID { get { return this.m_offer_id; } }
    public decimal PriceInLocalCurrency { get { return this.m_price_in_local_currency; } }
    /// <summary> The price in US dollars as the store shows it, e.g. "$0.99". </summary>
    public string USDPrice { get { return this.m_usd_price; } }

    public void set_iap_platform(IIAPPlatform platform)
    {
        this.m_iap_platform = platform;
    }
}
