namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Types of native ads that can be requested.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A native ad using a custom format template.
        /// </summary>        
        CustomTemplate,
    }
}
