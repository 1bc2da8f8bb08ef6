// Stand-in for the PlayFab client SDK's request and result models (only the fields the game uses).
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest { public string TitleId, CustomId; public bool? CreateAccount; }
    public class LoginWithAndroidDeviceIDRequest { public string TitleId, AndroidDeviceId; public bool? CreateAccount; }
    public class LoginWithEmailAddressRequest { public string TitleId, Email, Password; }
    public class LoginWithPlayFabRequest { public string TitleId, Username, Password; }
    public class LoginResult { public string PlayFabId; }
    public class LinkAndroidDeviceIDRequest { public string AndroidDeviceId; }
    public class LinkAndroidDeviceIDResult { }

    public class GetPlayerStatisticsRequest { public List<string> StatisticNames; }
    public class GetPlayerStatisticsResult { public List<StatisticValue> Statistics; }
    public class StatisticValue { public string StatisticName; public int Value; public uint Version; }
    public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics; }
    public class StatisticUpdate { public string StatisticName; public uint? Version; public int Value; }
    public class UpdatePlayerStatisticsResult { }

    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult { public string DisplayName; }
    public class AddUsernamePasswordRequest { public string Username, Password, Email; }
    public class AddUsernamePasswordResult { public string Username; }
    public class AddOrUpdateContactEmailRequest { public string EmailAddress; }
    public class AddOrUpdateContactEmailResult { }
    public class RemoveContactEmailRequest { }
    public class RemoveContactEmailResult { }
    public class AddFriendRequest { public string FriendPlayFabId, FriendEmail, FriendUsername; }
    public class AddFriendResult { public bool Created; }
    public class RemoveFriendRequest { public string FriendPlayFabId; }
    public class RemoveFriendResult { }
    public class GetFriendsListRequest { public bool? IncludeSteamFriends, IncludeFacebookFriends; }
    public class GetFriendsListResult { public List<FriendInfo> Friends; }
    public class FriendInfo { public string FriendPlayFabId, Username; public List<string> Tags; }
    public class SetFriendTagsRequest { public string FriendPlayFabId; public List<string> Tags; }
    public class SetFriendTagsResult { }
    public class GetPlayerProfileRequest { public string PlayFabId; public PlayerProfileViewConstraints ProfileConstraints; }
    public class PlayerProfileViewConstraints { public bool ShowDisplayName, ShowLastLogin, ShowLocations; }
    public class GetPlayerProfileResult { public PlayerProfileModel PlayerProfile; }
    public class PlayerProfileModel { public string DisplayName; public DateTime? LastLogin; public List<LocationModel> Locations; }
    public class LocationModel { public ContinentCode? ContinentCode; public CountryCode? CountryCode; public string City; }
    public enum ContinentCode { AF, AN, AS, EU, NA, OC, SA }
    /// <summary>
    /// This enum is empty here, while the SDK's lists every country code, so no CountryCode value
    /// can be named in this stub.
    /// </summary>
    public enum CountryCode { }
    public class GetAccountInfoRequest { public string PlayFabId, Email, Username; }
    public class GetAccountInfoResult { public UserAccountInfo AccountInfo; }
    public class UserAccountInfo { public string PlayFabId, Username; }

    public class UpdateUserDataRequest { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult { }
    public class GetUserDataRequest { public string PlayFabId; public List<string> Keys; }
    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; }
    public class UserDataRecord { public string Value; public DateTime LastUpdated; }
    public class GetTitleDataRequest { public List<string> Keys; }
    public class GetTitleDataResult { public Dictionary<string, string> Data; }
    public class GetPublisherDataRequest { public List<string> Keys; }
    public class GetPublisherDataResult { public Dictionary<string, string> Data; }

    public class GetLeaderboardRequest { public string StatisticName; public int StartPosition; public int? MaxResultsCount, Version; }
    public class GetLeaderboardAroundPlayerRequest { public string PlayFabId, StatisticName; public int? MaxResultsCount, Version; }
    public class GetFriendLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount, Version;
        public bool? IncludeSteamFriends, IncludeFacebookFriends;
    }
    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class GetLeaderboardAroundPlayerResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class PlayerLeaderboardEntry { public string PlayFabId, DisplayName; public int Position, StatValue; }

    public class CatalogItem
    {
        public string ItemId, ItemClass, DisplayName, Description, ItemImageUrl, CustomData;
        public Dictionary<string, uint> VirtualCurrencyPrices;
        /// <summary>
        /// This starts as an empty CatalogItemConsumableInfo here, while the SDK's field has no
        /// initializer and starts null. So reading Consumable.UsageCount on an item with no
        /// consumable settings does not fail in this stub.
        /// </summary>
        public CatalogItemConsumableInfo Consumable = new CatalogItemConsumableInfo();
        public CatalogItemContainerInfo Container;
    }
    public class CatalogItemConsumableInfo { public uint? UsageCount; }
    public class CatalogItemContainerInfo { public string KeyItemId; public List<string> ItemContents; public Dictionary<string, uint> VirtualCurrencyContents; }
    public class StoreItem { public string ItemId; public Dictionary<string, uint> VirtualCurrencyPrices; public uint? DisplayPosition; }
    public class ItemInstance
    {
        public string ItemId, ItemInstanceId, ItemClass, DisplayName, UnitCurrency;
        public int? RemainingUses;
        public uint UnitPrice;
    }
    public class GetCatalogItemsRequest { public string CatalogVersion; }
    public class GetCatalogItemsResult { public List<CatalogItem> Catalog; }
    public class GetStoreItemsRequest { public string CatalogVersion, StoreId; }
    public class GetStoreItemsResult { public List<StoreItem> Store; }
    public class GetUserInventoryRequest { }
    public class GetUserInventoryResult { public List<ItemInstance> Inventory; }
    public class ConsumeItemRequest { public string ItemInstanceId; public int ConsumeCount; }
    public class ConsumeItemResult { }
    public class UnlockContainerInstanceRequest { public string CatalogVersion, ContainerItemInstanceId, KeyItemInstanceId; }
    public class UnlockContainerItemResult { }

    public class PurchaseItemRequest { public string CatalogVersion, StoreId, ItemId, VirtualCurrency; public int Price; }
    public class PurchaseItemResult { }
    /// <summary>
    /// Quantity starts at 1 here. In the SDK it is a uint with no initializer, so it starts at 0
    /// unless set.
    /// </summary>
    public class ItemPurchaseRequest { public string ItemId; public uint Quantity = 1; }
    public class StartPurchaseRequest { public string CatalogVersion, StoreId; public List<ItemPurchaseRequest> Items; }
    public class StartPurchaseResult { public string OrderId; }
    public class PayForPurchaseRequest { public string OrderId, Currency; }
    public class PayForPurchaseResult { }
    public class ConfirmPurchaseRequest { public string OrderId; }
    public class ConfirmPurchaseResult { }
    public class RedeemCouponRequest { public string CatalogVersion, CouponCode; }
    public class RedeemCouponResult { public List<ItemInstance> GrantedItems; }
    public class RestoreIOSPurchasesRequest { public string ReceiptData; }
    public class RestoreIOSPurchasesResult { }
    public class ValidateIOSReceiptRequest { public string ReceiptData, CurrencyCode; public int PurchasePrice; }
    public class ValidateIOSReceiptResult { }
    public class ValidateGooglePlayPurchaseRequest { public string ReceiptJson, Signature, CurrencyCode; public uint? PurchasePrice; }
    public class ValidateGooglePlayPurchaseResult { }
    public class AddUserVirtualCurrencyRequest { public string VirtualCurrency; public int Amount; }
    public class SubtractUserVirtualCurrencyRequest { public string VirtualCurrency; public int Amount; }
    public class ModifyUserVirtualCurrencyResult { public int Balance; }

    public class RegisterForIOSPushNotificationRequest { public bool? SendPushNotificationConfirmation; public string ConfirmationMessage; }
    public class RegisterForIOSPushNotificationResult { }
    public class AndroidDevicePushNotificationRegistrationRequest { public bool? SendPushNotificationConfirmation; public string ConfirmationMessage; }
    public class AndroidDevicePushNotificationRegistrationResult { }
    public class GetTitleNewsRequest { public int? Count; }
    public class GetTitleNewsResult { public List<TitleNewsItem> News; }
    public class TitleNewsItem { public string NewsId, Title, Body; public DateTime Timestamp; }
    public class GetContentDownloadUrlRequest { public string Key; public bool? ThruCDN; }
    public class GetContentDownloadUrlResult { public string URL; }
}
