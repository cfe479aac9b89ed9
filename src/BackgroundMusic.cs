/*
 * Plays ambient music only while the object named Character is inside this trigger zone, starting
 * it on the first entry, resuming it on later entries and pausing it on exit. A neighbor sighting
 * pauses it and switches off the component and its collider until LostPlayer arrives.
 */
using System;
using UnityEngine;

public class BackgroundMusic : MonoBehaviour, IEventListener
{
    public AudioSource Source;

    /// <summary>
    /// Set on first entry so later entries resume from the paused position instead of restarting
    /// the clip.
    /// </summary>
    bool started;

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler(EventID.SpottedByNeighbor, OnSpottedByNeighbor);
        EventDispatcher.Instance.AddEventHandler(EventID.LostPlayer, OnLostPlayer);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler(EventID.SpottedByNeighbor, OnSpottedByNeighbor);
        EventDispatcher.Instance.RemoveEventHandler(EventID.LostPlayer, OnLostPlayer);
    }

    // Use this for initialization
    void Start ()
    {
        AddEventHandlers();
    }


    void OnDestroy()
    {
        RemoveEventHandlers();
    }

    void OnSpottedByNeighbor(EventArgs args)
    {
        Source.Pause();
        enabled = false;
        // Turning the collider off keeps trigger entries from resuming the music during a chase.
        GetComponent<Collider>().enabled = false;
    }

    void OnLostPlayer(EventArgs args)
    {
        enabled = true;
        GetComponent<Collider>().enabled = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Character")
        {
            if (!started)
            {
                started = true;
                Source.Play();
            }
            else
            {
                Source.UnPause();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == "Character")
        {
            Source.Pause();
        }
    }
}
