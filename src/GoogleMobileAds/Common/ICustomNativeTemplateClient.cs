/*
 * Accesses one custom native template ad: its template id, assets looked up by key as text or
 * image bytes, and click and impression reporting.
 */
using System.Collections.Generic;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();
        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();
        string GetText(string key);

        void PerformClick(string assetName);
        void RecordImpression();
    }
}
