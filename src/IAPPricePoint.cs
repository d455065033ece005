using UnityEngine;

/// <summary>
/// One price tier offered by the stores, a component of the IAPManager prefab.
/// </summary>
public class IAPPricePoint : MonoBehaviour
{
    [SerializeField]
    private string m_usd_price = string.Empty;
}
