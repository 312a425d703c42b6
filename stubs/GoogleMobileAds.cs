// Stand-in for the Google Mobile Ads SDK's API types that src's ad client interfaces name
// (compile-only).
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class CustomNativeEventArgs : EventArgs { }
}
