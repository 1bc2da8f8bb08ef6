/*
 * Shows adsObject only while the shop's removeAds flag is false, rechecking at start and after
 * each purchase event.
 */
using UnityEngine;

public class RemoveAdsUI : MonoBehaviour
{
    [SerializeField] private GameObject adsObject;

    private void OnDestroy()
    {
        // Unsubscribing keeps the shop from calling CheckAds on this destroyed object.
        SingletonScriptableObject<ShopManager>.Instance.onDurableItemBuyed -= CheckAds;
        SingletonScriptableObject<ShopManager>.Instance.onItemBuyed -= CheckAds;

    }

    // Start is called before the first frame update
    void Start()
    {
        SingletonScriptableObject<ShopManager>.Instance.onDurableItemBuyed += CheckAds;
        SingletonScriptableObject<ShopManager>.Instance.onItemBuyed += CheckAds;
        // Applies the current flag immediately, since subscribing alone changes nothing.
        CheckAds();
    }

    private void CheckAds()
    {
        adsObject.SetActive(!SingletonScriptableObject<ShopManager>.Instance.removeAds);
    }
}
