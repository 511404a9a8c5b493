// Stand-in for the ad service, not the service itself: an interstitial loads at once when asked for,
// and showing it writes one line to standard output; a new request is needed after each show.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd() { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("Ad: interstitial " + adUnitId + " shown");
        }
    }
}
