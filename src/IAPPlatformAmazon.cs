// Stand-in for the Amazon Appstore billing service (see IAPPlatformStandIn): no payment is ever taken.
public class IAPPlatformAmazon : IAPPlatformStandIn
{
    protected override string StoreName { get { return "Amazon"; } }
}
