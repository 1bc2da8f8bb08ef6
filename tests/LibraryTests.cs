// Library calls in-process: VelbetixServer calls that neither the game nor the test window makes (J26), the helpers (J27)
// and the audio and language rules that need no scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GoogleMobileAds.Mediation;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using ValdaTro;
using Xunit;
using Buy = VelbetixServer.Economy.Purchase.Client;
using Items = VelbetixServer.Economy.Items.Client;
using Board = VelbetixServer.Leaderboard.Client;
using Side = Animal.Position;

/// <summary>
/// Calls library code in-process: VelbetixServer client calls against PlayFabStandIn, the number,
/// image, reflection and pooling helpers, and components driven by Engine.Start and Engine.Step.
/// The backend's state file and Offline flag are static, as is the engine, so these tests share the
/// InProcess collection and never run in parallel. Fresh gives each backend test an empty state
/// file and returns everything printed. LogIn switches the current player by device id, so the
/// order of LogIn calls decides which account each later call acts for.
/// </summary>
[Collection("InProcess")]
public class LibraryTests
{
    /// <summary>
    /// Statistic name shared by the leaderboard and error tests.
    /// </summary>
    const string Score = "Highest Score";

    // What the calls printed.
    static string Capture(Action calls)
    {
        // The old writer is kept so it can be put back.
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            calls();
        }
        finally
        {
            // Restoring in finally keeps a failing assertion inside calls from leaving Console
            // redirected for later tests.
            Console.SetOut(old);
        }
        return log.ToString();
    }

    // The calls on a fresh backend.
    static string Fresh(Action calls)
    {
        // A new temporary state file per call gives each test an empty backend, so account ids,
        // balances and boards start from scratch.
        PlayFabStandIn.StateFile = Path.Combine(Directory.CreateTempSubdirectory("t3pf").FullName, "server.json");
        PlayFabStandIn.Offline = false;
        try
        {
            return Capture(calls);
        }
        finally
        {
            // Reset even on failure, since the flag is static and a test that failed while offline
            // would otherwise break the next one.
            PlayFabStandIn.Offline = false;
        }
    }

    static string LogIn(string device)
    {
        // The device id chooses which account the log-in reaches.
        SystemInfo.deviceUniqueIdentifier = device;
        bool ok = false;
        // true lets the log-in create an account for an unknown device. The test fails unless the
        // success callback ran before the call returned.
        VelbetixServer.Login.Android(true, () => ok = true);
        Assert.True(ok);
        return VelbetixServer.Login.playFabID;
    }

    static List<ItemInstance> Inventory()
    {
        // Stays null if the callback never runs, so a skipped callback shows up in the assertions.
        List<ItemInstance> items = null;
        Items.GetInventory(r => items = r);
        return items;
    }

    static int Gems(int add = 0)
    {
        // AddVirtualCurrency with the default 0 only reads the balance; -1 remains if no answer
        // came.
        int balance = -1;
        VelbetixServer.Economy.VirtualCurrency.Client.AddVirtualCurrency("GM", add, r => balance = r);
        return balance;
    }

    /// <summary>
    /// Formats each row as position:last id character=value, so "1:3=20" is position 1, the player
    /// whose id ends in 3, with value 20.
    /// </summary>
    static string Ids(List<PlayerLeaderboardEntry> board) => string.Join(" ", board.Select(e => e.Position + ":" + e.PlayFabId[^1..] + "=" + e.StatValue));

    /// <summary>
    /// Sets a field by reflection whether it is public or not, for components whose fields would
    /// otherwise be filled outside code.
    /// </summary>
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

    static void Steps(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// After log-in, title data, the first two news items and a content URL come back. Redeeming
    /// the gift coupon puts exactly one gift_box in the inventory.
    /// </summary>
    [Fact]
    public void J26_VelbetixServerCalls()
    {
        Dictionary<string, string> titles = null;
        List<TitleNewsItem> news = null;
        string url = null;
        Fresh(() =>
        {
            LogIn("t3-device");
            VelbetixServer.Data.Client.GetTitlesData(r => titles = r);
            VelbetixServer.Content.Client.GetNews(2, r => news = r);
            VelbetixServer.Content.Client.GetContentURL("news/banner.png", r => url = r);
            Buy.RedeemCoupon("main", "GIFT-8R3M5T", r => { });
            Assert.Equal(new[] { "gift_box" }, Inventory().Select(i => i.ItemId));
        });
        // Title data values are JSON strings, and the "Coins" entry parses into a Coins object.
        Assert.Equal(100, JsonUtility.FromJson<Coins>(titles["Coins"]).gold);
        Assert.Equal(new[] { "Gift boxes", "New power-ups" }, news.Select(n => n.Title));
        Assert.Equal("https://cdn.example.com/news/banner.png", url);
    }

    /// <summary>
    /// Log-in without creating fails for an unknown device, and a linked second device reaches the
    /// first account. A device already linked cannot be linked to another account.
    /// </summary>
    [Fact]
    public void Login_AndroidWithoutCreatingAndLinkedDevices()
    {
        string first = null;
        int refused = 0, linked = 0;
        string log = Fresh(() =>
        {
            SystemInfo.deviceUniqueIdentifier = "phone-1";
            // false forbids creating an account, so this goes to the error callback (refused 1)
            // and logs AccountNotFound.
            VelbetixServer.Login.Android(false, () => first = "wrong", () => refused++);
            first = LogIn("phone-1");
            SystemInfo.deviceUniqueIdentifier = "tablet-1";
            // Links tablet-1 to the account logged in as phone-1, which then lets tablet-1 log in
            // without creating.
            VelbetixServer.Login.LinkAndroidAccount(() => linked++);
            VelbetixServer.Login.Android(false, () => { }, () => refused++);
            Assert.Equal(first, VelbetixServer.Login.playFabID);
            Assert.NotEqual(first, LogIn("phone-2"));
            SystemInfo.deviceUniqueIdentifier = "tablet-1";
            // Now logged in as phone-2, linking tablet-1 again fails with
            // LinkedDeviceAlreadyClaimed (refused 2).
            VelbetixServer.Login.LinkAndroidAccount(() => linked++, () => refused++);
        });
        // The first account on an empty backend gets id "0000000000000001".
        Assert.Equal("0000000000000001", first);
        Assert.Equal(1, linked);
        Assert.Equal(2, refused);
        Assert.Contains("[Error] Login Error: /Client/LoginWithAndroidDeviceID: AccountNotFound", log);
        Assert.Contains("[Error] Login Error: /Client/LinkAndroidDeviceID: LinkedDeviceAlreadyClaimed", log);
    }

    /// <summary>
    /// User data set by one player is read by that player, and by another through its id. Typed
    /// reads of an absent key give null.
    /// </summary>
    [Fact]
    public void Data_UserDataFormsTitleAndPublisherData()
    {
        Dictionary<string, UserDataRecord> mine = null, theirs = null;
        Dictionary<string, string> publisher = null;
        Coins coins = null, title = null;
        Sound missing = new Sound(), missingTitle = new Sound();
        string log = Fresh(() =>
        {
            string alice = LogIn("alice");
            // An object is stored under its type name, as the key "Coins" read later shows.
            VelbetixServer.Data.Client.SetUserData(new Coins { gems = 3, gold = 4 });
            VelbetixServer.Data.Client.SetUserData(new Dictionary<string, string> { ["level"] = "7", ["pet"] = "cat" });
            VelbetixServer.Data.Client.GetUserData(new List<string> { "level" }, r => mine = r);
            VelbetixServer.Data.Client.GetUserData<Coins>(r => coins = r);
            // missing starts non-null, so the Null check later proves the callback ran with null.
            VelbetixServer.Data.Client.GetUserData<Sound>(r => missing = r);
            LogIn("bob");
            // Now logged in as bob, reading alice's record by her id.
            VelbetixServer.Data.Client.GetUserData(alice, new List<string> { "pet", "Coins" }, r => theirs = r);
            VelbetixServer.Data.Client.GetTitleData<Coins>(r => title = r);
            VelbetixServer.Data.Client.GetTitleData<Sound>(r => missingTitle = r);
            VelbetixServer.PublishData.Client.GetPublishData(new[] { "SupportEmail" }, r => publisher = r);
        });
        Assert.Equal("7", mine.Single().Value.Value);
        Assert.Equal((3, 4), (coins.gems, coins.gold));
        Assert.Null(missing);
        Assert.Null(missingTitle);
        Assert.Contains("[Log] No Sound key", log);
        Assert.Equal(new[] { "Coins", "pet" }, theirs.Keys.OrderBy(k => k));
        Assert.Equal("cat", theirs["pet"].Value);
        // Title data holds its own Coins values, separate from alice's 3 gems and 4 gold.
        Assert.Equal((5, 100, 1), (title.gems, title.gold, title.tokens));
        Assert.Equal("support@example.com", publisher["SupportEmail"]);
    }

    /// <summary>
    /// Three players set scores 10, 30 and 20 in version 0. p3, the last logged in, adds p1 as a
    /// friend, so the friends boards hold only p3 and p1.
    /// </summary>
    [Fact]
    public void Leaderboard_VersionsStartPositionsAndFriends()
    {
        var seen = new List<string>();
        Action<List<PlayerLeaderboardEntry>> note = r => seen.Add(Ids(r));
        Fresh(() =>
        {
            string[] ids = new[] { ("p1", 10), ("p2", 30), ("p3", 20) }.Select(p =>
            {
                string id = LogIn(p.Item1);
                VelbetixServer.Statistics.Client.UpdateStatistic(Score, 0, p.Item2);
                return id;
            }).ToArray();
            VelbetixServer.User.Client.AddFriendByPlayFabID(ids[0]);
            Board.GetLeaderboard(Score, 0, 1, 2, note);
            Board.GetLeaderboardAroundPlayer(Score, 1, note);
            Board.GetLeaderboardAroundPlayer(ids[1], Score, 0, 1, note);
            Board.GetFriendsLeaderboard(Score, 0, 0, 5, note);
            Board.GetFriendsLeaderboard(Score, 5, false, false, note);
            Board.GetFriendsLeaderboard(Score, 5, 0, 1, false, false, note);
            // Version 1 is a separate board: it holds only p3's 5, while version 0 keeps all
            // three.
            VelbetixServer.Statistics.Client.UpdateStatistic(Score, 1, 5);
            Board.GetLeaderboard(Score, 1, 0, 5, note);
            Board.GetLeaderboard(Score, 0, 0, 5, note);
        });
        // Rows appear in call order. Positions count from 0 within each board, so p2 with 30 is at
        // 0 on the full board.
        Assert.Equal(new[] { "1:3=20 2:1=10", "1:3=20", "0:2=30", "0:3=20 1:1=10", "0:3=20 1:1=10", "1:1=10", "0:3=5", "0:2=30 1:3=20 2:1=10" }, seen);
    }

    /// <summary>
    /// The around-player rows and the player row are cached apart, so alternating calls must keep
    /// giving 2 rows and 1 row.
    /// </summary>
    [Fact]
    public void LeaderboardManager_AroundPlayerRowsAndThePlayerRowKeepTheirOwnCaches()
    {
        var board = ScriptableObject.CreateInstance<LeaderboardManager>();
        var rows = new List<int>();
        Action<LeaderboardManager.UserInfo[]> note = r => rows.Add(r.Length);
        Fresh(() =>
        {
            LogIn("p1");
            VelbetixServer.Statistics.Client.UpdateStatistic(Score, 0, 10);
            LogIn("p2");
            VelbetixServer.Statistics.Client.UpdateStatistic(Score, 0, 20);
            // LoadTitleData is private and is called by reflection to prepare the manager outside
            // a scene.
            typeof(LeaderboardManager).GetMethod("LoadTitleData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(board, null);
            board.GetLeaderboardAroundPlayerInfo(Score, 50, note, null);
            board.GetLeaderboardPlayer(Score, note, null);
            board.GetLeaderboardAroundPlayerInfo(Score, 50, note, null);
            board.GetLeaderboardPlayer(Score, note, null);
        });
        Assert.Equal(new[] { 2, 1, 2, 1 }, rows);
    }

    /// <summary>
    /// An order must be paid before it can be confirmed, and a container opens only with a key.
    /// </summary>
    [Fact]
    public void Economy_OrderPaidThenConfirmedAndContainersWithKeys()
    {
        string order = null;
        List<ItemInstance> chest = null;
        string log = Fresh(() =>
        {
            LogIn("buyer");
            Buy.MultiplePurchase("main", "shop", new List<ItemPurchaseRequest> { new ItemPurchaseRequest { ItemId = "remove_ads" } }, r => order = r);
            // Confirming before paying logs PurchaseNotPaid.
            Buy.FinishPurchase(order);
            // Paying with 0 gems logs InsufficientFunds with 400 needed, and the inventory stays
            // empty.
            Buy.DefinePaymentCurrency(order, "GM");
            Assert.Empty(Inventory());
            Assert.Equal(1000, Gems(1000));
            Buy.DefinePaymentCurrency(order, "GM");
            Buy.FinishPurchase(order);
            // 1000 - 400 = 600 after paying for remove_ads.
            Assert.Equal(600, Gems());
            Assert.Equal("remove_ads 400 GM", string.Join(",", Inventory().Select(i => i.ItemId + " " + i.UnitPrice + " " + i.UnitCurrency)));

            Buy.RedeemCoupon("main", "CHEST-2H6W9J", r => chest = r);
            string key = chest.Single(i => i.ItemId == "chest_key").ItemInstanceId, box = chest.Single(i => i.ItemId == "treasure_chest").ItemInstanceId;
            // The key's uses run out over these two calls, with NoRemainingUses logged, so the
            // first open logs ContainerKeyMissing.
            Items.ConsumeItem(key, 2);
            Items.ConsumeItem(key, 1);
            Items.OpenItemsContainer("main", box);
            // A new key for 100 gems leaves 500.
            Buy.Purchase("main", null, "chest_key", 100, "GM");
            Items.OpenItemsContainer("main", box, Inventory().Single(i => i.ItemId == "chest_key").ItemInstanceId);
            // 500 + 250 = 750, so opening the chest adds 250 gems and a second remove_ads.
            Assert.Equal(750, Gems());
            Assert.Equal(new[] { "remove_ads", "remove_ads" }, Inventory().Select(i => i.ItemId));
        });
        Assert.Contains("[Error] Error: /Client/ConfirmPurchase: PurchaseNotPaid", log);
        Assert.Contains("[Error] Error: /Client/PayForPurchase: InsufficientFunds: 0 GM, 400 needed", log);
        Assert.Contains("[Error] Error: /Client/ConsumeItem: NoRemainingUses", log);
        Assert.Contains("[Error] Error: /Client/UnlockContainerInstance: ContainerKeyMissing: chest_key", log);
    }

    /// <summary>
    /// Each Google receipt order counts once and needs a signature. An iOS receipt validates and
    /// can be restored, and an unknown catalog goes to the error callback.
    /// </summary>
    [Fact]
    public void Economy_ReceiptsOnceAndCatalogs()
    {
        int refused = 0, valid = 0;
        List<CatalogItem> catalog = null;
        string log = Fresh(() =>
        {
            LogIn("receipts");
            string google = "{\"productId\":\"gift_box\",\"orderId\":\"GPA.1\"}";
            Buy.ValidateGooglePlayReceipt("USD", 199, google, "sig", () => valid++);
            // The same orderId again is refused with ReceiptAlreadyUsed, so valid stays 1 here.
            Buy.ValidateGooglePlayReceipt("USD", 199, google, "sig", () => valid++);
            // An empty signature is refused with InvalidParams.
            Buy.ValidateGooglePlayReceipt("USD", 199, "{\"productId\":\"gift_box\",\"orderId\":\"GPA.2\"}", "", () => valid++);
            string apple = "{\"productId\":\"chest_key\"}";
            Buy.ValidateIOSReceipt(apple, 99, "USD", () => valid++);
            Buy.RestoreIOSPurchases(apple);
            Items.GetCatalogItems("main", r => catalog = r);
            Items.GetCatalogItems("old", r => catalog = null, () => refused++);
            // Restoring the iOS purchase adds no second chest_key.
            Assert.Equal(new[] { "gift_box", "chest_key" }, Inventory().Select(i => i.ItemId));
        });
        Assert.Equal((1, 2), (refused, valid));
        Assert.Contains("[Log] Validation failed: /Client/ValidateGooglePlayPurchase: ReceiptAlreadyUsed", log);
        Assert.Contains("[Log] Validation failed: /Client/ValidateGooglePlayPurchase: InvalidParams: Signature is required", log);
        Assert.Contains("[Log] Purchases Restored", log);
        Assert.Equal(new[] { "remove_ads", "gift_box", "treasure_chest", "chest_key" }, catalog.Select(i => i.ItemId));
    }

    /// <summary>
    /// Push registration fails before log-in. News without a count returns all three items, and an
    /// absent content path gives null with ContentNotFound logged.
    /// </summary>
    [Fact]
    public void PushAndContent()
    {
        List<TitleNewsItem> all = null;
        string missing = null;
        string log = Fresh(() =>
        {
            VelbetixServer.PushNotification.Client.RegisterAndroidPushNotification();
            LogIn("pushed");
            VelbetixServer.PushNotification.Client.RegisterAndroidPushNotification();
            VelbetixServer.PushNotification.Client.RegisterAndroidPushNotification("Thanks");
            VelbetixServer.PushNotification.Client.RegisterIOSPushNotification();
            VelbetixServer.PushNotification.Client.RegisterIOSPushNotification("Thanks");
            VelbetixServer.Content.Client.GetNews(r => all = r);
            VelbetixServer.Content.Client.GetContentURL("news/none.png", r => missing = r, false);
        });
        Assert.Contains("[Error] Error: /Client/AndroidDevicePushNotificationRegistration: NotAuthenticated", log);
        // Four lines, one for each of the two Android and two iOS registrations made after log-in.
        Assert.Equal(4, log.Split('\n').Count(l => l.StartsWith("[Log] Registered iOS Notification")));
        Assert.Equal(new[] { "Gift boxes", "New power-ups", "Welcome" }, all.Select(n => n.Title));
        Assert.Null(missing);
        Assert.Contains("[Error] Error: /Client/GetContentDownloadUrl: ContentNotFound: news/none.png", log);
    }

    /// <summary>
    /// With the backend offline, each of the twelve calls answers through its error callback and
    /// none through its result callback.
    /// </summary>
    [Fact]
    public void Errors_UnreachableBackendAnswersEveryErrorCallback()
    {
        int errors = 0, results = 0;
        Action err = () => errors++, ok = () => results++;
        string log = Fresh(() =>
        {
            LogIn("offline");
            PlayFabStandIn.Offline = true;
            // isLogged is false while offline even though the log-in above worked, and true again
            // once back online.
            Assert.False(VelbetixServer.Login.isLogged);
            VelbetixServer.Login.Anonymous(ok, err);
            VelbetixServer.Login.Android(true, ok, err);
            VelbetixServer.Data.Client.GetTitlesData(r => results++, err);
            VelbetixServer.Data.Client.GetTitleData<Coins>(r => results++, err);
            VelbetixServer.Data.Client.GetUserData(r => results++, err);
            Board.GetLeaderboard(Score, 5, r => results++, err);
            Board.GetLeaderboardAroundPlayer(Score, 5, r => results++, err);
            Items.GetStoreItems("main", "shop", r => results++, err);
            Items.GetCatalogItems("main", r => results++, err);
            Buy.RedeemCoupon("main", "GIFT-8R3M5T", r => results++, err);
            VelbetixServer.User.Client.GetAccountInfo(r => results++, err);
            VelbetixServer.User.Client.UpdateDisplayName("Alice", ok, err);
            PlayFabStandIn.Offline = false;
            Assert.True(VelbetixServer.Login.isLogged);
        });
        Assert.Equal((12, 0), (errors, results));
        Assert.Contains("[Error] Login Error: /Client/LoginWithCustomID: ServiceUnavailable", log);
    }

    [Fact]
    public void J27_Helpers()
    {
        // The invariant culture fixes the decimal mark to a dot for the formatted strings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal("1.23 K", NumberFormat.AdjustNumber(1234));
        Assert.Equal(1230f, NumberFormat.DisadjustNumber("1.23 K"));
        Assert.Equal(double.MaxValue, NumberFormat.Clamp(double.PositiveInfinity));
        Assert.Equal(7, Serializer.GetField<int>("secret", new Box()));
    }

    [Fact]
    public void NumberFormat_ScalesRoundingAndParsing()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // 1.5e63 gives "1500 dN", so dN is the largest suffix. 999.4 rounds to "999" with no
        // suffix.
        var cases = new[] { (999.4, "999"), (12345, "12.3 K"), (1.5e6, "1.5 M"), (2.5e9, "2.5 B"), (3e12, "3 T"), (4.56e15, "4.56 q"), (1e60, "1 dN"), (1.5e63, "1500 dN") };
        Assert.Equal(cases.Select(c => c.Item2), cases.Select(c => NumberFormat.AdjustNumber(c.Item1)));
        Assert.Equal(2.5e9f, NumberFormat.DisadjustNumber("2.5 B"));
        Assert.Equal(7e6f, NumberFormat.DisadjustNumber("7M"));
        Assert.Equal(500f, NumberFormat.DisadjustNumber("500"));
        Assert.InRange(NumberFormat.DisadjustNumber(NumberFormat.AdjustNumber(1.5e36)) / 1.5e36f, 0.9999f, 1.0001f);
        // These two inputs parse to positive infinity.
        Assert.Equal(new[] { float.PositiveInfinity, float.PositiveInfinity }, new[] { "2 D", "1 dT" }.Select(NumberFormat.DisadjustNumber));
        // NaN and both infinities clamp to double.MaxValue, while -5.5 passes through unchanged.
        Assert.Equal(double.MaxValue, NumberFormat.Clamp(double.NaN));
        Assert.Equal(double.MaxValue, NumberFormat.Clamp(double.NegativeInfinity));
        Assert.Equal(-5.5, NumberFormat.Clamp(-5.5));
    }

    /// <summary>
    /// Resizing only shrinks to an equal-sided target, and blending needs textures of equal size.
    /// </summary>
    [Fact]
    public void ImageHelpers_BilinearShrinkOnlyAndBlendRules()
    {
        var tex = new Texture2D(4, 4);
        // Pixel i has red = column/3 and green = row/3, and blue only at index 10, so each output
        // channel shows which source pixels were mixed.
        tex.SetPixels(Enumerable.Range(0, 16).Select(i => new Color(i % 4 / 3f, i / 4 / 3f, i == 10 ? 1 : 0)).ToArray());
        // A 4x2 target and null are both ignored, leaving the texture 4x4.
        ImageHelpers.ResizeTexturaAsOther(ref tex, new Texture2D(4, 2));
        ImageHelpers.ResizeTexturaAsOther(ref tex, null);
        Assert.Equal((4, 4), (tex.width, tex.height));
        ImageHelpers.ResizeTexturaAsOther(ref tex, new Texture2D(3, 3));
        Assert.Equal((3, 3), (tex.width, tex.height));
        Color[] p = tex.GetPixels();
        Assert.Equal(new[] { 0.5f, 0.5f, 0.25f, 1, 1, 0, 0, 1, 0, 1, 0, 1, 1, 1, 0, 1 },
            new[] { p[4], p[2], p[6], p[8] }.SelectMany(c => new[] { c.r, c.g, c.b, c.a }).Select(f => MathF.Round(f, 5)));

        var top = new Texture2D(1, 1);
        top.SetPixels(new[] { new Color(1, 0, 0, 0.5f) });
        var green = new Texture2D(1, 1);
        green.SetPixels(new[] { new Color(0, 1, 0) });
        // Half-opaque red over green: red 1·0.5 + 0·0.5 = 0.5, green 0·0.5 + 1·0.5 = 0.5, alpha 1.
        Assert.Equal(new Color(0.5f, 0.5f, 0, 1), green.AlphaBlend(top).GetPixels()[0]);
        // A 3x3 texture over a 1x1 one gives null, as does null.
        Assert.Null(green.AlphaBlend(tex));
        Assert.Null(green.AlphaBlend(null));
    }

    /// <summary>
    /// Fixture with a private int, a private string behind a read-only property and a public field.
    /// </summary>
    class Box
    {
        private int secret = 7;
        private string label;
        public int open = 1;
        public string Label => label;
    }

    [Fact]
    public void Serializer_ReachesPrivateFieldsOnly()
    {
        var box = new Box();
        Assert.Equal(7, Serializer.GetField("secret", box));
        Serializer.SetField("label", "jar", box);
        Assert.Equal("jar", Serializer.GetField<string>("label", box));
        Assert.Equal("jar", Serializer.GetProperty("Label", box));
        // The public field is not found, and GetField ends in NullReferenceException.
        Assert.Throws<NullReferenceException>(() => Serializer.GetField("open", box));
    }

    /// <summary>
    /// A fixed pool hands out only inactive objects and returns null when all are active, while a
    /// growing pool creates more.
    /// </summary>
    [Fact]
    public void ObjectPool_ReusesInactiveGrowsOnlyWhenAllowed()
    {
        var prefab = new GameObject("Coin");
        Engine.MarkPrefab(prefab);
        var shelf = new GameObject("Shelf").transform;
        // Pre-creates two inactive clones under shelf.
        var fixedPool = new ObjectPool(prefab, shelf, 2);
        Assert.Equal(2, shelf.childCount);
        Assert.False(shelf.GetChild(0).gameObject.activeSelf);
        GameObject a = fixedPool.GetPooledObject(null), b = fixedPool.GetPooledObject(null);
        Assert.Equal("Coin(Clone)", a.name);
        Assert.True(a.activeSelf && b.activeSelf && a != b);
        // Both clones are active, so the fixed pool has nothing to give.
        Assert.Null(fixedPool.GetPooledObject(null));
        b.SetActive(false);
        // Deactivating b makes it available again.
        Assert.Same(b, fixedPool.GetPooledObject(null));
        fixedPool.Reset();
        Assert.False(a.activeSelf || b.activeSelf);

        var floor = new GameObject("Floor").transform;
        // Adds one more inactive clone under shelf, three there in all.
        var growing = new ObjectPool(prefab, shelf, 1, true);
        growing.GetPooledObject(floor);
        GameObject extra = growing.GetPooledObject(floor);
        // shelf still has 3 and floor 1: the pooled object stays under shelf and only the extra
        // one is created under floor.
        Assert.Equal((3, 1), (shelf.childCount, floor.childCount));
        Assert.Same(extra, floor.GetChild(0).gameObject);
        Assert.True(extra.activeSelf);
    }

    /// <summary>
    /// Console entries are numbered from 1 and coloured by level, and the diagnostic forms put a
    /// method name in brackets.
    /// </summary>
    [Fact]
    public void MobileDebug_NumberedColouredLines()
    {
        // Logged before any console exists, so it takes no number; the first numbered entry is
        // "a".
        MobileDebug.Log("before any console");
        var go = new GameObject("DebugConsole");
        // The object stays inactive until its fields are set by reflection below.
        go.SetActive(false);
        var console = go.AddComponent<MobileDebug>();
        var content = new GameObject("Content").transform;
        var scroll = new GameObject("ScrollView");
        var line = new GameObject("Line", typeof(RectTransform), typeof(Text));
        Engine.MarkPrefab(line);
        Set(console, "debugContent", content);
        Set(console, "scrollView", scroll);
        Set(console, "textPrefab", line);
        go.SetActive(true);
        Engine.Start();
        MobileDebug.Log("a");
        MobileDebug.LogWarning("b");
        MobileDebug.LogError(3);
        // The calling test's name goes in brackets. With 0 as second argument, LogErrorDiagnostics
        // puts its own name there.
        MobileDebug.LogDiagnostics("d");
        MobileDebug.LogErrorDiagnostics("e", 0);
        MobileDebug.LogWarningDiagnostics("f");
        var texts = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<Text>()).ToList();
        Assert.Equal(new[] { "1. a", "2. b", "3. 3", "4. (MobileDebug_NumberedColouredLines) d", "5. (LogErrorDiagnostics) e", "6. (MobileDebug_NumberedColouredLines) f" },
            texts.Select(t => t.text));
        // White for plain and diagnostic logs, yellow for warnings, red for errors.
        Assert.Equal(new[] { Color.white, Color.yellow, Color.red, Color.white, Color.red, Color.yellow }, texts.Select(t => t.color));
        console.EnableOrDisable();
        Assert.False(scroll.activeSelf);
        console.EnableOrDisable();
        Assert.True(scroll.activeSelf);
        console.Clear();
        // Cleared entries are gone only after one engine step.
        Engine.Step();
        Assert.Equal(0, content.childCount);
    }

    /// <summary>
    /// A second singleton object is destroyed. InvokeMethod calls back once after 0.5 s of scaled
    /// time: not after 13 steps, but after 18.
    /// </summary>
    [Fact]
    public void CoroutinesSingleton_OneInstanceInvokesAfterScaledDelay()
    {
        Time.timeScale = 1;
        var mine = new GameObject("Coroutines", typeof(CoroutinesSingleton));
        Engine.Start();
        var spare = new GameObject("SpareCoroutines", typeof(CoroutinesSingleton));
        Engine.Step();
        // Comparing with null is true for a destroyed Unity object.
        Assert.True(spare == null);
        int calls = 0;
        CoroutinesSingleton.Instance.InvokeMethod(() => calls++, 0.5f);
        Steps(13);
        Assert.Equal(0, calls);
        Steps(5);
        Assert.Equal(1, calls);
        // Removed at the end, since engine state is shared by all InProcess tests.
        UnityEngine.Object.DestroyImmediate(mine);
    }

    /// <summary>
    /// Plays the clip with the given volume, pitch, loop flag and mixer group; its object is still
    /// there after 2 steps and gone after 4.
    /// </summary>
    [Fact]
    public void AudioElement_PlaysItsClipThenRemovesItself()
    {
        var go = new GameObject("Sfx", typeof(AudioSource));
        go.SetActive(false);
        var element = go.AddComponent<AudioElement>();
        go.SetActive(true);
        Engine.Start();
        var group = new AudioMixer("Mixer", "Master", "Master/Effects").FindMatchingGroups("Effects")[0];
        element.SetAudioElementAndPlay(new AudioClip("Pop", 0.2f), 0.5f, 2, false, group);
        var source = go.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Equal(("Pop", 0.5f, 2f, false), (source.clip.name, source.volume, source.pitch, source.loop));
        Assert.Same(group, source.outputAudioMixerGroup);
        // Two steps are not enough for the object to remove itself.
        Steps(2);
        Assert.False(go == null);
        Steps(2);
        Assert.True(go == null);
    }

    /// <summary>
    /// 5 and 3 give the explosion clips, 2 and 1 the plain side clips, None the centre clip and a
    /// string the power-up clip. Afterwards font size, colour and position are reset, and the
    /// object disables itself.
    /// </summary>
    [Fact]
    public void PopUpTextAnimation_ClipByValueAndSideThenDisables()
    {
        Time.timeScale = 1;
        var go = new GameObject("PopUp");
        go.SetActive(false);
        new GameObject("Text", typeof(TextMeshPro)).transform.SetParent(go.transform, false);
        string[] clips = { "Restart", "PopUpRight", "PopUpLeft", "PopUpExplosionRight", "PopUpExplosionLeft", "PopUpCenter", "PopUpPowerUp" };
        var anim = go.AddComponent<Animator>();
        // Every clip lasts 0.8 s and calls DisableText at its end.
        anim.runtimeAnimatorController = new RuntimeAnimatorController(clips.Select(n => new AnimationClip(n, 0.8f, null, new AnimationEvent(0.8f, "DisableText"))).ToArray());
        var pop = go.AddComponent<PopUpTextAnimation>();
        pop.fontSize = 30;
        Set(pop, "anim", anim);
        go.SetActive(true);
        Engine.Start();
        var text = go.GetComponentInChildren<TextMeshPro>();
        // Moved off zero so the reset to zero can be seen.
        pop.transform.localPosition = new Vector3(2, 3, 0);
        var shown = new (object, Side)[] { (5, Side.Right), (2, Side.Right), (3, Side.Left), (1, Side.Left), (9, Side.None), ("Boom!", Side.Left) }.Select(v =>
        {
            if (v.Item1 is int i)
                pop.SetValue(i, v.Item2);
            else
                pop.SetValue((string)v.Item1, v.Item2);
            Engine.Step();
            return text.text + " " + clips.Single(c => anim.GetCurrentAnimatorStateInfo(0).IsName(c));
        });
        Assert.Equal(new[] { "+5 PopUpExplosionRight", "+2 PopUpRight", "+3 PopUpExplosionLeft", "+1 PopUpLeft", "+9 PopUpCenter", "Boom! PopUpPowerUp" }, shown.ToList());
        Assert.Equal((30f, Color.black, Vector3.zero), (text.fontSize, text.color, pop.transform.localPosition));
        // After 24 more steps the last clip has reached its DisableText event.
        Steps(24);
        Assert.False(go.activeSelf);
    }

    /// <summary>
    /// The factory gives the Android client and returns the same instance on each call.
    /// </summary>
    [Fact]
    public void UnityAdsClientFactory_GivesTheAndroidClient()
    {
        var client = UnityAdsClientFactory.UnityAdsInstance();
        Assert.IsType<GoogleMobileAds.Android.Mediation.UnityAds.UnityAdsClient>(client);
        Assert.Same(client, UnityAdsClientFactory.UnityAdsInstance());
    }

    /// <summary>
    /// Text values turn $ and € into &lt; and &gt;, and @ into a line break. Ids match regardless
    /// of case, and an unknown id gives "Null" and logs one error line.
    /// </summary>
    [Fact]
    public void Language_MarkupCharactersAndUnknownId()
    {
        const string xml = "<Language><Texts><Text Id=\"Title\" Value=\"$b€Big$/b€@Small\" /></Texts></Language>";
        var language = (Language)new XmlSerializer(typeof(Language)).Deserialize(new StringReader(xml));
        string log = Capture(() =>
        {
            Assert.Equal("<b>Big</b>\nSmall", language.GetTextById("title"));
            Assert.Equal("Null", language.GetTextById("Subtitle"));
        });
        Assert.Equal("[Error] No se ha encontrado la palabra con ID: Subtitle", log.Trim());
    }
}
