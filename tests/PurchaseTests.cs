// In-process scene test of J15: the unpaid store, then the billing stand-in set paid by this test code (the only place that does so).
using System;
using System.IO;
using System.Text.Json.Nodes;
using PlayFab;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The collection name puts this class with any other test class of the same collection, so xUnit
/// runs them one after another; that matters because this test swaps Console.Out and sets static
/// state such as PlayerPrefs.FilePath, PlayFabStandIn and StoreStandIn.Paid.
/// </summary>
[Collection("InProcess")]
public class PurchaseTests
{
    // The host's own scene and typed commands, run in this process.
    static void Host(string type, string method, params object[] args) =>
        Type.GetType(type + ", Host").GetMethod(method, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).Invoke(null, args);

    /// <summary>
    /// Each newline-separated line of the script goes to Commands.Run on its own, in order.
    /// </summary>
    static void Run(string script)
    {
        foreach (string line in script.Split('\n'))
        {
            Host("Commands", "Run", line);
        }
    }

    [Fact]
    public void J15_RemoveAdsPurchase()
    {
        var h = new HostRun();
        // Console output is sent to a StringWriter so the log can be searched; the finally block
        // below puts the old writer back even when an assertion fails.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            PlayerPrefs.FilePath = h.Prefs;
            PlayFabStandIn.StateFile = h.Server;
            PlayFabStandIn.Offline = false;
            UnityEngine.Random.InitState(1);
            Host("GameScene", "Build");
            Engine.Start();
            Run("call ServerManager AcceptPrivacyPolicy\nframes 5\nwait 1\ncall ServerManager NameChanged Alice\ncall NamePanelUI SaveNameToServer\nframes 3");
            var shop = ShopManager.Instance;
            var iap = IAPManager.Instance;
            Assert.True(shop.loaded);
            // Assert.Single also checks that the NoAds list holds exactly one item.
            var item = Assert.Single(shop.itemsDicctionary["NoAds"]);
            Assert.Equal(("remove_ads", "remove_ads", "ads", 1.0, PayoutType.Other, ProductType.NonConsumable),
                (item.playfab_id, item.store_id.id, item.payout.subtype, item.payout.quantity, item.payout.type, item.type));
            Assert.Equal((500u, 400u, 199u, 199u), (item.virtualCurrency.catalog, item.virtualCurrency.store, item.realCurrency.catalog, item.realCurrency.store));

            // An empty code must print nothing, so the log's length before and after the call has
            // to match.
            int before = log.ToString().Length;
            shop.RedeemCode("");
            Assert.Equal(before, log.ToString().Length);
            int failed = 0, made = 0;
            iap.onPurchaseFailed += () => failed++;
            iap.onPurchaseMade += () => made++;
            iap.PurchaseProduct("remove_ads");
            Assert.Equal((1, 0, false), (failed, made, shop.removeAds));
            Assert.Contains("[Log] Purchase failed: remove_ads", log.ToString());
            Assert.NotNull(GameObject.Find("RemoveAdsButton"));

            // Paid is reset in finally so that a failure here cannot leave it true for the next
            // in-process test.
            StoreStandIn.Paid = true;
            try
            {
                iap.PurchaseProduct("remove_ads");
                Engine.Step();
            }
            finally
            {
                StoreStandIn.Paid = false;
            }
            Assert.Equal((1, 1, true), (failed, made, shop.removeAds));
            Assert.True(GoogleAdsManager.Instance.BannerHidden());
            Assert.Equal(0, GoogleAdsManager.Instance.GetBannerHeight());
            Assert.Null(GameObject.Find("RemoveAdsButton"));
            // The server state file must show one used receipt and remove_ads in the first
            // account's inventory.
            var server = JsonNode.Parse(File.ReadAllText(h.Server));
            Assert.Single(server["UsedReceipts"].AsArray());
            Assert.Contains(server["Accounts"][0]["Inventory"].AsArray(), i => (string)i["ItemId"] == "remove_ads");
            Engine.Broadcast("OnApplicationQuit");
        }
        finally
        {
            Console.SetOut(console);
            // Every scene root and every singleton object is destroyed, so the next in-process
            // test builds fresh instances.
            foreach (var root in Engine.SceneRoots)
            {
                UnityEngine.Object.DestroyImmediate(root);
            }
            foreach (var so in Resources.FindObjectsOfTypeAll<VelbetixSingleton>())
            {
                UnityEngine.Object.DestroyImmediate(so);
            }
            Time.timeScale = 1;
            PlayerPrefs.FilePath = null;
            PlayFabStandIn.StateFile = null;
        }
        // A new host process runs offline on the same files; it checks that the bought flag, the
        // zero banner height and the hidden button survive a relaunch.
        var o = h.Run("wait 2\ncall ShopManager get_removeAds\ncall GoogleAdsManager GetBannerHeight\nshow", "--offline");
        Assert.Contains("> call ShopManager get_removeAds\n= True", o);
        Assert.Contains("> call GoogleAdsManager GetBannerHeight\n= 0", o);
        Assert.DoesNotContain("RemoveAdsButton", o);
    }
}
