/// <summary>Debug console commands: a simulated back button press and a test purchase through the store.</summary>
public class ConsoleCommands : Singleton<ConsoleCommands>
{
    public static bool TEST_SimulateAndroidBackButtonPress;

    public void TestPurchase()
    {
        Billing.Purchase(PremiumCurrencyPackDefinition.Definitions[0].ProductID);
    }
}
