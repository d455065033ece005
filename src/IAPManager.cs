/*
 * Singleton MonoBehaviour that owns in-app purchase state. In Awake it picks an Amazon or Google
 * store backend and hands it to the IAPOffer components on the same GameObject; after initialize
 * it relays the backend's purchase, restore and receipt events to static events. Successful
 * purchases update persisted totals (purchase count, USD spent, highest local price,
 * purchased-ever flag) and a bounded text history. It also offers lookups and enumeration of
 * offers, receipt queries passed to IAPReceiptManager, and filtering of metric dictionaries down
 * to known keys. Awake must run before initialize or before any property that reads the backend.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using DeviceInfo;

public class IAPManager : MonoBehaviour, System.Collections.Generic.IEnumerable<IAPOffer>
{
    #region ENV VARS
    /// <summary>
    /// Seconds between network checks while init_coroutine waits for a connection before starting
    /// the store backend.
    /// </summary>
    private const float INIT_COROUTINE_CHECK_INTERVAL = 10f;
    private const string LIFETIME_PURCHASE_MADE_KEY = "LIFETIME_PURCHASE_MADE";
    private const string IAP_MAX_AMOUNT_SPENT_IN_LOCAL_CURRENCY_KEY = "CyleBex.IAP.MaxAmountSpentInLocalCurrency";
    public const string METRIC_OFFER_KEY = "Offer";
    public const string METRIC_PRODUCT_ID_KEY = "ProductID";
    public const string METRIC_PRODUCT_TYPE_KEY = "ProductType";
    public const string METRIC_PRICE_KEY = "Price";
    public const string METRIC_USD_PRICE_KEY = "USDPrice";
    public const string METRIC_CURRENCY_CODE_KEY = "CurrencyCode";
    public const string METRIC_ERROR_KEY = "Error";
    public const string METRIC_PACKAGE_NAME_KEY = "PackageName";
    public const string METRIC_RETURN_CODE_KEY = "ReturnCode";
    public const string METRIC_ADDITIONAL_DATA_KEY = "AdditionalData";

    private const string LIFETIME_IAP_TOTAL_KEY = "LifetimeIAPsCompleted";
    private const string LIFETIME_IAP_USD_SPENT = "LifetimeIAPUSDSpent";
    public const string METRIC_TOKEN_KEY = "Token";
    public const string METRIC_ORDER_ID_KEY = "OrderID";
    public const string METRIC_TRANSACTION_ID_KEY = "TransactionID";
    public const string METRIC_PURCHASE_TIME_KEY = "PurchaseTime";
    public const string METRIC_RECEIPT_KEY = "Receipt";
    public const string METRIC_RECEIPT_ID_KEY = "ReceiptID";
    public const string METRIC_SEND_COUNT_KEY = "SendCount";
    public const string METRIC_PLATFORM_KEY = "Platform";
    public const string METRIC_QUANTITY_KEY = "Quantity";
    public const string METRIC_EVENT_KEY = "Event";
    public const string METRIC_FUNCTION_KEY = "Function";
    public const string METRIC_VALUE_KEY = "Value";
    public const string METRIC_COUNT_KEY = "Count";
    public const string METRIC_GOOGLE_PURCHASE_KEY = "GooglePurchase";
    private const int MAX_NUM_HISTORY = 100;
    private const string IAP_HISTORY_SAVE_KEY = "Statistics::IAPHistory";

    private static readonly string IAP_MANAGER_NAME = "IAPManager";
    public static readonly string IAP_ASSET_NAME = "IAPManager";
    public static readonly string IAP_ASSET_PATH = "Assets/Resources/IAPManager.prefab";
    #endregion

    #region Events
    public static event System.Action on_initialized_event = null;
    public static event System.Action on_restore_transactions_successful_event = null;
    public static event System.Action<string> on_restore_transactions_failed_event = null;
    public static event System.Action<string> on_purchase_initiated_event = null;
    public static event System.Action<IAPOffer> on_purchase_successful_event = null;
    public static event System.Action<string> on_purchase_failed_event = null;
    public static event System.Action<IAPReceipt, IAPOffer> on_receipt_validated_event = null;
    public static event System.Action<IAPReceipt> on_receipt_invalidated_event = null;
    #endregion

    /// <summary>
    /// Keys that parse_metric_data always keeps, along with m_generic_metric_parameters;
    /// add_generic_metric_parameter_keys never copies them into the generic list.
    /// </summary>
    static readonly List<string> BASE_METRIC_PARAMETER_KEYS =
        new List<string>()
    {
        METRIC_OFFER_KEY,
            METRIC_PRODUCT_ID_KEY,
            METRIC_PRODUCT_TYPE_KEY,
            METRIC_PRICE_KEY,
            METRIC_USD_PRICE_KEY,
            METRIC_CURRENCY_CODE_KEY,
            METRIC_ERROR_KEY,
            METRIC_PACKAGE_NAME_KEY,
            METRIC_ADDITIONAL_DATA_KEY
    };

    [SerializeField]
    private string m_offer_spreadsheet_name = string.Empty;
    [SerializeField]
    private string m_price_point_spreadsheet_name = string.Empty;

    #region Properties
    /// <summary>
    /// Static and mutable: keys added through add_generic_metric_parameter_keys stay for the rest
    /// of the process and apply to every parse_metric_data call.
    /// </summary>
    static readonly List<string> m_generic_metric_parameters = new List<string>() { "Type", "Source" };
    List<IAPOffer> m_offers = new List<IAPOffer>();
    private bool m_has_made_purchase_ever = false, m_has_made_purchase_this_session = false;
    private CultureInfo m_culture_en_us;
    private IIAPPlatform m_iap_platform = null;
    private IAPPricePoint[] m_price_points = null;

    /// <summary>
    /// Loaded lazily through IAPHistory and null until first access.
    /// </summary>
    private CircularBuffer<string> m_iap_history;
    public int LifetimeIAPsCompleted { get; private set; }
    public float LifetimeIAPUSDSpent { get; private set; }

    public CircularBuffer<string> IAPHistory
    {
        get
        {
            // On first access, the saved history (one '|'-joined string) is split back into
            // entries and loaded into a buffer sized to MAX_NUM_HISTORY. update_iap_history writes
            // it back in the same format.
            if(this.m_iap_history == null)
            {
                this.m_iap_history = new CircularBuffer<string>(IAPManager.MAX_NUM_HISTORY);

                string serialized_history = SaveSystem.get_string(IAPManager.IAP_HISTORY_SAVE_KEY, string.Empty);
                string[] history_strings = serialized_history.Split('|');
                for (int i = 0; i < history_strings.Length; i++)
                    this.m_iap_history.Add(history_strings[i]);
            }
            return this.m_iap_history;
        }
        private set
        {
            this.m_iap_history = value;
        }
    }

    public string OfferSpreadsheetName
    {
        get { return this.m_offer_spreadsheet_name; }
    }

    public string PricePointSpreadsheetName
    {
        get { return this.m_price_point_spreadsheet_name; }
    }

    private static IAPManager s_instance = null;

    public static IAPManager Instance
    {
        get
        {
            // Lookup order: first a scene object named IAPManager; else an instance of the
            // IAPManager prefab loaded from Resources and renamed so later Find calls locate it;
            // finally, a component is added if the object lacks one.
            if (s_instance == null)
            {
                GameObject iap_manager = GameObject.Find(IAP_MANAGER_NAME);
                if (iap_manager == null)
                {
                    UnityEngine.Object obj = Resources.Load(IAP_ASSET_NAME);
                    iap_manager = UnityEngine.Object.Instantiate(obj) as GameObject;
                    iap_manager.name = IAP_MANAGER_NAME;
                }
                s_instance = iap_manager.GetComponent<IAPManager>();
                if (s_instance == null)
                    s_instance = iap_manager.AddComponent<IAPManager>();
            }
            return s_instance;
        }
    }

    private IIAPPlatform IAP
    {
        get { return this.m_iap_platform; }
    }

    public bool Initialized
    {
        // True only after initialize has run and the backend has finished its own init, which may
        // still be waiting on the network coroutine.
        get { return this.m_is_manager_initialized && this.m_iap_platform.Initialized; }
    }

    public bool ReadyForPurchases
    {
        // Reads the backend created in Awake, so this property, like PurchaseInProgress, requires
        // Awake to have run first.
        get { return this.m_iap_platform.ReadyForPurchases; }
    }

    public bool PurchaseInProgress
    {
        get { return (this.m_iap_platform.OngoingTransaction != null); }
    }

    public bool MadePurchaseThisSession
    {
        get { return this.m_has_made_purchase_this_session; }
    }

    public bool MadePurchaseEver
    {
        get
        {
            return m_has_made_purchase_ever;
        }
        // Only a true value is persisted. Setting false changes the field for this run only, so
        // debug_reset_made_purchase_ever deletes the key separately.
        private set
        {
            m_has_made_purchase_ever = value;
            if (m_has_made_purchase_ever)
            {
                PlayerPrefs.SetInt(IAPManager.LIFETIME_PURCHASE_MADE_KEY, 1);
            }
        }
    }

    public float MaxAmountSpentInLocalCurrency
    {
        get
        {
            // PlayerPrefs.GetFloat returns 0 when the key has never been written, so the first
            // purchase with any positive price raises it.
            return PlayerPrefs.GetFloat(IAPManager.IAP_MAX_AMOUNT_SPENT_IN_LOCAL_CURRENCY_KEY);
        }
        private set
        {
            PlayerPrefs.SetFloat(IAPManager.IAP_MAX_AMOUNT_SPENT_IN_LOCAL_CURRENCY_KEY, value);
        }
    }
    #endregion

    private IAPManager()
    {
    }

    void Awake()
    {
        // An instance already registered through Instance keeps its place, but this one still
        // configures itself below.
        if (s_instance == null)
            s_instance = this;

        // Used to parse USD price strings with en-US currency rules regardless of the device
        // locale.
        this.m_culture_en_us = CultureInfo.CreateSpecificCulture("en-US");

        //get offers and price points before this awakes
        IAPOffer[] offers = GetComponents<IAPOffer>();
        this.m_offers.AddRange(offers);

        this.m_price_points = GetComponents<IAPPricePoint>();

        this.m_has_made_purchase_ever = (PlayerPrefs.GetInt(IAPManager.LIFETIME_PURCHASE_MADE_KEY, 0) == 1);

        LifetimeIAPsCompleted = SaveSystem.get_int(IAPManager.LIFETIME_IAP_TOTAL_KEY, 0);
        LifetimeIAPUSDSpent = SaveSystem.get_float(IAPManager.LIFETIME_IAP_USD_SPENT, 0f);
        // Amazon builds use the Amazon backend and every other platform uses the Google one; each
        // offer then receives this same backend instance.
        if (Platforms.IsAmazon)
        {
            this.m_iap_platform = new IAPPlatformAmazon();
        }
        else
        {
            this.m_iap_platform = new IAPPlatformGoogle();
        }

        foreach (IAPOffer offer in this.m_offers)
            offer.set_iap_platform(this.m_iap_platform);

        // Keeps the manager and its offer components alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    private bool m_is_manager_initialized = false;

    public void initialize(bool auto_consume_receipts = false)
    {
        // Repeated calls return at once, so the handlers below are subscribed only once.
        if (this.m_is_manager_initialized)
            return;

        this.m_iap_platform.on_initialized_event += this.on_initialized_internal;
        this.m_iap_platform.on_purchase_initiated_event += this.on_purchase_initiated_internal;
        this.m_iap_platform.on_restore_transactions_successful_event += this.on_restore_transactions_successful_internal;
        this.m_iap_platform.on_restore_transactions_failed_event += this.on_restore_transactions_failed_internal;
        this.m_iap_platform.on_purchase_complete_event += this.on_purchase_successful_internal;
        this.m_iap_platform.on_purchase_failed_event += this.on_purchase_failed_internal;
        this.m_iap_platform.on_receipt_validated_event += this.on_receipt_validated_internal;
        this.m_iap_platform.on_receipt_invalidated_event += this.on_receipt_invalidated_internal;
        SessionManager.OnApplicationResumeEvent += this.on_resume_listener;

        IAPReceiptManager.Instance.initialize(auto_consume_receipts);

        // Without a connection, the backend init is deferred to init_coroutine, while price points
        // are still initialized and the manager flag is set right away.
        if (NetworkStateManager.isConnected)
        {
            this.m_iap_platform.init();
        }
        else
        {
            StartCoroutine(this.init_coroutine());
        }

        IAPPricePointManager.Instance.initialize(this.m_price_points);

        this.m_is_manager_initialized = true;
    }

    IEnumerator init_coroutine()
    {
        // Polls every INIT_COROUTINE_CHECK_INTERVAL seconds and keeps waiting for as long as the
        // device stays offline.
        while (!NetworkStateManager.isConnected)
        {
            yield return new WaitForSeconds(INIT_COROUTINE_CHECK_INTERVAL);
        }

        this.m_iap_platform.init();
    }

    public IAPOffer get_offer_by_name(string name)
    {
        // Case-insensitive match that returns the first matching offer, or null when none matches.
        return this.m_offers.Find(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
    }

    public IAPOffer get_offer_by_offer_id(string id)
    {
        return this.m_offers.Find(x => x.OfferID.Equals(id, StringComparison.OrdinalIgnoreCase));
    }

    public IEnumerable<string> get_all_offer_ids()
    {
        // Deferred LINQ query: it reads m_offers when enumerated, not when this method returns.
        return from x in this.m_offers
               select x.OfferID;
    }

    public List<string> get_all_valid_unconsumed_receipt_ids()
    {
        // Materialized into a new list of receipt_id values, so later receipt changes do not alter
        // the returned list.
        return (from x in IAPReceiptManager.Instance.get_all_valid_unconsumed_receipts()
                select x.receipt_id).ToList();
    }

    public List<string> get_all_invalid_unconsumed_receipt_ids()
    {
        return (from x in IAPReceiptManager.Instance.get_all_invalid_unconsumed_receipts()
                select x.receipt_id).ToList();
    }


    public void delete_receipt(string receipt_id)
    {
        IAPReceiptManager.Instance.delete_receipt(receipt_id);
    }

    public void delete_receipts(IEnumerable<string> receipt_ids)
    {
        IAPReceiptManager.Instance.delete_receipts(receipt_ids);
    }

    private IEnumerator<IAPOffer> get_offer_enumerator()
    {
        foreach (var item in this.m_offers)
            yield return item;
    }

    public IEnumerator<IAPOffer> GetEnumerator()
    {
        return this.get_offer_enumerator();
    }

    /// <summary>
    /// The non-generic interface shares the same iterator, so foreach over the manager yields every
    /// offer in m_offers order.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.get_offer_enumerator();
    }

    #region Internal IAP Event Listeners
    void on_initialized_internal()
    {
        DebugManager.log_automation("IAP: Finished initializing");
        if (on_initialized_event != null)
            on_initialized_event();
    }

    void on_purchase_initiated_internal(string sku)
    {
        if (on_purchase_initiated_event != null)
            on_purchase_initiated_event(sku);
    }

    /// <summary>
    /// Order of steps: purchase flags, highest price and A/B attribute, persisted count and USD
    /// total, history, and then the public event, so subscribers already see the updated totals.
    /// </summary>
    void on_purchase_successful_internal(IAPOffer offer)
    {
        this.m_has_made_purchase_this_session = true;
        this.set_made_purchase_ever_true_receiver();

        // Raises the stored maximum only for a pricier purchase and reports that offer's USD price
        // to ABTestManager as TargetPricePoint.
        if ((float)offer.PriceInLocalCurrency > MaxAmountSpentInLocalCurrency)
        {
            MaxAmountSpentInLocalCurrency = (float)offer.PriceInLocalCurrency;
            Dictionary<string, object> propertyValues = new Dictionary<string, object>();
            propertyValues.Add("TargetPricePoint", offer.USDPrice);
            ABTestManager.Instance.set_user_attributes(propertyValues);
        }
        LifetimeIAPsCompleted++;
        float usdPrice = 0;
        // Parsed with en-US currency rules, so a string like "$4.99" yields 4.99. When parsing
        // fails, TryParse leaves usdPrice at 0, so the count still rises but the USD total does
        // not.
        if (!float.TryParse(offer.USDPrice, NumberStyles.Currency, m_culture_en_us, out usdPrice))
        {
        }

        // Lifetime count and spend are written back to SaveSystem, so they last across launches.
        LifetimeIAPUSDSpent += usdPrice;
        SaveSystem.set_int(IAPManager.LIFETIME_IAP_TOTAL_KEY, LifetimeIAPsCompleted);
        SaveSystem.set_float(IAPManager.LIFETIME_IAP_USD_SPENT, LifetimeIAPUSDSpent);

        this.update_iap_history(offer.Name, true);

        if (on_purchase_successful_event != null)
            on_purchase_successful_event(offer);
    }

    void on_purchase_failed_internal(string reason)
    {
        this.update_iap_history(reason, false);

        if (on_purchase_failed_event != null)
            on_purchase_failed_event(reason);
    }

    void update_iap_history(string info, bool success)
    {
        // Entry text looks like "Purchase Succeeded - {offer name} Time: {local time}"; a failure
        // records the reason in place of the name.
        string history_to_add = string.Format("Purchase {0} - {1} Time: {2}",
                                              (success ? "Succeeded" : "Failed"),
                                              info, System.DateTime.Now);

        this.IAPHistory.Add(history_to_add);

        // The whole buffer is re-saved as one '|'-joined string after every entry.
        SaveSystem.set_string(IAPManager.IAP_HISTORY_SAVE_KEY, string.Join("|", this.IAPHistory.ToArray()));
    }

    /// <summary>
    /// Subscribed in initialize. A resume that is not a new session keeps the per-session purchase
    /// flag.
    /// </summary>
    void on_resume_listener(bool new_session)
    {
        if (new_session)
            this.m_has_made_purchase_this_session = false;
    }

    void on_restore_transactions_successful_internal()
    {
        if (on_restore_transactions_successful_event != null)
            on_restore_transactions_successful_event();
    }

    void on_restore_transactions_failed_internal(string reason)
    {
        if (on_restore_transactions_failed_event != null)
            on_restore_transactions_failed_event(reason);
    }

    void on_receipt_validated_internal(IAPReceipt receipt, IAPOffer offer)
    {
        if (on_receipt_validated_event != null)
            on_receipt_validated_event(receipt, offer);
    }

    void on_receipt_invalidated_internal(IAPReceipt receipt)
    {
        if (on_receipt_invalidated_event != null)
            on_receipt_invalidated_event(receipt);
    }

    /// <summary>
    /// Skips the setter when the flag is already true, avoiding a repeated PlayerPrefs write.
    /// </summary>
    void set_made_purchase_ever_true_receiver()
    {
        if (!this.MadePurchaseEver)
            this.MadePurchaseEver = true;
    }
    #endregion

    public void restore_transactions()
    {
        this.m_iap_platform.restore_transactions();
    }

    public void add_generic_metric_parameter_keys(params string[] parameter_keys)
    {
        if (parameter_keys.is_null_or_empty())
            return;

        for (int i = 0; i < parameter_keys.Length; i++)
        {
            var param = parameter_keys[i];
            // Keys already in the generic or base list are skipped, so no duplicates build up.
            if (m_generic_metric_parameters.Contains(param) ||
                BASE_METRIC_PARAMETER_KEYS.Contains(param))
            {
                continue;
            }
            m_generic_metric_parameters.Add(param);
        }
    }

    /// <summary>
    /// The JSON is built from the full input first. Then every key in neither the base nor the
    /// generic list is removed from that same dictionary, which is returned. For example, {Offer,
    /// Type, Foo} gives JSON with all three keys and returns a dictionary holding Offer and Type. A
    /// null input becomes an empty dictionary.
    /// </summary>
    public Dictionary<string, string> parse_metric_data(Dictionary<string, string> data_dict, out string json)
    {
        if (data_dict == null)
            data_dict = new Dictionary<string, string>();

        json = data_dict.to_json();
        if (data_dict.Count > 0)
        {
            // Keys are copied out before removal so the dictionary is not changed while its key
            // collection is being enumerated.
            var ctms_keys = data_dict.Keys.ToList().Where((x) => {
                return !m_generic_metric_parameters.Contains(x) && !BASE_METRIC_PARAMETER_KEYS.Contains(x);
            }).ToArray();
            //remove all keys from map that were used for json and ctms
            for(int i = 0; i < ctms_keys.Length; i++)
            {
                data_dict.Remove(ctms_keys[i]);
            }
        }
        return data_dict;
    }

    #region Debugging
    /// <summary>
    /// Calls to this method are compiled out unless DEBUG is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    public void debug_reset_made_purchase_ever()
    {
        this.MadePurchaseEver = false;

        PlayerPrefs.DeleteKey(IAPManager.LIFETIME_PURCHASE_MADE_KEY);
    }

    /// <summary>
    /// Calls are kept when either DEBUG or UNITY_EDITOR is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void debug_consume_all_purchased_entitlements()
    {
        this.m_iap_platform.debug_consume_all_purchased_entitlements();
    }
    #endregion
}
