// Stand-in for the Prime31 Flurry analytics plug-in: nothing is sent; each session and event is
// reported through Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public static class FlurryAnalytics
    {
        public static void startSession(string apiKey, bool enableCrashReporting)
        {
            Debug.Log("Flurry: session " + apiKey);
        }

        public static void logEvent(string eventName)
        {
            Debug.Log("Flurry: event " + eventName);
        }

        public static void logEvent(string eventName, Dictionary<string, string> parameters)
        {
            Debug.Log("Flurry: event " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
