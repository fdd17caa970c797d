using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RSG;

public static class CurrencyService
{
    public static Promise AddCurrency(CurrencyCode currencyCode, int amount)
    {
        Promise promise = new Promise();

        AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest()
        {
            VirtualCurrency = currencyCode.ToString(),
            Amount = amount
        };

        PlayFabClientAPI.AddUserVirtualCurrency(request, (result) =>
        {
            promise.Resolve();
        },
        (error) =>
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    /// <summary>
    /// Coins first, then grims; a currency the server doesn't list counts as zero.
    /// </summary>
    public static List<Currency> CurrenciesFromPlayFabCurrencies(Dictionary<string, int> playFabCurrencies)
    {
        List<Currency> currencies = new List<Currency>();

        foreach (CurrencyCode code in new[] { CurrencyCode.CO, CurrencyCode.GR })
        {
            int value;
            playFabCurrencies.TryGetValue(code.ToString(), out value);
            currencies.Add(new Currency(code, value));
        }

        return currencies;
    }
}
