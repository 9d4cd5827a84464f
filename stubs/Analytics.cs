// Stand-in for Unity Analytics (UnityEngine.Analytics): a custom event is printed with its values
// instead of being sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Console.WriteLine($"[analytics] {customEventName} " + string.Join(" ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
    }
}
