using System;
using UnityEngine;

/// <summary>
/// Chase music starts on being spotted and stops when the player is caught or lost.
/// </summary>
public class ChaseMusic : MonoBehaviour, IEventListener
{

    public AudioSource Source;

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("spotted_by_neighbor", OnSpottedByEnemy);
        EventDispatcher.Instance.AddEventHandler("player_catched", OnPlayerCatched);
        EventDispatcher.Instance.AddEventHandler("lost_player", OnLostPlayer);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("spotted_by_neighbor", OnSpottedByEnemy);
        EventDispatcher.Instance.RemoveEventHandler("player_catched", OnPlayerCatched);
        EventDispatcher.Instance.RemoveEventHandler("lost_player", OnLostPlayer);
    }

    void OnSpottedByEnemy(EventArgs args)
    {
        // Play restarts the clip from the beginning each time the player is spotted again.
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
