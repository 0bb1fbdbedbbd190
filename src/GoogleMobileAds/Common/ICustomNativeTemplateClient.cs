/*
 * Reads a loaded custom native ad's template id and its text and image assets by key, and reports
 * clicks and impressions back.
 */
using System.Collections.Generic;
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
