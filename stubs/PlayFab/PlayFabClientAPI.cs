// Stand-in for the PlayFab client API: each call does its work on PlayFabStandIn's state and answers its callbacks at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        /// <summary>
        /// This is never read in this stub, and the login requests' TitleId fields are ignored too.
        /// The SDK's login calls throw when neither this nor the request's TitleId is set.
        /// </summary>
        public static string TitleId;
    }

    /// <summary>
    /// This holds only the API name and the message text. The SDK's PlayFabError also has fields
    /// such as Error, ErrorMessage and HttpCode, which game code cannot read here.
    /// </summary>
    public class PlayFabError
    {
        private readonly string api, message;

        internal PlayFabError(string api, string message)
        {
            this.api = api;
            this.message = message;
        }

        public string GenerateErrorReport() => "/Client/" + api + ": " + message;
    }

    public static class PlayFabClientAPI
    {
        private class Refusal : Exception
        {
            public Refusal(string message) : base(message) { }
        }

        private static State Db => PlayFabStandIn.State;

        /// <summary>
        /// This is also false while PlayFabStandIn.Offline is set. The SDK answers only from
        /// whether it holds a session ticket, not from whether the server can be reached.
        /// </summary>
        public static bool IsClientLoggedIn() => !PlayFabStandIn.Offline && Me() != null;

        #region Log-in and account
        public static void LoginWithCustomID(LoginWithCustomIDRequest r, Action<LoginResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, _ => LogIn(r.CustomId, a => a.CustomId == r.CustomId, r.CreateAccount, a => a.CustomId = r.CustomId), true);

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest r, Action<LoginResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, _ => LogIn(r.AndroidDeviceId, a => a.AndroidDevices.Contains(r.AndroidDeviceId), r.CreateAccount, a => a.AndroidDevices.Add(r.AndroidDeviceId)), true);

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest r, Action<LoginResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, _ => LogIn(Find(a => Same(a.Email, Need(r.Email, "Email"))), r.Password, "InvalidEmailOrPassword"), true);

        public static void LoginWithPlayFab(LoginWithPlayFabRequest r, Action<LoginResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, _ => LogIn(Find(a => Same(a.Username, Need(r.Username, "Username"))), r.Password, "InvalidUsernameOrPassword"), true);

        public static void LinkAndroidDeviceID(LinkAndroidDeviceIDRequest r, Action<LinkAndroidDeviceIDResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Need(r.AndroidDeviceId, "AndroidDeviceId");
                if (Db.Accounts.Any(a => a != me && a.AndroidDevices.Contains(r.AndroidDeviceId)))
                {
                    throw new Refusal("LinkedDeviceAlreadyClaimed");
                }
                if (!me.AndroidDevices.Contains(r.AndroidDeviceId))
                {
                    me.AndroidDevices.Add(r.AndroidDeviceId);
                }
                return new LinkAndroidDeviceIDResult();
            });

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest r, Action<UpdateUserTitleDisplayNameResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                string name = r.DisplayName ?? "";
                if (name.Length < 3 || name.Length > 25)
                {
                    throw new Refusal("InvalidParams: DisplayName must have 3 to 25 characters");
                }
                if (Db.Accounts.Any(a => a != me && Same(a.DisplayName, name)))
                {
                    throw new Refusal("NameNotAvailable");
                }
                me.DisplayName = name;
                return new UpdateUserTitleDisplayNameResult { DisplayName = name };
            });

        public static void AddUsernamePassword(AddUsernamePasswordRequest r, Action<AddUsernamePasswordResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                if (me.Username != null)
                {
                    throw new Refusal("AccountAlreadyLinked");
                }
                if ((r.Username ?? "").Length < 3 || r.Username.Length > 20)
                {
                    throw new Refusal("InvalidUsername");
                }
                if ((r.Password ?? "").Length < 6 || r.Password.Length > 100)
                {
                    throw new Refusal("InvalidPassword");
                }
                CheckEmail(r.Email);
                if (Db.Accounts.Any(a => Same(a.Username, r.Username)))
                {
                    throw new Refusal("UsernameNotAvailable");
                }
                if (Db.Accounts.Any(a => Same(a.Email, r.Email)))
                {
                    throw new Refusal("EmailAddressNotAvailable");
                }
                me.Username = r.Username;
                me.Email = r.Email;
                me.PasswordHash = Hash(r.Password);
                return new AddUsernamePasswordResult { Username = r.Username };
            });

        public static void AddOrUpdateContactEmail(AddOrUpdateContactEmailRequest r, Action<AddOrUpdateContactEmailResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                me.ContactEmail = CheckEmail(r.EmailAddress);
                return new AddOrUpdateContactEmailResult();
            });

        public static void RemoveContactEmail(RemoveContactEmailRequest r, Action<RemoveContactEmailResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                me.ContactEmail = null;
                return new RemoveContactEmailResult();
            });

        public static void GetAccountInfo(GetAccountInfoRequest r, Action<GetAccountInfoResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Account a = !string.IsNullOrEmpty(r.PlayFabId) ? Find(x => x.PlayFabId == r.PlayFabId)
                    : !string.IsNullOrEmpty(r.Email) ? Find(x => Same(x.Email, r.Email))
                    : !string.IsNullOrEmpty(r.Username) ? Find(x => Same(x.Username, r.Username)) : me;
                return new GetAccountInfoResult { AccountInfo = new UserAccountInfo { PlayFabId = a.PlayFabId, Username = a.Username } };
            });

        public static void GetPlayerProfile(GetPlayerProfileRequest r, Action<GetPlayerProfileResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Account a = Player(me, r.PlayFabId);
                PlayerProfileViewConstraints show = r.ProfileConstraints;
                // ShowLocations is ignored and Locations stays null. The service fills in
                // locations when they are asked for and the title allows it.
                return new GetPlayerProfileResult
                {
                    PlayerProfile = new PlayerProfileModel
                    {
                        DisplayName = show == null || show.ShowDisplayName ? a.DisplayName : null,
                        LastLogin = show != null && show.ShowLastLogin ? a.LastLogin : (DateTime?)null
                    }
                };
            });
        #endregion

        #region Friends
        public static void AddFriend(AddFriendRequest r, Action<AddFriendResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Account f = !string.IsNullOrEmpty(r.FriendPlayFabId) ? Find(a => a.PlayFabId == r.FriendPlayFabId)
                    : !string.IsNullOrEmpty(r.FriendEmail) ? Find(a => Same(a.Email, r.FriendEmail))
                    : Find(a => Same(a.Username, Need(r.FriendUsername, "FriendUsername")));
                if (f == me || me.Friends.ContainsKey(f.PlayFabId))
                {
                    throw new Refusal("UsersAlreadyFriends");
                }
                me.Friends[f.PlayFabId] = new List<string>();
                return new AddFriendResult { Created = true };
            });

        public static void RemoveFriend(RemoveFriendRequest r, Action<RemoveFriendResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => me.Friends.Remove(r.FriendPlayFabId ?? "") ? new RemoveFriendResult() : throw new Refusal("NotFriends"));

        public static void SetFriendTags(SetFriendTagsRequest r, Action<SetFriendTagsResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                if (!me.Friends.ContainsKey(r.FriendPlayFabId ?? ""))
                {
                    throw new Refusal("NotFriends");
                }
                me.Friends[r.FriendPlayFabId] = new List<string>(r.Tags ?? new List<string>());
                return new SetFriendTagsResult();
            });

        public static void GetFriendsList(GetFriendsListRequest r, Action<GetFriendsListResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetFriendsListResult
            {
                Friends = Db.Accounts.Where(a => me.Friends.ContainsKey(a.PlayFabId)).Select(a => new FriendInfo
                {
                    FriendPlayFabId = a.PlayFabId,
                    Username = a.Username,
                    Tags = me.Friends[a.PlayFabId]
                }).ToList()
            });
        #endregion

        #region Statistics and leaderboards
        public static void GetPlayerStatistics(GetPlayerStatisticsRequest r, Action<GetPlayerStatisticsResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetPlayerStatisticsResult
            {
                Statistics = me.Statistics.Where(s => s.Version == Definition(s.Name).Version && (r.StatisticNames == null || r.StatisticNames.Count == 0 || r.StatisticNames.Contains(s.Name)))
                    .Select(s => new StatisticValue { StatisticName = s.Name, Value = s.Value, Version = s.Version }).ToList()
            });

        // Writing to a newer version than the current one opens that version; older versions are closed for writes.
        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest r, Action<UpdatePlayerStatisticsResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                List<StatisticUpdate> updates = r.Statistics ?? new List<StatisticUpdate>();
                if (updates.Any(u => u.Version < Definition(Need(u.StatisticName, "StatisticName")).Version))
                {
                    throw new Refusal("StatisticVersionClosedForWrites");
                }
                foreach (StatisticUpdate u in updates)
                {
                    StatisticDefinition d = Db.Title.Statistics[u.StatisticName] = Definition(u.StatisticName);
                    d.Version = u.Version ?? d.Version;
                    Statistic s = me.Statistics.Find(x => x.Name == u.StatisticName && x.Version == d.Version);
                    if (s == null)
                    {
                        me.Statistics.Add(new Statistic { Name = u.StatisticName, Version = d.Version, Value = u.Value });
                    }
                    else
                    {
                        s.Value = d.Aggregation == "Max" ? Math.Max(s.Value, u.Value) : d.Aggregation == "Min" ? Math.Min(s.Value, u.Value)
                            : d.Aggregation == "Sum" ? s.Value + u.Value : u.Value;
                    }
                }
                return new UpdatePlayerStatisticsResult();
            });

        /// <summary>
        /// MaxResultsCount defaults to 10 but has no upper bound here, while the service caps how
        /// many entries it returns.
        /// </summary>
        public static void GetLeaderboard(GetLeaderboardRequest r, Action<GetLeaderboardResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetLeaderboardResult
            {
                Leaderboard = Board(r.StatisticName, r.Version, Db.Accounts).Skip(r.StartPosition).Take(r.MaxResultsCount ?? 10).ToList()
            });

        public static void GetFriendLeaderboard(GetFriendLeaderboardRequest r, Action<GetLeaderboardResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetLeaderboardResult
            {
                Leaderboard = Board(r.StatisticName, r.Version, Db.Accounts.Where(a => a == me || me.Friends.ContainsKey(a.PlayFabId)))
                    .Skip(r.StartPosition).Take(r.MaxResultsCount ?? 10).ToList()
            });

        // The player comes last with 0 when it has no value yet.
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest r, Action<GetLeaderboardAroundPlayerResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Account a = Player(me, r.PlayFabId);
                List<PlayerLeaderboardEntry> board = Board(r.StatisticName, r.Version, Db.Accounts);
                int i = board.FindIndex(e => e.PlayFabId == a.PlayFabId);
                if (i < 0)
                {
                    i = board.Count;
                    board.Add(new PlayerLeaderboardEntry { PlayFabId = a.PlayFabId, DisplayName = a.DisplayName, Position = i });
                }
                int count = r.MaxResultsCount ?? 10;
                int start = Math.Max(0, Math.Min(i - count / 2, board.Count - count));
                return new GetLeaderboardAroundPlayerResult { Leaderboard = board.Skip(start).Take(count).ToList() };
            });
        #endregion

        #region Data
        public static void UpdateUserData(UpdateUserDataRequest r, Action<UpdateUserDataResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                if (r.Data == null || r.Data.Count > 10)
                {
                    throw new Refusal("InvalidParams: Data must hold 1 to 10 keys");
                }
                foreach (KeyValuePair<string, string> pair in r.Data)
                {
                    if (pair.Value == null)
                    {
                        me.Data.Remove(pair.Key);
                    }
                    else
                    {
                        me.Data[pair.Key] = new UserDataRecord { Value = pair.Value, LastUpdated = DateTime.UtcNow };
                    }
                }
                return new UpdateUserDataResult();
            });

        public static void GetUserData(GetUserDataRequest r, Action<GetUserDataResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetUserDataResult { Data = Pick(Player(me, r.PlayFabId).Data, r.Keys) });

        public static void GetUserPublisherData(GetUserDataRequest r, Action<GetUserDataResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetUserDataResult { Data = Pick(Player(me, r.PlayFabId).PublisherData, r.Keys) });

        public static void GetTitleData(GetTitleDataRequest r, Action<GetTitleDataResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetTitleDataResult { Data = Pick(Db.Title.TitleData, r.Keys) });

        public static void GetPublisherData(GetPublisherDataRequest r, Action<GetPublisherDataResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetPublisherDataResult { Data = Pick(Db.Title.PublisherData, r.Keys) });
        #endregion

        #region Economy
        public static void GetCatalogItems(GetCatalogItemsRequest r, Action<GetCatalogItemsResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetCatalogItemsResult { Catalog = Catalog(r.CatalogVersion).Items });

        public static void GetStoreItems(GetStoreItemsRequest r, Action<GetStoreItemsResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetStoreItemsResult { Store = Store(Catalog(r.CatalogVersion), r.StoreId) });

        public static void GetUserInventory(GetUserInventoryRequest r, Action<GetUserInventoryResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetUserInventoryResult { Inventory = me.Inventory });

        /// <summary>
        /// Always allowed here, while the service refuses client-side currency changes unless the
        /// title has enabled them.
        /// </summary>
        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest r, Action<ModifyUserVirtualCurrencyResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new ModifyUserVirtualCurrencyResult { Balance = Pay(me, r.VirtualCurrency, -(long)Positive(r.Amount)) });

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest r, Action<ModifyUserVirtualCurrencyResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new ModifyUserVirtualCurrencyResult { Balance = Pay(me, r.VirtualCurrency, Positive(r.Amount)) });

        public static void PurchaseItem(PurchaseItemRequest r, Action<PurchaseItemResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Catalog c = Catalog(r.CatalogVersion);
                uint price = Price(c, r.StoreId, r.ItemId, r.VirtualCurrency);
                if (price != r.Price)
                {
                    throw new Refusal("WrongPrice: " + r.ItemId + " costs " + price + " " + r.VirtualCurrency);
                }
                Pay(me, r.VirtualCurrency, price);
                Grant(me, Item(c, r.ItemId), price, r.VirtualCurrency);
                return new PurchaseItemResult();
            });

        public static void StartPurchase(StartPurchaseRequest r, Action<StartPurchaseResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Catalog c = Catalog(r.CatalogVersion);
                Order order = new Order
                {
                    OrderId = Db.NewId(),
                    CatalogVersion = r.CatalogVersion,
                    StoreId = r.StoreId,
                    Items = (r.Items ?? new List<ItemPurchaseRequest>()).SelectMany(i => Enumerable.Repeat(Item(c, i.ItemId).ItemId, (int)i.Quantity)).ToList()
                };
                if (order.Items.Count == 0)
                {
                    throw new Refusal("InvalidParams: no items");
                }
                order.Items.ForEach(i => Prices(c, r.StoreId, i));
                me.Orders.Add(order);
                return new StartPurchaseResult { OrderId = order.OrderId };
            });

        /// <summary>
        /// The price is paid straight from a virtual currency balance. The payment providers that
        /// the service can hand an order to are not offered, and the request has no ProviderName.
        /// </summary>
        public static void PayForPurchase(PayForPurchaseRequest r, Action<PayForPurchaseResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Order order = Order(me, r.OrderId);
                if (order.Currency != null)
                {
                    throw new Refusal("PurchaseAlreadyPaid");
                }
                Catalog c = Catalog(order.CatalogVersion);
                Pay(me, r.Currency, order.Items.Sum(i => (long)Price(c, order.StoreId, i, r.Currency)));
                order.Currency = r.Currency;
                return new PayForPurchaseResult();
            });

        public static void ConfirmPurchase(ConfirmPurchaseRequest r, Action<ConfirmPurchaseResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Order order = Order(me, r.OrderId);
                if (order.Currency == null)
                {
                    throw new Refusal("PurchaseNotPaid");
                }
                Catalog c = Catalog(order.CatalogVersion);
                order.Items.ForEach(i => Grant(me, Item(c, i), Price(c, order.StoreId, i, order.Currency), order.Currency));
                me.Orders.Remove(order);
                return new ConfirmPurchaseResult();
            });

        public static void RedeemCoupon(RedeemCouponRequest r, Action<RedeemCouponResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Catalog c = Catalog(r.CatalogVersion);
                if (!Db.Title.Coupons.TryGetValue(r.CouponCode ?? "", out Coupon coupon))
                {
                    throw new Refusal("CouponCodeNotFound");
                }
                if (coupon.RedeemedBy != null)
                {
                    throw new Refusal("CouponAlreadyRedeemed");
                }
                List<CatalogItem> items = coupon.Items.Select(i => Item(c, i)).ToList();
                coupon.RedeemedBy = me.PlayFabId;
                return new RedeemCouponResult { GrantedItems = items.Select(i => Grant(me, i, 0, null)).ToList() };
            });

        /// <summary>
        /// Only a non-empty Signature is required. The service checks the purchase with Google
        /// Play; here any receipt JSON with a known productId that was not used before is granted.
        /// </summary>
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest r, Action<ValidateGooglePlayPurchaseResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Need(r.Signature, "Signature");
                Grant(me, Receipt(r.ReceiptJson, true), r.PurchasePrice ?? 0, r.CurrencyCode);
                return new ValidateGooglePlayPurchaseResult();
            });

        /// <summary>
        /// No check with Apple is made: the receipt text is read as JSON and its productId is
        /// granted, whereas the service validates the receipt with Apple.
        /// </summary>
        public static void ValidateIOSReceipt(ValidateIOSReceiptRequest r, Action<ValidateIOSReceiptResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Grant(me, Receipt(r.ReceiptData, true), (uint)Math.Max(0, r.PurchasePrice), r.CurrencyCode);
                return new ValidateIOSReceiptResult();
            });

        public static void RestoreIOSPurchases(RestoreIOSPurchasesRequest r, Action<RestoreIOSPurchasesResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                CatalogItem item = Receipt(r.ReceiptData, false);
                if (!me.Inventory.Any(i => i.ItemId == item.ItemId))
                {
                    Grant(me, item, 0, null);
                }
                return new RestoreIOSPurchasesResult();
            });

        public static void ConsumeItem(ConsumeItemRequest r, Action<ConsumeItemResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                ItemInstance item = Instance(me, r.ItemInstanceId);
                if (item.RemainingUses == null || r.ConsumeCount <= 0 || r.ConsumeCount > item.RemainingUses)
                {
                    throw new Refusal("NoRemainingUses");
                }
                Use(me, item, r.ConsumeCount);
                return new ConsumeItemResult();
            });

        /// <summary>
        /// The result carries nothing here, so a caller must read the new items from the inventory.
        /// The SDK's UnlockContainerItemResult reports the granted items and currency.
        /// </summary>
        public static void UnlockContainerInstance(UnlockContainerInstanceRequest r, Action<UnlockContainerItemResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                Catalog c = Catalog(r.CatalogVersion);
                ItemInstance box = Instance(me, r.ContainerItemInstanceId);
                CatalogItemContainerInfo content = Item(c, box.ItemId).Container ?? throw new Refusal("ItemNotContainer: " + box.ItemId);
                ItemInstance key = null;
                if (content.KeyItemId != null)
                {
                    key = string.IsNullOrEmpty(r.KeyItemInstanceId) ? me.Inventory.Find(i => i.ItemId == content.KeyItemId) : Instance(me, r.KeyItemInstanceId);
                    if (key == null || key.ItemId != content.KeyItemId)
                    {
                        throw new Refusal("ContainerKeyMissing: " + content.KeyItemId);
                    }
                }
                List<CatalogItem> items = (content.ItemContents ?? new List<string>()).Select(i => Item(c, i)).ToList();
                foreach (KeyValuePair<string, uint> pair in content.VirtualCurrencyContents ?? new Dictionary<string, uint>())
                {
                    Pay(me, pair.Key, -(long)pair.Value);
                }
                Use(me, box, 1);
                if (key != null)
                {
                    Use(me, key, 1);
                }
                items.ForEach(i => Grant(me, i, 0, null));
                return new UnlockContainerItemResult();
            });
        #endregion

        #region Push and content
        /// <summary>
        /// This only records the confirmation message when one is asked for; nothing is sent. The
        /// service sends the confirmation notification to the player.
        /// </summary>
        public static void RegisterForIOSPushNotification(RegisterForIOSPushNotificationRequest r, Action<RegisterForIOSPushNotificationResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                me.PushRegistrations["iOS"] = r.SendPushNotificationConfirmation == true ? r.ConfirmationMessage : null;
                return new RegisterForIOSPushNotificationResult();
            });

        public static void AndroidDevicePushNotificationRegistration(AndroidDevicePushNotificationRegistrationRequest r, Action<AndroidDevicePushNotificationRegistrationResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me =>
            {
                me.PushRegistrations["Android"] = r.SendPushNotificationConfirmation == true ? r.ConfirmationMessage : null;
                return new AndroidDevicePushNotificationRegistrationResult();
            });

        public static void GetTitleNews(GetTitleNewsRequest r, Action<GetTitleNewsResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => new GetTitleNewsResult { News = Db.Title.News.OrderByDescending(n => n.Timestamp).Take(r.Count ?? 10).ToList() });

        /// <summary>
        /// The stored URL is returned as it is and ThruCDN is ignored, while the service hands out
        /// a time-limited download URL.
        /// </summary>
        public static void GetContentDownloadUrl(GetContentDownloadUrlRequest r, Action<GetContentDownloadUrlResult> ok, Action<PlayFabError> fail) =>
            Call(ok, fail, me => Db.Title.Content.TryGetValue(Need(r.Key, "Key"), out string url)
                ? new GetContentDownloadUrlResult { URL = url } : throw new Refusal("ContentNotFound: " + r.Key));
        #endregion

        #region Helpers
        // Offline, or without a session where one is needed, the error callback answers; the result goes out as a copy.
        private static void Call<T>(Action<T> ok, Action<PlayFabError> fail, Func<Account, T> work, bool login = false, [CallerMemberName] string api = null)
        {
            T result;
            try
            {
                if (PlayFabStandIn.Offline)
                {
                    throw new Refusal("ServiceUnavailable: cannot reach the server");
                }
                PlayFabStandIn.Load();
                // Without a session, the error callback gets NotAuthenticated. The SDK instead
                // throws when a call that needs a login is made without one, so its caller sees an
                // exception rather than a callback.
                Account me = login ? null : Me() ?? throw new Refusal("NotAuthenticated");
                result = work(me);
                PlayFabStandIn.Save();
                result = JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(result));
            }
            catch (Refusal e)
            {
                Answer(fail, new PlayFabError(api, e.Message));
                return;
            }
            // Both callbacks run before the API call returns, so code placed after a call already
            // sees its effects. The SDK's callbacks arrive on a later frame, once the web request
            // finishes.
            Answer(ok, result);
        }

        private static void Answer<T>(Action<T> callback, T arg)
        {
            try
            {
                callback?.Invoke(arg);
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType() + ": " + e.Message);
            }
        }

        private static Account Me() => PlayFabStandIn.Session == null ? null : PlayFabStandIn.Load().Accounts.Find(a => a.PlayFabId == PlayFabStandIn.Session);

        private static LoginResult LogIn(string id, Func<Account, bool> match, bool? create, Action<Account> init)
        {
            Need(id, "id");
            Account a = Db.Accounts.FirstOrDefault(match);
            if (a == null)
            {
                if (create != true)
                {
                    throw new Refusal("AccountNotFound");
                }
                a = new Account { PlayFabId = Db.NewId(), Currency = new Dictionary<string, int>(Db.Title.Currencies) };
                init(a);
                Db.Accounts.Add(a);
            }
            return LogIn(a);
        }

        private static LoginResult LogIn(Account a, string password, string refusal) =>
            a.PasswordHash == Hash(password) ? LogIn(a) : throw new Refusal(refusal);

        private static LoginResult LogIn(Account a)
        {
            a.LastLogin = DateTime.UtcNow;
            PlayFabStandIn.Session = a.PlayFabId;
            return new LoginResult { PlayFabId = a.PlayFabId };
        }

        private static Account Find(Func<Account, bool> match) => Db.Accounts.FirstOrDefault(match) ?? throw new Refusal("AccountNotFound");

        private static Account Player(Account me, string id) => string.IsNullOrEmpty(id) ? me : Find(a => a.PlayFabId == id);

        private static bool Same(string a, string b) => a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private static string Hash(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? "")));

        private static string Need(string value, string name) => string.IsNullOrEmpty(value) ? throw new Refusal("InvalidParams: " + name + " is required") : value;

        private static string CheckEmail(string email) => email != null && email.IndexOf('@') > 0 ? email : throw new Refusal("InvalidEmailAddress");

        private static int Positive(int amount) => amount >= 0 ? amount : throw new Refusal("InvalidParams: Amount must not be negative");

        private static Dictionary<string, T> Pick<T>(Dictionary<string, T> data, List<string> keys) =>
            data.Where(pair => keys == null || keys.Count == 0 || keys.Contains(pair.Key)).ToDictionary(pair => pair.Key, pair => pair.Value);

        private static StatisticDefinition Definition(string name) => Db.Title.Statistics.GetValueOrDefault(name) ?? new StatisticDefinition();

        private static List<PlayerLeaderboardEntry> Board(string statistic, int? version, IEnumerable<Account> players)
        {
            uint v = version.HasValue ? (uint)version.Value : Definition(Need(statistic, "StatisticName")).Version;
            return players.SelectMany(a => a.Statistics.Where(s => s.Name == statistic && s.Version == v)
                    .Select(s => new PlayerLeaderboardEntry { PlayFabId = a.PlayFabId, DisplayName = a.DisplayName, StatValue = s.Value }))
                .OrderByDescending(e => e.StatValue).Select((e, i) => { e.Position = i; return e; }).ToList();
        }

        private static Catalog Catalog(string version) =>
            Db.Title.Catalogs.TryGetValue(string.IsNullOrEmpty(version) ? Db.Title.PrimaryCatalog ?? "" : version, out Catalog c) ? c : throw new Refusal("CatalogNotFound: " + version);

        private static List<StoreItem> Store(Catalog c, string store) =>
            c.Stores.TryGetValue(store ?? "", out List<StoreItem> items) ? items : throw new Refusal("StoreNotFound: " + store);

        private static CatalogItem Item(Catalog c, string id) => c.Items.Find(i => i.ItemId == id) ?? throw new Refusal("ItemNotFound: " + id);

        private static ItemInstance Instance(Account me, string id) => me.Inventory.Find(i => i.ItemInstanceId == id) ?? throw new Refusal("ItemNotFound: no instance " + id);

        private static Order Order(Account me, string id) => me.Orders.Find(o => o.OrderId == id) ?? throw new Refusal("PurchaseDoesNotExist");

        // A store's own prices when it has the item, else the catalog's.
        private static Dictionary<string, uint> Prices(Catalog c, string store, string id)
        {
            CatalogItem item = Item(c, id);
            if (string.IsNullOrEmpty(store))
            {
                return item.VirtualCurrencyPrices;
            }
            StoreItem sold = Store(c, store).Find(i => i.ItemId == id) ?? throw new Refusal("ItemNotFound: " + id + " is not in store " + store);
            return sold.VirtualCurrencyPrices ?? item.VirtualCurrencyPrices;
        }

        private static uint Price(Catalog c, string store, string id, string currency) =>
            Prices(c, store, id)?.TryGetValue(currency ?? "", out uint price) == true ? price : throw new Refusal("WrongVirtualCurrency: " + id + " has no price in " + currency);

        // Takes amount from the balance (a negative amount adds) and returns the new balance.
        private static int Pay(Account me, string currency, long amount)
        {
            if (!Db.Title.Currencies.ContainsKey(currency ?? ""))
            {
                throw new Refusal("InvalidVirtualCurrency: " + currency);
            }
            me.Currency.TryGetValue(currency, out int balance);
            if (balance < amount)
            {
                throw new Refusal("InsufficientFunds: " + balance + " " + currency + ", " + amount + " needed");
            }
            return me.Currency[currency] = (int)(balance - amount);
        }

        private static ItemInstance Grant(Account me, CatalogItem item, uint price, string currency)
        {
            ItemInstance granted = new ItemInstance
            {
                ItemId = item.ItemId,
                ItemInstanceId = Db.NewId(),
                ItemClass = item.ItemClass,
                DisplayName = item.DisplayName,
                RemainingUses = item.Consumable?.UsageCount > 0 ? (int?)item.Consumable.UsageCount : null,
                UnitPrice = price,
                UnitCurrency = currency
            };
            me.Inventory.Add(granted);
            return granted;
        }

        private static void Use(Account me, ItemInstance item, int count)
        {
            item.RemainingUses -= count;
            if (!(item.RemainingUses > 0))
            {
                me.Inventory.Remove(item);
            }
        }

        // A receipt is JSON whose productId names the item in the primary catalog; a validated receipt cannot be used again.
        private static CatalogItem Receipt(string receipt, bool fulfil)
        {
            JObject json;
            try
            {
                json = JObject.Parse(Need(receipt, "receipt"));
            }
            catch (JsonException)
            {
                throw new Refusal("InvalidReceipt");
            }
            CatalogItem item = Item(Catalog(null), (string)json["productId"] ?? throw new Refusal("InvalidReceipt: no productId"));
            if (fulfil && Db.UsedReceipts.Contains(receipt))
            {
                throw new Refusal("ReceiptAlreadyUsed");
            }
            if (fulfil)
            {
                Db.UsedReceipts.Add(receipt);
            }
            return item;
        }
        #endregion
    }
}
