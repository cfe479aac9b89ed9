/*
 * Provides one process-wide publish/subscribe hub keyed by event-name strings. Handlers for a name
 * are combined into one multicast Action. Dispatch invokes them synchronously on the caller's
 * thread with the given arguments.
 */
using System;
using System.Collections.Generic;

public class EventDispatcher {
    static EventDispatcher _instance;
    private Dictionary<string, Action<EventArgs>> _registeredEvents = new Dictionary<string, Action<EventArgs>>();

    public static EventDispatcher Instance {
        get {
            // Created on first access and then kept in the static field, so it outlives scene
            // loads.
            if (_instance == null) {
                _instance = new EventDispatcher();
            }
            return _instance;
        }
    }

    public void Dispatch(string eventName, EventArgs args) {
        // Unknown names are ignored, as are names whose handlers were all removed and whose
        // delegate is therefore null.
        if (_registeredEvents.ContainsKey(eventName) && _registeredEvents[eventName] != null) {
            _registeredEvents[eventName](args);
        }
    }

    public void Dispatch(string eventName) {
        Dispatch(eventName, EventArgs.Empty);
    }

    public void AddEventHandler(string eventName, Action<EventArgs> action) {
        if (_registeredEvents.ContainsKey(eventName)) {
            // Adding the same handler twice makes it run twice for each dispatch.
            _registeredEvents[eventName] = _registeredEvents[eventName] + action;
        } else {
            _registeredEvents.Add(eventName, action);
        }
    }

    public void RemoveEventHandler(string eventName, Action<EventArgs> action) {
        if (_registeredEvents.ContainsKey(eventName)) {
            // Removing the last handler leaves a null entry in the dictionary, which Dispatch
            // checks for.
            _registeredEvents[eventName] = _registeredEvents[eventName] - action;
        }
    }
}
