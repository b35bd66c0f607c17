namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Failure is the first member, so an unset value reads as failure.
    /// </summary>
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
