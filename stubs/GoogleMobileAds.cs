// Stand-in for the Google Mobile Ads Unity plugin (namespace GoogleMobileAds.Api), which AdManager
// uses for interstitial adverts. There is no ad network here: no ad ever loads, so IsLoaded is
// false, Show does nothing and OnAdClosed is never raised.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class InterstitialAd
    {
#pragma warning disable 0067 // never raised: no ad is ever shown
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning restore 0067

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
        }
    }
}
