// Stand-in for Unity Analytics: records each custom event and prints it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<(string name, Dictionary<string, object> data)> Events = new List<(string, Dictionary<string, object>)>();

        public static void CustomEvent(string customEventName) => CustomEvent(customEventName, null);

        /// <summary>
        /// Unlike Unity, returns no AnalyticsResult; events are kept in Events and printed, not
        /// sent.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            Events.Add((customEventName, data));
            Console.WriteLine("[Analytics] " + customEventName + " {"
                + string.Join(", ", data.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}");
        }
    }
}
