// Stand-in for the Google Play billing service (see IAPPlatformStandIn): no payment is ever taken.
public class IAPPlatformGoogle : IAPPlatformStandIn
{
    protected override string StoreName { get { return "Google Play"; } }
}
