/// <summary>
/// Keeps the price points of the IAPManager prefab.
/// </summary>
public class IAPPricePointManager : Singleton<IAPPricePointManager>
{
    private IAPPricePoint[] m_price_points = new IAPPricePoint[0];

    public void initialize(IAPPricePoint[] price_points)
    {
        this.m_price_points = price_points;
    }
}
