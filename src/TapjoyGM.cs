/*
 * Callbacks for a currency service. Most of them only log, but the balance and spend handlers move
 * points into the game. A balance response stores any positive balance under a saved key. A later
 * spend response reads that amount, passes it to PlayerData.SetDia, opens a notice with it and
 * resets the key to 0.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TapjoyGM : MonoBehaviour {
    public bool contentIsReadyForPlacement = false;
    public string samplePlacementName = "iap1";


    public void HandleAwardCurrencyResponse(string currencyName, int balance)
    {
        CLogManager.Log("C#: HandleAwardCurrencySucceeded: currencyName: " + currencyName + ", balance: " + balance);
    }
    public void HandleAwardCurrencyResponseFailure(string error)
    {
        CLogManager.Log("C#: HandleAwardCurrencyResponseFailure: " + error);
    }
    public void HandleEarnedCurrency(string currencyName, int amount)
    {
        CLogManager.Log("C#: HandleEarnedCurrency: currencyName: " + currencyName + ", amount: " + amount);
    }
    public void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        CLogManager.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);

        // The amount saved by the balance handler is used here, not the balance argument of this
        // callback.
        ObscuredInt storedPoints = ObscuredPrefs.GetInt("TapjoyPointStore");

        CSingleton<PlayerData>.Instance.SetDia(storedPoints);
        Notice.Instance.honordiaOpen("D", storedPoints, false, false, null);
        ObscuredPrefs.SetInt("TapjoyPointStore", 0);
    }
    public void HandleSpendCurrencyResponseFailure(string error)
    {
        CLogManager.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
    }
    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        CLogManager.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);

        // A zero or negative balance leaves the stored value as it is, so a pending amount is not
        // overwritten with 0.
        if(balance > 0)
        ObscuredPrefs.SetInt("TapjoyPointStore", balance);
    }
    public void HandleGetCurrencyBalanceResponseFailure(string error)
    {
        CLogManager.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
    }
	
}
