// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are printed, one line each.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        /// <summary>Prints "Analytics NAME: key=value, ..." and answers Ok.</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            IEnumerable<string> pairs = (eventData ?? new Dictionary<string, object>())
                .Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            System.Console.Out.WriteLine("Analytics " + customEventName + ": " + string.Join(", ", pairs));
            return AnalyticsResult.Ok;
        }
    }
}
