using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Debug console commands: a simulated Android back button press (consumed by whoever handles
/// it) and a test purchase of the first gem pack through the store, with the store's answer
/// logged.
/// </summary>
public class ConsoleCommands : Singleton<ConsoleCommands>
{
    public static bool TEST_SimulateAndroidBackButtonPress = false;

    public void TestPurchase()
    {
        string productID = PremiumCurrencyPackDefinition.Definitions[0].ProductID;
        JObject answer = JObject.Parse(AppStore.Purchase(productID));
        Debug.Log("[ConsoleCommands] Test purchase of " + productID + ": " + answer["status"] + (answer["error"] != null ? " (" + answer["error"] + ")" : string.Empty));
    }
}
