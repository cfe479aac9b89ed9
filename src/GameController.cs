/*
 * Resets the round after the Neighbour catches the player. On PlayerCatched it waits, fades the
 * screen out through the dispatcher, moves the player back and resets the Neighbour. It then
 * re-enables the player's movement components and fades back in.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class GameController : MonoBehaviour, IEventListener {
    public Transform PlayerResetPosition;
    public Transform Player;
    public NeighbourMovementsController Neighbor;

    /// <summary>
    /// Registering event
    /// </summary>
    public void AddEventHandlers() {
        EventDispatcher.Instance.AddEventHandler(EventID.PlayerCatched, OnPlayerCatched);
    }

    /// <summary>
    /// Unregistering event
    /// </summary>
    public void RemoveEventHandlers() {
        EventDispatcher.Instance.RemoveEventHandler(EventID.PlayerCatched, OnPlayerCatched);
    }

    void Start() {
        AddEventHandlers();
    }

    void OnDestroy() {
        RemoveEventHandlers();
    }

    /// <summary>
    /// Reset the player position, neighbor position and others game states
    /// </summary>
    private void OnPlayerCatched(System.EventArgs args) {
        StartCoroutine(ResetGameRoutine());
    }

    private IEnumerator ResetGameRoutine() {
        // The first two seconds come before the fade starts, and two more give it time to finish;
        // Fade's ramp takes about one second, so the move happens behind a black screen.
        yield return new WaitForSeconds(2);
        EventDispatcher.Instance.Dispatch(EventID.StartFadeOut);
        yield return new WaitForSeconds(2);
        Player.position = PlayerResetPosition.position;
        Neighbor.Reset();

        // Wardrobe turns these components off when the player hides, and its catch handler only
        // clears Inside, so this reset is what restores player control.
        Player.GetComponent<CharacterController>().enabled=true;
        Player.GetComponent<FirstPersonController>().enabled = true;
        Player.GetComponent<CapsuleCollider>().enabled=true;
        EventDispatcher.Instance.Dispatch(EventID.StartFadeIn);
    }
}
