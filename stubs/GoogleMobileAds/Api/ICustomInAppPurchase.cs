namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A pending purchase; RecordResolution reports how it ended.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        void RecordResolution(PurchaseResolutionType resolution);
    }
}
