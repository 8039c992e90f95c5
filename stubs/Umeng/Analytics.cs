// Stand-in for the Umeng analytics SDK (namespace Umeng; the analytics service is not on this
// machine): the calls are only logged.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void Event(string eventId)
        {
            Debug.Log("[Umeng] Event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            Debug.Log("[Umeng] Event " + eventId + " " + label);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            // Only the count is logged, not the attribute keys or values.
            Debug.Log("[Umeng] Event " + eventId + " (" + attributes.Count + " attributes)");
        }
    }

    public class GA : Analytics
    {
        public enum PaySource
        {
            AppStore = 1
        }

        public static void StartLevel(string level)
        {
            Debug.Log("[Umeng] StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("[Umeng] FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            Debug.Log("[Umeng] FailLevel " + level);
        }

        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
            Debug.Log("[Umeng] Pay " + cash + " " + source + " " + item + " x" + amount + " " + price);
        }

        public static void Buy(string item, int amount, double price)
        {
            Debug.Log("[Umeng] Buy " + item + " x" + amount + " " + price);
        }
    }
}
