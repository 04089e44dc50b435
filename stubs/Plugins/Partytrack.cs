// Stand-in for the Partytrack analytics SDK: prints the payments it is told of.
using System;

public static class Partytrack
{
    public static void sendPayment(string itemName, int itemNum, string currency, double price)
    {
        Console.WriteLine("[Partytrack] payment " + itemName + " x" + itemNum + " " + price + " " + currency);
    }
}
