using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>Debug console commands: a simulated back button press and a test purchase through the store.</summary>
public class ConsoleCommands : Singleton<ConsoleCommands>
{
    public static bool TEST_SimulateAndroidBackButtonPress;

    public void TestPurchase()
    {
        string productID = PremiumCurrencyPackDefinition.Definitions[0].ProductID;
        JObject answer = JObject.Parse(AppStore.Purchase(productID));
        Debug.Log("[ConsoleCommands] Test purchase of " + productID + ": " + answer["status"] + " " + answer["error"]);
    }
}
