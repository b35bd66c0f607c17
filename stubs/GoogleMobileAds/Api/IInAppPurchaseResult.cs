namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A completed purchase, which is closed out by calling FinishPurchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        void FinishPurchase();
        string ProductId { get; }
    }
}
