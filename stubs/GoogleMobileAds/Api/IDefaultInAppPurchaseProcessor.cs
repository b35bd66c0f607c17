namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Checks SKUs, handles completed purchases and supplies the Android public key.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);

        string AndroidPublicKey {get; }
    }
}
