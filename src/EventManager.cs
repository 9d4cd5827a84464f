using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises events by name. It lives on the scene's EventManager object, so the listeners belong to the
/// loaded scene and go with it when another scene loads.
/// </summary>
public class EventManager : MonoBehaviour
{
    private readonly Dictionary<string, UnityEvent> _events = new Dictionary<string, UnityEvent>();
    private static EventManager _instance;

    private static EventManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EventManager>();
            }
            return _instance;
        }
    }

    public static void StartListening(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent;
        if (!Instance._events.TryGetValue(eventName, out thisEvent))
        {
            thisEvent = new UnityEvent();
            Instance._events.Add(eventName, thisEvent);
        }
        thisEvent.AddListener(listener);
    }

    public static void TriggerEvent(string eventName)
    {
        UnityEvent thisEvent;
        if (Instance._events.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
