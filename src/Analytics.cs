/*
 * Keeps one persistent instance that starts a Flurry session with propertyID and logs named
 * events. Any later copy that appears in a loaded scene destroys itself.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class Analytics : MonoBehaviour {
    public static Analytics instance;
    public string propertyID = string.Empty;

    void Awake() {
        // A second copy arriving with a new scene is destroyed at once, so instance keeps pointing
        // at the first.
        if (instance) {
            DestroyImmediate(gameObject);
        } else {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }

    void Start() {
        FlurryAnalytics.startSession(propertyID, false);
    }

    public void LogEvent(string title) {
        Debug.Log("Flurry Analytics - Screen --> " + title);
        FlurryAnalytics.logEvent(title);
    }

    public void LogEvent(string title, string option) {
        Dictionary<string, string> eventDict = new Dictionary<string, string>();
        // The option becomes the only parameter key, with a fixed placeholder value; a null option
        // makes Dictionary.Add throw.
        eventDict.Add(option, "NOT_IDENTIFY");
        Debug.Log("Flurry Analytics - Screen --> " + title);
        FlurryAnalytics.logEvent(title, eventDict);
    }

    public void LogEvent(string title, string option, string comment) {
        Dictionary<string, string> eventDict = new Dictionary<string, string>();
        eventDict.Add(option, comment);
        Debug.Log("Flurry Analytics - Screen --> " + title + eventDict);
        FlurryAnalytics.logEvent(title, eventDict);
    }
}
