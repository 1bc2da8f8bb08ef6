/*
 * Shows a house interstitial ad taken from GameManager.adSelected, with the sprite for the
 * selected language, and hides the banner while the ad is open. Tapping the ad opens the Android
 * store page for its androidStoreID; closing plays the Close animation and destroys the object.
 * The static onAdShown and onAdClicked events pass the ad's analyticsName to any listener.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
public class OurAdUI : MonoBehaviour
{
    public delegate void OnEventAd(string ad);
    public static OnEventAd onAdClicked;
    public static OnEventAd onAdShown;
    private AdInterstitial ad;
    [SerializeField]
    private Image image;

    private bool closed;
    // Use this for initialization
    void Start()
    {
        closed = false;
        ad = GameManager.Instance.adSelected;
        SingletonScriptableObject<GoogleAdsManager>.Instance.HideBanner();
        UpdateUI();
        if (onAdShown != null)
            onAdShown(ad.analyticsName);
    }

    void UpdateUI()
    {
        // If no sprite matches the selected language, the image keeps its current sprite.
        AdInterstitial.AdSpritesLanguage ad2 = Array.Find(ad.ad, a => a.language.Equals(SingletonScriptableObject<LanguageManager>.Instance.selectedLanguage));
        if (ad2 == null)
            return;

        image.sprite = ad2.sprite;
    }

    public void Close()
    {
        // The closed flag ensures the banner is shown and the destroy scheduled only once, even if
        // Close and ShowStore both fire.
        if (closed)
            return;
        closed = true;

        SingletonScriptableObject<GoogleAdsManager>.Instance.ShowBanner();
        GetComponent<Animator>().SetTrigger("Close");
        Destroy(gameObject, 0.05f);
    }

    public void ShowStore()
    {
        if (closed)
            return;

        Application.OpenURL("market://details?id=" + ad.androidStoreID);
        // Marks the ad as clicked and raises the click event before closing.
        ad.adClicked = true;
        if (onAdClicked != null)
            onAdClicked(ad.analyticsName);
        Close();
    }
}
