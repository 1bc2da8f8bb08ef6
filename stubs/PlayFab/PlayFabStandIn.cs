// Stand-in for the PlayFab server: its settings and its state (accounts and title content) kept in one JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabStandIn
    {
        public static string StateFile;
        public static bool Offline;

        internal static State State;
        internal static string Session;
        private static string loadedFile, savedJson;
        private static DateTime stamp;

        // Reads the state at first use and again whenever the file changed (another launch or device wrote it).
        internal static State Load()
        {
            DateTime time = StateFile != null && File.Exists(StateFile) ? File.GetLastWriteTimeUtc(StateFile) : default;
            if (State != null && StateFile == loadedFile && time == stamp)
            {
                return State;
            }
            if (StateFile != loadedFile)
            {
                // Pointing StateFile at another file drops the session, so a player logged in
                // against the old file must log in again.
                Session = null;
            }
            loadedFile = StateFile;
            stamp = time;
            if (time != default)
            {
                savedJson = File.ReadAllText(StateFile);
                State = JsonConvert.DeserializeObject<State>(savedJson);
            }
            else
            {
                string seed = Path.Combine(AppContext.BaseDirectory, "playfab-seed.json");
                State = new State { Title = File.Exists(seed) ? JsonConvert.DeserializeObject<Title>(File.ReadAllText(seed)) : new Title() };
                savedJson = null;
            }
            return State;
        }

        /// <summary>
        /// Unlike the PlayFab service, which keeps data on its servers, state here persists only to
        /// the local StateFile, and not at all when StateFile is null; the write is skipped while
        /// the JSON matches what was last read or written.
        /// </summary>
        internal static void Save()
        {
            if (StateFile == null)
            {
                return;
            }
            string json = JsonConvert.SerializeObject(State, Formatting.Indented);
            if (json != savedJson)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(StateFile)));
                File.WriteAllText(StateFile, json);
                savedJson = json;
                stamp = File.GetLastWriteTimeUtc(StateFile);
            }
        }
    }

    internal class State
    {
        public Title Title = new Title();
        public List<Account> Accounts = new List<Account>();
        public List<string> UsedReceipts = new List<string>();
        public long LastId;

        public string NewId() => (++LastId).ToString("X16");
    }

    // What the game's makers configure on the server; a new state is seeded with it from playfab-seed.json.
    internal class Title
    {
        public Dictionary<string, string> TitleData = new Dictionary<string, string>();
        public Dictionary<string, string> PublisherData = new Dictionary<string, string>();
        public Dictionary<string, string> Content = new Dictionary<string, string>();
        public Dictionary<string, int> Currencies = new Dictionary<string, int>();
        public Dictionary<string, StatisticDefinition> Statistics = new Dictionary<string, StatisticDefinition>();
        public string PrimaryCatalog;
        public Dictionary<string, Catalog> Catalogs = new Dictionary<string, Catalog>();
        public Dictionary<string, Coupon> Coupons = new Dictionary<string, Coupon>();
        public List<TitleNewsItem> News = new List<TitleNewsItem>();
    }

    internal class StatisticDefinition
    {
        public uint Version;
        public string Aggregation;
    }

    internal class Catalog
    {
        public List<CatalogItem> Items = new List<CatalogItem>();
        public Dictionary<string, List<StoreItem>> Stores = new Dictionary<string, List<StoreItem>>();
    }

    internal class Coupon
    {
        public List<string> Items = new List<string>();
        public string RedeemedBy;
    }

    internal class Account
    {
        public string PlayFabId, CustomId, Username, Email, PasswordHash, ContactEmail, DisplayName;
        public DateTime LastLogin;
        public List<string> AndroidDevices = new List<string>();
        public Dictionary<string, List<string>> Friends = new Dictionary<string, List<string>>();
        public List<Statistic> Statistics = new List<Statistic>();
        public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
        public Dictionary<string, UserDataRecord> PublisherData = new Dictionary<string, UserDataRecord>();
        public Dictionary<string, int> Currency = new Dictionary<string, int>();
        public List<ItemInstance> Inventory = new List<ItemInstance>();
        public List<Order> Orders = new List<Order>();
        public Dictionary<string, string> PushRegistrations = new Dictionary<string, string>();
    }

    internal class Statistic
    {
        public string Name;
        public uint Version;
        public int Value;
    }

    internal class Order
    {
        public string OrderId, CatalogVersion, StoreId, Currency;
        public List<string> Items;
    }
}
