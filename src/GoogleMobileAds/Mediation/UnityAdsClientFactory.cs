using GoogleMobileAds.Android.Mediation.UnityAds;

namespace GoogleMobileAds.Mediation
{
    public class UnityAdsClientFactory
    {
        public static Common.Mediation.UnityAds.IUnityAdsClient UnityAdsInstance()
        {
            return UnityAdsClient.Instance;
        }
    }
}
