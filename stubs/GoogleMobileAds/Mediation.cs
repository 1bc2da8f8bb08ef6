// Stand-in for the Google Mobile Ads Unity Ads mediation adapter: keeps the GDPR consent it is given.
namespace GoogleMobileAds.Common.Mediation.UnityAds
{
    public interface IUnityAdsClient
    {
        void SetGDPRConsentMetaData(bool consentForUnityAds);
    }
}

namespace GoogleMobileAds.Android.Mediation.UnityAds
{
    public class UnityAdsClient : Common.Mediation.UnityAds.IUnityAdsClient
    {
        private bool consent;
        public static UnityAdsClient Instance { get; } = new UnityAdsClient();

        public void SetGDPRConsentMetaData(bool consentForUnityAds) => consent = consentForUnityAds;
    }
}

namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    public static class UnityAds
    {
        public static void SetGDPRConsentMetaData(bool consentForUnityAds) =>
            Android.Mediation.UnityAds.UnityAdsClient.Instance.SetGDPRConsentMetaData(consentForUnityAds);
    }
}
