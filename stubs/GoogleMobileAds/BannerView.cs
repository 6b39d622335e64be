// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api), an ad service: no ads are loaded;
// a banner prints that it is shown or hidden.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest { }

    public class BannerView
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
        }

        public void LoadAd(AdRequest request) { }

        public void Show() { Console.WriteLine("ad banner shown at the " + position.ToString().ToLowerInvariant()); }

        public void Hide() { Console.WriteLine("ad banner hidden"); }
    }
}
