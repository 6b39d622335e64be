/*
 * Shows a bottom banner ad on request, creating and loading the BannerView only on the first show
 * and reusing it afterwards, while hiding keeps it for the next show; each call records the result
 * in GLOBALS.isAdMobBannerShow.
 */
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The scene's ad controller: shows and hides the bottom banner for the screens, keeping
/// GLOBALS.isAdMobBannerShow.
/// </summary>
public class SampleSceneController : MonoBehaviour
{
    public static SampleSceneController instance;
    public string bannerAdUnitId = "ca-app-pub-3940256099942544/6300978111";

    private BannerView bannerView;

    void Awake()
    {
        instance = this;
    }

    public void ShowBottomBanner()
    {
        if (bannerView == null)
        {
            bannerView = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest());
        }
        bannerView.Show();
        GLOBALS.isAdMobBannerShow = true;
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
        // The flag turns false even when no banner was ever created.
        GLOBALS.isAdMobBannerShow = false;
    }
}
