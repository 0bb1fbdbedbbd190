/*
 * Stand-in for the Google Mobile Ads plug-in's GoogleMobileAds.Api types that the interfaces in
 * src/GoogleMobileAds/Common name. Nothing calls those interfaces and nothing implements them, so
 * these are empty types, there only so that src/ compiles.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdSize { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
