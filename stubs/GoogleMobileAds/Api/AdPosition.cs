namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Screen anchor passed to CreateBannerView.
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
