/*
 * Contract for a platform ad loader: LoadAd starts a request, and the result arrives through one
 * of the two events.
 */
using System;
using GoogleMobileAds.Api;
namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        void LoadAd(AdRequest request);
    }
}
