// Stand-in for the Fabric Answers analytics service: each event is written as one log line.
using UnityEngine;

namespace Fabric.Answers
{
    public static class Answers
    {
        public static void LogPurchase(decimal itemPrice, string currency, bool success, string itemName)
        {
            Debug.Log("Answers.LogPurchase: itemPrice=" + itemPrice + " currency=" + currency
                      + " success=" + success + " itemName=" + itemName);
        }
    }
}
