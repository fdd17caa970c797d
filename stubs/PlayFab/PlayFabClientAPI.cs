// Stand-in for the PlayFab client SDK (PlayFab): a game server seeded from the embedded Catalog, DropTables and
// TitleData files; its accounts (inventory, balances, user data) and instance counter are kept in PlayFab.json in
// the persistent data folder, read on a run's first call and written after each call that changes them, so a
// second start finds the same player. Every call answers on the next frame, as over a network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        private class Account
        {
            public List<ItemInstance> inventory = new List<ItemInstance>();
            /// <summary>
            /// Every new account here starts with just these two currencies at zero, whereas on
            /// PlayFab the title's own currency settings decide the codes and starting balances.
            /// </summary>
            public Dictionary<string, int> currencies = new Dictionary<string, int> { { "CO", 0 }, { "GR", 0 } };
            public Dictionary<string, string> data = new Dictionary<string, string>();
        }

        private class DropEntry { public string ItemId; public int Weight; }

        private class Saved { public Dictionary<string, Account> accounts; public int lastInstanceId; }

        private class ServerException : Exception { public ServerException(string message) : base(message) { } }

        private static Dictionary<string, Account> accounts;
        private static Account account;
        private static List<CatalogItem> catalog;
        private static Dictionary<string, List<DropEntry>> dropTables;
        private static Dictionary<string, string> titleData;
        private static int lastInstanceId;
        private static readonly System.Random random = new System.Random();

        static PlayFabClientAPI()
        {
            EngineLoop.Resetting += () => { accounts = null; account = null; };
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, false, () =>
            {
                Account found;
                if (!accounts.TryGetValue(request.CustomId ?? "", out found))
                {
                    if (!request.CreateAccount || string.IsNullOrEmpty(request.CustomId)) throw new ServerException("User not found");
                    found = accounts[request.CustomId] = new Account();
                    Save();
                }
                account = found;
                return new LoginResult();
            });
        }

        /// <summary>
        /// The catalog version in the request is ignored here; PlayFab reads the named catalog, or
        /// the title's primary one when none is given.
        /// </summary>
        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, true, () => new GetCatalogItemsResult { Catalog = Seed<List<CatalogItem>>("Catalog") });
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, true, () => new GetUserInventoryResult { Inventory = Copy(account.inventory), VirtualCurrency = new Dictionary<string, int>(account.currencies) });
        }

        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, true, () =>
            {
                GetPlayerCombinedInfoRequestParams info = request.InfoRequestParameters;
                return new GetPlayerCombinedInfoResult
                {
                    InfoResultPayload = new GetPlayerCombinedInfoResultPayload
                    {
                        UserData = info.GetUserData ? Records() : null,
                        UserInventory = info.GetUserInventory ? Copy(account.inventory) : null,
                        UserVirtualCurrency = info.GetUserVirtualCurrency ? new Dictionary<string, int>(account.currencies) : null
                    }
                };
            });
        }

        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, true, () =>
            {
                CatalogItem item = Find(request.ItemId);
                uint price;
                if (item.VirtualCurrencyPrices == null || request.VirtualCurrency == null || !account.currencies.ContainsKey(request.VirtualCurrency)
                    || !item.VirtualCurrencyPrices.TryGetValue(request.VirtualCurrency, out price) || price != request.Price)
                {
                    throw new ServerException("Item " + request.ItemId + " is not sold for " + request.Price + " " + request.VirtualCurrency);
                }
                if (account.currencies[request.VirtualCurrency] < price)
                {
                    throw new ServerException("Insufficient funds: " + request.ItemId + " costs " + price + " " + request.VirtualCurrency + ", the balance is " + account.currencies[request.VirtualCurrency]);
                }
                account.currencies[request.VirtualCurrency] -= (int)price;
                List<ItemInstance> granted = new List<ItemInstance>();
                Grant(item, granted);
                Save();
                return new PurchaseItemResult { Items = Copy(granted) };
            });
        }

        public static void ConsumeItem(ConsumeItemRequest request, Action<ConsumeItemResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, true, () =>
            {
                ItemInstance instance = account.inventory.FirstOrDefault(i => i.ItemInstanceId == request.ItemInstanceId);
                if (instance == null) throw new ServerException("Item instance " + request.ItemInstanceId + " not found");
                if (instance.RemainingUses == null) throw new ServerException("Item " + instance.ItemId + " is not consumable");
                if (request.ConsumeCount < 1 || request.ConsumeCount > instance.RemainingUses) throw new ServerException("Cannot consume " + request.ConsumeCount + " of " + instance.RemainingUses + " remaining uses");
                instance.RemainingUses -= request.ConsumeCount;
                if (instance.RemainingUses == 0) account.inventory.Remove(instance);
                Save();
                return new ConsumeItemResult { ItemInstanceId = instance.ItemInstanceId, RemainingUses = instance.RemainingUses.Value };
            });
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, true, () => new GetUserDataResult { Data = Records() });
        }

        /// <summary>
        /// A null value removes its key.
        /// </summary>
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, true, () =>
            {
                foreach (KeyValuePair<string, string> pair in request.Data)
                {
                    if (pair.Value == null) account.data.Remove(pair.Key);
                    else account.data[pair.Key] = pair.Value;
                }
                Save();
                return new UpdateUserDataResult();
            });
        }

        /// <summary>
        /// This stub always lets the client add currency, whereas PlayFab refuses the call unless
        /// the title allows clients to add virtual currency.
        /// </summary>
        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, true, () =>
            {
                if (request.VirtualCurrency == null || !account.currencies.ContainsKey(request.VirtualCurrency)) throw new ServerException("Unknown virtual currency " + request.VirtualCurrency);
                if (request.Amount < 0) throw new ServerException("The amount to add must not be negative");
                account.currencies[request.VirtualCurrency] += request.Amount;
                Save();
                return new ModifyUserVirtualCurrencyResult { VirtualCurrency = request.VirtualCurrency, Balance = account.currencies[request.VirtualCurrency] };
            });
        }

        /// <summary>
        /// Title data values are strings; seed values written as JSON objects are handed out as their JSON text.
        /// </summary>
        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // Passing false for the login check lets this stub answer before any login, whereas
            // PlayFab's client API demands a logged-in player for title data.
            Answer(resultCallback, errorCallback, false, () => new GetTitleDataResult
            {
                Data = titleData.Where(pair => request.Keys == null || request.Keys.Contains(pair.Key)).ToDictionary(pair => pair.Key, pair => pair.Value)
            });
        }

        private static void Answer<T>(Action<T> resultCallback, Action<PlayFabError> errorCallback, bool needsLogin, Func<T> work)
        {
            EngineLoop.NextFrame(() =>
            {
                T result;
                try
                {
                    if (accounts == null) Load();
                    if (needsLogin && account == null) throw new ServerException("Must be logged in to call this method");
                    result = work();
                }
                catch (ServerException e)
                {
                    if (errorCallback != null) errorCallback(new PlayFabError { ErrorMessage = e.Message });
                    return;
                }
                if (resultCallback != null) resultCallback(result);
            });
        }

        private static void Load()
        {
            Saved saved = File.Exists(SavePath) ? JsonConvert.DeserializeObject<Saved>(File.ReadAllText(SavePath)) : new Saved { accounts = new Dictionary<string, Account>() };
            accounts = saved.accounts;
            lastInstanceId = saved.lastInstanceId;
            catalog = Seed<List<CatalogItem>>("Catalog");
            dropTables = Seed<Dictionary<string, List<DropEntry>>>("DropTables");
            titleData = Seed<Dictionary<string, JToken>>("TitleData").ToDictionary(pair => pair.Key,
                pair => pair.Value.Type == JTokenType.String ? (string)pair.Value : pair.Value.ToString(Formatting.None));
        }

        private static string SavePath { get { return Path.Combine(Application.persistentDataPath, "PlayFab.json"); } }

        private static void Save()
        {
            File.WriteAllText(SavePath, JsonConvert.SerializeObject(new Saved { accounts = accounts, lastInstanceId = lastInstanceId }));
        }

        private static T Seed<T>(string name)
        {
            using (StreamReader reader = new StreamReader(typeof(PlayFabClientAPI).Assembly.GetManifestResourceStream("PlayFab." + name + ".json")))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }

        private static CatalogItem Find(string itemId)
        {
            CatalogItem item = catalog.FirstOrDefault(i => i.ItemId == itemId);
            if (item == null) throw new ServerException("Item " + itemId + " not found in the catalog");
            return item;
        }

        /// <summary>
        /// Adds an instance of the item, newest first (a stackable item adds its uses to the one held), then what its bundle holds: items, currencies and one
        /// item drawn by weight from each result table.
        /// </summary>
        private static void Grant(CatalogItem item, List<ItemInstance> granted)
        {
            ItemInstance stack = item.IsStackable ? account.inventory.FirstOrDefault(i => i.ItemId == item.ItemId) : null;
            if (stack != null)
            {
                stack.RemainingUses += (int)item.Consumable.UsageCount;
                granted.Add(stack);
                return;
            }
            ItemInstance instance = new ItemInstance
            {
                ItemId = item.ItemId,
                ItemClass = item.ItemClass,
                ItemInstanceId = (++lastInstanceId).ToString("X16"),
                DisplayName = item.DisplayName,
                RemainingUses = item.Consumable == null ? null : (int?)item.Consumable.UsageCount
            };
            account.inventory.Insert(0, instance);
            granted.Add(instance);
            if (item.Bundle == null) return;
            foreach (string id in item.Bundle.BundledItems ?? new List<string>()) Grant(Find(id), granted);
            foreach (KeyValuePair<string, uint> pair in item.Bundle.BundledVirtualCurrencies ?? new Dictionary<string, uint>())
            {
                account.currencies[pair.Key] += (int)pair.Value;
            }
            // Each drop entry here names an item; PlayFab's result tables may also name another
            // table to draw from.
            foreach (string table in item.Bundle.BundledResultTables ?? new List<string>())
            {
                List<DropEntry> entries = dropTables[table];
                int roll = random.Next(entries.Sum(e => e.Weight));
                DropEntry drawn = entries.First(e => (roll -= e.Weight) < 0);
                Grant(Find(drawn.ItemId), granted);
            }
        }

        private static Dictionary<string, UserDataRecord> Records()
        {
            return account.data.ToDictionary(pair => pair.Key, pair => new UserDataRecord { Value = pair.Value });
        }

        private static List<ItemInstance> Copy(List<ItemInstance> instances)
        {
            return instances.Select(i => new ItemInstance { ItemId = i.ItemId, ItemClass = i.ItemClass, ItemInstanceId = i.ItemInstanceId, DisplayName = i.DisplayName, RemainingUses = i.RemainingUses }).ToList();
        }
    }
}
