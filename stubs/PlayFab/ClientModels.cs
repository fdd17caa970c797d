// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): the requests, results and models the game reads.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest { public string CustomId; public bool CreateAccount; }
    /// <summary>
    /// Empty in this stub, whereas PlayFab's login result gives the player's PlayFab ID, a session
    /// ticket and whether the account was newly created.
    /// </summary>
    public class LoginResult { }

    public class GetCatalogItemsRequest { public string CatalogVersion; }
    public class GetCatalogItemsResult { public List<CatalogItem> Catalog; }

    public class CatalogItem
    {
        public string ItemId;
        public string ItemClass;
        public string DisplayName;
        public string Description;
        public List<string> Tags;
        public Dictionary<string, uint> VirtualCurrencyPrices;
        public CatalogItemBundleInfo Bundle;
        public CatalogItemConsumableInfo Consumable;
        public bool IsStackable;
    }

    public class CatalogItemBundleInfo
    {
        public List<string> BundledItems;
        public List<string> BundledResultTables;
        public Dictionary<string, uint> BundledVirtualCurrencies;
    }

    public class CatalogItemConsumableInfo { public uint? UsageCount; }

    public class ItemInstance
    {
        public string ItemId;
        public string ItemClass;
        public string ItemInstanceId;
        public string DisplayName;
        public int? RemainingUses;
    }

    public class GetUserInventoryRequest { }
    public class GetUserInventoryResult { public List<ItemInstance> Inventory; public Dictionary<string, int> VirtualCurrency; }

    public class PurchaseItemRequest { public string ItemId; public int Price; public string VirtualCurrency; public string CatalogVersion; }
    public class PurchaseItemResult { public List<ItemInstance> Items; }

    public class ConsumeItemRequest { public string ItemInstanceId; public int ConsumeCount; }
    public class ConsumeItemResult { public string ItemInstanceId; public int RemainingUses; }

    /// <summary>
    /// Only the value is kept here; PlayFab's record also gives when it was last updated and its
    /// permission.
    /// </summary>
    public class UserDataRecord { public string Value; }
    public class GetUserDataRequest { }
    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; }
    public class UpdateUserDataRequest { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult { }

    public class GetPlayerCombinedInfoRequestParams { public bool GetUserData; public bool GetUserInventory; public bool GetUserVirtualCurrency; }
    public class GetPlayerCombinedInfoRequest { public GetPlayerCombinedInfoRequestParams InfoRequestParameters; }
    public class GetPlayerCombinedInfoResult { public GetPlayerCombinedInfoResultPayload InfoResultPayload; }

    public class GetPlayerCombinedInfoResultPayload
    {
        public Dictionary<string, UserDataRecord> UserData;
        public List<ItemInstance> UserInventory;
        public Dictionary<string, int> UserVirtualCurrency;
    }

    public class AddUserVirtualCurrencyRequest { public string VirtualCurrency; public int Amount; }
    public class ModifyUserVirtualCurrencyResult { public string VirtualCurrency; public int Balance; }

    public class GetTitleDataRequest { public List<string> Keys; }
    public class GetTitleDataResult { public Dictionary<string, string> Data; }
}
