// Stand-in for Unity Analytics (UnityEngine.Analytics); a plain replacement that prints each custom event.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized }

    public static class Analytics
    {
        /// <summary>Prints `[Analytics] eventName k=v, ...`.</summary>
        public static AnalyticsResult CustomEvent(string eventName, IDictionary<string, object> eventData)
        {
            List<string> pairs = new List<string>();
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    pairs.Add(pair.Key + "=" + System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                }
            }
            System.Console.WriteLine(("[Analytics] " + eventName + " " + string.Join(", ", pairs)).TrimEnd());
            return AnalyticsResult.Ok;
        }
    }
}
