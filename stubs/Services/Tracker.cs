// Stand-in for the analytics service (namespace Tracker) that GameTracker reports to: it writes
// each event with its properties to the log, one line per event.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Tracker
{
    public class Tracker : SingletonMonoBehaviour<Tracker>
    {
        /// <summary>True once the tracker has awoken; events can be sent from then on.</summary>
        public bool isInitialized { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            isInitialized = true;
        }

        public static void TrackEvent(string eventName, Dictionary<string, string> properties)
        {
            Log(eventName, properties);
        }

        public static void TrackPurchase(string currencyCode, int revenueInCents, string itemType, string itemId, string cartType, Dictionary<string, string> properties)
        {
            Log("Purchase", properties,
                "currencyCode", currencyCode, "revenueInCents", revenueInCents.ToString(CultureInfo.InvariantCulture),
                "itemType", itemType, "itemId", itemId, "cartType", cartType);
        }

        public static void TrackPurchase_GooglePlay(string currencyCode, int revenueInCents, string itemType, string itemId, string cartType, string receipt, string signature, Dictionary<string, string> properties)
        {
            Log("Purchase_GooglePlay", properties,
                "currencyCode", currencyCode, "revenueInCents", revenueInCents.ToString(CultureInfo.InvariantCulture),
                "itemType", itemType, "itemId", itemId, "cartType", cartType, "receipt", receipt, "signature", signature);
        }

        public static void TrackResourceReceived(string resourceType, float amount, string location)
        {
            Log("ResourceReceived", null, "type", resourceType, "amount", amount.ToString(CultureInfo.InvariantCulture), "location", location);
        }

        public static void TrackResourceSpent(string resourceType, float amount, string location)
        {
            Log("ResourceSpent", null, "type", resourceType, "amount", amount.ToString(CultureInfo.InvariantCulture), "location", location);
        }

        /// <summary>Writes "Tracker: Name {key=value, ...}": the given pairs first, then the properties.</summary>
        static void Log(string eventName, Dictionary<string, string> properties, params string[] pairs)
        {
            var items = new List<string>();
            for (var i = 0; i + 1 < pairs.Length; i += 2) items.Add(pairs[i] + "=" + pairs[i + 1]);
            if (properties != null) items.AddRange(properties.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Tracker: " + eventName + " {" + string.Join(", ", items) + "}");
        }
    }
}
