using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform side of a banner. CreateBannerView sets the unit, size and position before ads
    /// load. OnAdFailedToLoad is the only event that carries failure details.
    /// </summary>
    internal interface IBannerClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
        void LoadAd(AdRequest request);
        void ShowBannerView();
        void HideBannerView();
        void DestroyBannerView();
    }
}
