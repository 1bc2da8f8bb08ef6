/*
 * Loads the shop's catalog and store listings from the server, turns each listed entry into an
 * Item and groups the items by item class. LoadItems is a coroutine that waits for both server
 * requests and then rebuilds itemsDicctionary. IAPManager.Initialize reads that dictionary to
 * register products, and GetRewardsFromItems uses it to match inventory entries.
 * DetectInventoryItems runs after a validated purchase or a redeemed code. It recomputes the
 * ad-removal flag from scratch, consumes consumable entries and raises the shop events. The
 * ad-removal flag is also kept in PlayerPrefs, so Start can restore it before any server data
 * arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayFab.ClientModels;
using static VelbetixServer.Economy.Items;
using static VelbetixServer;
using System;
using PlayFab.Json;
using UnityEngine.Purchasing;

[CreateAssetMenu(fileName = "ShopManager", menuName = "ScriptableObjects/Managers/ShopManager")]
public class ShopManager : SingletonScriptableObject<ShopManager>
{
    [System.Serializable]
    public class ProductSprite
    {
        public string id;
        public Sprite sprite;
    }

    /// <summary>
    /// Passed to the server client. _catalogName is also used when redeeming coupons.
    /// </summary>
    [SerializeField]
    private string _catalogName;
    [SerializeField]
    private string _storeId;
    /// <summary>
    /// Keys looked up in the VirtualCurrencyPrices of both catalog and store entries, for both
    /// currencies.
    /// </summary>
    [SerializeField]
    private string _virtualCurrencyId;
    [SerializeField]
    private string _realCurrencyId;
    [SerializeField]
    private ProductSprite[] sprites;

    /// <summary>
    /// One-shot request flag: ShowItems raises it and ItemsShowed clears it.
    /// </summary>
    public bool showItems { get; private set; }

    /// <summary>
    /// One store listing merged with its catalog definition. All values are read once, in the
    /// constructor.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Price in one currency: catalog holds the catalog's price and store holds the store's
        /// price.
        /// </summary>
        public class Currency
        {
            public Currency(string id, uint catalog, uint store)
            {
                this.id = id;
                this.store = store;
                this.catalog = catalog;
            }

            public string id { get; private set; }
            public uint store { get; private set; }
            public uint catalog { get; private set; }
            public uint discount
            {
                get
                {
                    // Gives the store price as a whole percentage of the catalog price, rounded
                    // up. For example, store 80 and catalog 100 give 80, while store 75 and
                    // catalog 99 give ceil(75.76) = 76.
                    return (uint)Mathf.CeilToInt(((float)store * 100) / (float)catalog);
                }
                private set { }
            }
        }

        /// <summary>
        /// Maps store name to product id. For a given store, the first value added wins and later
        /// duplicates are ignored.
        /// </summary>
        public class StoreIds
        {
            private Dictionary<string, string> _idsDicctionary = new Dictionary<string, string>();

            public StoreIds() { }

            public void Add(string key, string value)
            {
                if (!_idsDicctionary.ContainsKey(key))
                {
                    _idsDicctionary[key] = value;
                }
            }

            public Dictionary<string, string> ids { get { return _idsDicctionary; } private set { } }

            /// <summary>
            /// Returns the GooglePlay entry, or an empty string when the item has none.
            /// </summary>
            public string id {
                get {
                    string gp_key = "GooglePlay";
                    if(ids.ContainsKey(gp_key))
                    {
                        return ids[gp_key];
                    }
                    return string.Empty;
                }
                private set { }
            }
        }

        /// <summary>
        /// JsonUtility fills this from the CustomData Payout object, so the JSON keys must be
        /// _quantity, _type and _subtype to match the private serialized fields.
        /// </summary>
        [System.Serializable]
        public class Payout
        {
            [SerializeField]
            private double _quantity;
            [SerializeField]
            private PayoutType _type;
            [SerializeField]
            private string _subtype;

            public double quantity
            {
                get
                {
                    return _quantity;
                }
                private set
                {
                    _quantity = value;
                }
            }
            public PayoutType type
            {
                get
                {
                    return _type;
                }
                private set
                {
                    _type = value;
                }
            }
            public string subtype
            {
                get
                {
                    return _subtype;
                }
                private set
                {
                    _subtype = value;
                }
            }
        }

        public string name { get; private set; }
        public string description { get; private set; }
        public StoreIds store_id { get; private set; }
        public Payout payout { get; private set; }
        public string playfab_id { get; private set; }

        private string imageUrl;
        public Sprite sprite { get; private set; }

        public Currency virtualCurrency { get; private set; }
        public Currency realCurrency { get; private set; }
        public string price { get; private set; }

        /// <summary>
        /// Nullable because a store entry may not set a position.
        /// </summary>
        public uint? displayPosition { get; private set; }

        public string itemClass { get; private set; }

        public ProductType type { get; private set; }

        /// <summary>
        /// CustomData must hold a JSON object. Keys other than Payout and IDs, compared
        /// case-insensitively, are ignored.
        /// </summary>
        public Item(StoreItem storeItem, CatalogItem catalogItem, string vcId, string rcId)
        {
            name = catalogItem.DisplayName;
            description = catalogItem.Description;
            playfab_id = catalogItem.ItemId;
            displayPosition = storeItem.DisplayPosition;
            imageUrl = catalogItem.ItemImageUrl;
            itemClass = catalogItem.ItemClass;
            // Any non-zero usage count makes the product Consumable; a null or zero count makes it
            // NonConsumable.
            type = catalogItem.Consumable.UsageCount != null && catalogItem.Consumable.UsageCount != 0u ? ProductType.Consumable : ProductType.NonConsumable;

            JsonObject jsonCustomData = JsonWrapper.DeserializeObject(catalogItem.CustomData) as JsonObject;
            store_id = new StoreIds();
            foreach (string key in jsonCustomData.Keys)
            {
                object value = null;
                if (key.Equals("Payout", StringComparison.OrdinalIgnoreCase))
                {
                    if (jsonCustomData.TryGetValue(key, out value))
                    {
                        // Re-serialized to a string because JsonUtility only parses text into the
                        // Payout fields.
                        value = JsonWrapper.SerializeObject(value);
                        payout = JsonUtility.FromJson<Payout>(value as string);
                    }
                }
                else if (key.Equals("IDs", StringComparison.OrdinalIgnoreCase))
                {
                    if (jsonCustomData.TryGetValue(key, out value))
                    {
                        JsonObject ids = value as JsonObject;
                        foreach (string store in ids.Keys)
                        {
                            // Each IDs entry maps a store name to this item's id in that store. A
                            // value that is not a string is added as null.
                            store_id.Add(store, ids[store] as string);
                        }
                    }
                }
            }


            // A price missing from either dictionary becomes 0. The constructor's argument order
            // is id, then catalog price, then store price.
            virtualCurrency = new Currency(vcId,
                catalogItem.VirtualCurrencyPrices != null && catalogItem.VirtualCurrencyPrices.ContainsKey(vcId) ? catalogItem.VirtualCurrencyPrices[vcId] : 0u,
                storeItem.VirtualCurrencyPrices != null && storeItem.VirtualCurrencyPrices.ContainsKey(vcId) ? storeItem.VirtualCurrencyPrices[vcId] : 0u);

            // The real-currency price is also read from VirtualCurrencyPrices, keyed by rcId.
            realCurrency = new Currency(rcId,
                catalogItem.VirtualCurrencyPrices != null && catalogItem.VirtualCurrencyPrices.ContainsKey(rcId) ? catalogItem.VirtualCurrencyPrices[rcId] : 0u,
                storeItem.VirtualCurrencyPrices != null && storeItem.VirtualCurrencyPrices.ContainsKey(rcId) ? storeItem.VirtualCurrencyPrices[rcId] : 0u);
        }

        /// <summary>
        /// Downloads imageUrl and builds a sprite covering the full texture, with its pivot at the
        /// bottom-left corner. Does nothing when there is no URL.
        /// </summary>
        public IEnumerator LoadSprite()
        {
            if (!string.IsNullOrEmpty(imageUrl))
            {
                WWW www = new WWW(imageUrl);
                yield return www;
                sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
            }
        }

        /// <summary>
        /// Uses a sprite bundled with the game instead of downloading one.
        /// </summary>
        public void LoadSprite(Sprite sprite)
        {
            this.sprite = sprite;
        }

        public void LoadRealPrice()
        {

        }
    }

    /// <summary>
    /// Blocks a second RedeemCode call until the first request's callback has returned.
    /// </summary>
    private bool redeemingCode;

    /// <summary>
    /// Maps each item class to the items of that class, in store order. It is null until LoadItems
    /// has run while logged in.
    /// </summary>
    public Dictionary<string, List<Item>> itemsDicctionary;

    /// <summary>
    /// True when the inventory holds an item whose payout subtype is "ads". It is persisted under
    /// the PlayerPrefs key used in Start.
    /// </summary>
    public bool removeAds { get; private set; }

    /// <summary>
    /// Set only by UpdateItemsPrices.
    /// </summary>
    public bool loaded { get; private set; }
    public delegate void OnShopManagerEvent();
    public OnShopManagerEvent onDurableItemBuyed;
    public OnShopManagerEvent onItemBuyed;

    public override void Start()
    {
        // Restores the last known ad-removal state until the inventory is read again.
        removeAds = PlayerPrefs.GetInt("AYQOW23341", 0) == 1;
        loaded = false;
    }

    /// <summary>
    /// Does nothing when the player is not logged in, which leaves itemsDicctionary as it was.
    /// </summary>
    public IEnumerator LoadItems()
    {
        if (Login.isLogged)
        {
            List<CatalogItem> catalogItems = new List<CatalogItem>();
            bool ctgItems = false;
            // The failure callback also sets the flag, so WaitUntil still finishes and the list
            // stays empty.
            Client.GetCatalogItems(_catalogName,
                catalogResult =>
                {
                    catalogItems = catalogResult;
                    ctgItems = true;
                },
                () => ctgItems = true);
            yield return new WaitUntil(() => ctgItems);

            List<StoreItem> storeItems = new List<StoreItem>();
            bool strItems = false;
            // Requested only after the catalog has arrived, because each store entry is matched
            // against the catalog.
            Client.GetStoreItems(_catalogName, _storeId,
                storeResult =>
                {
                    storeItems = storeResult;
                    strItems = true;
                },
                () => strItems = true);
            yield return new WaitUntil(() => strItems);

            // Rebuilt on every run, so items from a previous load are dropped.
            itemsDicctionary = new Dictionary<string, List<Item>>();
            if (storeItems != null && catalogItems != null)
            {
                foreach (StoreItem storeItem in storeItems)
                {
                    // Store entries with no matching catalog item are skipped.
                    CatalogItem catalogItem = catalogItems.Find(cItem => cItem.ItemId.Equals(storeItem.ItemId));

                    if (catalogItem != null)
                    {
                        Item newItem = new Item(storeItem, catalogItem, _virtualCurrencyId, _realCurrencyId);
                        if (itemsDicctionary.ContainsKey(newItem.itemClass))
                        {
                            itemsDicctionary[newItem.itemClass].Add(newItem);
                        }
                        else
                        {
                            itemsDicctionary[newItem.itemClass] = new List<Item>();
                            itemsDicctionary[newItem.itemClass].Add(newItem);
                        }
                        // Matched by display name against the configured sprites. Without a match,
                        // the item is left without a sprite here.
                        ProductSprite productSprite = Array.Find(sprites, s => s.id.Equals(newItem.name));
                        if (productSprite != null)
                        {
                            newItem.LoadSprite(productSprite.sprite);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Calls LoadRealPrice on every item, then marks the shop as loaded. It expects LoadItems to
    /// have filled itemsDicctionary.
    /// </summary>
    public void UpdateItemsPrices()
    {
        foreach (string itemClass in itemsDicctionary.Keys)
        {
            foreach (Item item in itemsDicctionary[itemClass])
            {
                item.LoadRealPrice();
            }
        }
        loaded = true;
    }

    public void BuyProduct(Item item)
    {

    }

    /// <summary>
    /// Also called by IAPManager after a receipt is validated and by RedeemCode after a coupon
    /// succeeds.
    /// </summary>
    public void DetectInventoryItems()
    {
        if (!Login.isLogged)
        {
            return;
        }
        Client.GetInventory(result =>
        {
            GetRewardsFromItems(result);
        });
    }
    public void RedeemCode(string code)
    {
        if (!Login.isLogged || redeemingCode)
        {
            return;
        }
        if (string.IsNullOrEmpty(code))
        {
            return;
        }
        redeemingCode = true;
        // On success the inventory is re-read so the coupon's rewards apply. Either callback
        // releases the redeem lock.
        VelbetixServer.Economy.Purchase.Client.RedeemCoupon(_catalogName, code,
            result =>
            {
                DetectInventoryItems();
                redeemingCode = false;
            },
            () => redeemingCode = false);
    }

    /// <summary>
    /// Derives rewards from the whole current inventory, not only from the latest purchase.
    /// </summary>
    private void GetRewardsFromItems(List<ItemInstance> items)
    {
        if (items == null)
        {
            return;
        }
        bool coins = false;
        bool durableItem = false;
        // Reset first so that ads return if the inventory no longer holds an ad-removal item.
        removeAds = false;
        PlayerPrefs.SetInt("AYQOW23341", 0);
        foreach (ItemInstance item in items)
        {
            if (itemsDicctionary != null)
            {
                if (itemsDicctionary.ContainsKey(item.ItemClass))
                {
                    List<Item> itemsInClass = itemsDicctionary[item.ItemClass];
                    if (itemsInClass.Count > 0)
                    {
                        ShopManager.Item product = itemsInClass.Find(i => i.playfab_id.Equals(item.ItemId));
                        if (product != null)
                        {
                            // Only the "ads" subtype is handled. Any other subtype is logged and
                            // grants nothing.
                            switch (product.payout.subtype)
                            {
                                case "ads":
                                    removeAds = true;
                                    PlayerPrefs.SetInt("AYQOW23341", 1);
                                    SingletonScriptableObject<GoogleAdsManager>.Instance.HideBanner();
                                    durableItem = true;
                                    coins = true;
                                    break;
                                default:
                                    Debug.LogError("Valor no recogido: " + product.payout.subtype);
                                    break;
                            }
                        }

                        // Every entry with remaining uses in a known, non-empty class is consumed
                        // in full, even if no item in that class matches its id.
                        if (item.RemainingUses != null)
                        {
                            Client.ConsumeItem(item.ItemInstanceId, (int)item.RemainingUses);
                        }
                    }
                }
            }
        }

        // The banner is shown again whenever no ad-removal item was found.
        if (!removeAds)
        {
            SingletonScriptableObject<GoogleAdsManager>.Instance.ShowBanner();
        }

        // User data is saved only when an ad-removal item was found, since only that case sets
        // coins.
        if (items.Count > 0 && coins)
        {
            DataManager.SaveAllUserData();
        }
        if (items.Count > 0 && onItemBuyed != null)
        {
            onItemBuyed();
        }
        if(durableItem && onDurableItemBuyed != null)
        {
            onDurableItemBuyed();
        }
    }

    public void ShowItems()
    {
        showItems = true;
    }

    public void ItemsShowed()
    {
        showItems = false;
    }
}
