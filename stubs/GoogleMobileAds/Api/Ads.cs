// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), the banner and interstitial plug-in: the
// types that the plug-in's own files beside this one and the game use. Loading marks an ad
// loaded; showing prints a line instead of an ad.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();

        private AdSize()
        {
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Console.Out.WriteLine("(ad stand-in) banner at " + position);
        }
    }

    public class InterstitialAd
    {
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Console.Out.WriteLine("(ad stand-in) interstitial shown");
        }
    }
}
