/*
 * Player state combining profile data, inventory and two currency balances, coins under CO and
 * grims under GR, both starting at 0.
 */
using RSG;
using System;

[Serializable]
public class Player
{
    // Main.
    public PlayerData playerData = new PlayerData();
    public Inventory inventory = new Inventory();

    // Extras.
    public Currency coins = new Currency(CurrencyCode.CO, 0);
    public Currency grims = new Currency(CurrencyCode.GR, 0);

    public void IncreaseCurrency(Currency currency)
    {
        // A Currency with any other code matches no case and changes neither balance.
        switch (currency.code)
        {
            case CurrencyCode.CO:
                coins.IncreaseValue(currency.value);
                break;
            case CurrencyCode.GR:
                grims.IncreaseValue(currency.value);
                break;
        }
    }
}
