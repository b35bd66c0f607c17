namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Receives each custom purchase so it can be resolved.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
