/*
 * Plays neighbor voice clips through one shared audio source in response to dispatched events: a
 * spotted clip on a sighting, laughter on a catch, and a random pick from a list on a stop event.
 * Because they share the source, each new event cuts off the clip that was playing.
 */
using UnityEngine;

public class NeighborSounds : MonoBehaviour, IEventListener
{

    public AudioSource Source;
    public AudioClip NeighborLaughing;
    public AudioClip NeighborSpotted;
    public AudioClip[] NeighborStopSounds;

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler(EventID.SpottedByNeighbor, OnSpottedByNeighbor);
        EventDispatcher.Instance.AddEventHandler(EventID.PlayerCatched, OnPlayerCatched);
        EventDispatcher.Instance.AddEventHandler(EventID.NeighborStopSound, OnNeighborStop);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler(EventID.SpottedByNeighbor, OnSpottedByNeighbor);
        EventDispatcher.Instance.RemoveEventHandler(EventID.PlayerCatched, OnPlayerCatched);
        EventDispatcher.Instance.RemoveEventHandler(EventID.NeighborStopSound, OnNeighborStop);
    }

    void OnSpottedByNeighbor(System.EventArgs args)
    {
        Source.clip = NeighborSpotted;
        Source.Play();
    }

    void OnPlayerCatched(System.EventArgs args)
    {
        Source.clip = NeighborLaughing;
        Source.Play();
    }

    void OnNeighborStop(System.EventArgs args)
    {
        // Random.Range with int arguments excludes the upper bound, so with 3 clips the index is
        // 0, 1 or 2; the array needs at least one clip.
        Source.clip = NeighborStopSounds[Random.Range(0, NeighborStopSounds.Length)];
        Source.Play();
    }


    // Use this for initialization
    void Start()
    {
        AddEventHandlers();
    }


    void OnDestroy()
    {
        RemoveEventHandlers();
    }
}
