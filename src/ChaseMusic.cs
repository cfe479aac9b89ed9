/*
 * Plays the chase track when the neighbor spots the player and stops it when the player is caught
 * or lost, driven only by dispatched events subscribed in Start and removed in OnDestroy.
 */
using System;
using UnityEngine;

public class ChaseMusic : MonoBehaviour, IEventListener
{

    public AudioSource Source;

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler(EventID.SpottedByNeighbor, OnSpottedByEnemy);
        EventDispatcher.Instance.AddEventHandler(EventID.PlayerCatched, OnPlayerCatched);
        EventDispatcher.Instance.AddEventHandler(EventID.LostPlayer, OnLostPlayer);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler(EventID.SpottedByNeighbor, OnSpottedByEnemy);
        EventDispatcher.Instance.RemoveEventHandler(EventID.PlayerCatched, OnPlayerCatched);
        EventDispatcher.Instance.RemoveEventHandler(EventID.LostPlayer, OnLostPlayer);
    }

    void OnSpottedByEnemy(EventArgs args)
    {
        // Play restarts the clip from its beginning, so each new sighting starts the track over.
        Source.Play();
    }

    void OnPlayerCatched(EventArgs args)
    {
        Source.Stop();
    }

    void OnLostPlayer(EventArgs args)
    {
        Source.Stop();
    }

    void Start()
    {
        AddEventHandlers();
    }


    void OnDestroy()
    {
        RemoveEventHandlers();
    }
}
