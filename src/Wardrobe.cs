/*
 * Provides a hiding spot for the player. Use is ignored while a transition runs. Entering opens
 * the wardrobe, freezes the player's controller and collider, and dispatches PlayerInWardrobe; a
 * second later it moves and turns the player to PlayerPlace and closes. Exiting opens the
 * wardrobe, moves the player to PlayerOutsidePlace, and restores control a second later. Inside
 * picks which way the next Use goes. PlayerCatched clears Inside, and GameController's reset
 * re-enables the player.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Wardrobe : MonoBehaviour, IEventListener {
    public Transform PlayerPlace;
    public Transform PlayerOutsidePlace;
    public bool Inside;
    /// <summary>
    /// Set during Enter and Exit so that Use cannot start an overlapping transition.
    /// </summary>
    private bool _inProgress;

    public AudioSource Source;

    public AudioClip OpenSound;
    public AudioClip CloseSound;

    public Animator Animator;
    public Transform Character;
    float _speedOfRotation = 1;

    void Start() {
        AddEventHandlers();
    }

    void OnDestroy() {
        RemoveEventHandlers();
    }

    public void AddEventHandlers() {
        EventDispatcher.Instance.AddEventHandler(EventID.PlayerCatched, OnPlayerCatched);
    }

    public void RemoveEventHandlers() {
        EventDispatcher.Instance.RemoveEventHandler(EventID.PlayerCatched, OnPlayerCatched);
    }

    private void OnPlayerCatched(System.EventArgs args) {
        if (Inside) {
            Inside = false;
        }
    }

    public void Use() {
        Debug.Log("use wardrobe");
        if (_inProgress) {
            return;
        }
        if (Character == null) {
            // Looked up by name on first use when not assigned in the inspector.
            Character = GameObject.Find("Character").transform;
        }
        if (Inside) {
            StartCoroutine(Exit());
        } else {
            StartCoroutine(Enter());
        }
    }

    IEnumerator Enter() {
        _inProgress = true;
        Inside = true;

        Animator.Play("OpenAnimation");
        Source.PlayOneShot(OpenSound);

        Character.GetComponent<FirstPersonController>().enabled = false;
        Character.GetComponent<CharacterController>().enabled = false;
        // Movement and collision stay off until Exit or GameController's reset turns them back on.
        Character.GetComponent<CapsuleCollider>().enabled = false;

        EventDispatcher.Instance.Dispatch(EventID.PlayerInWardrobe);

        yield return new WaitForSeconds(1);

        StartCoroutine(MoveTowards(Character, PlayerPlace.position));
        StartCoroutine(RotateTowards(Character, PlayerPlace));

        Animator.Play("CloseAnimation");
        Source.PlayOneShot(CloseSound);

        // Cleared once the move and turn have started, not when they end; they keep running for
        // about another second.
        _inProgress = false;
    }

    IEnumerator Exit() {
        _inProgress = true;
        Inside = false;

        Animator.Play("OpenAnimation");
        Source.PlayOneShot(OpenSound);

        yield return new WaitForSeconds(1);

        StartCoroutine(MoveTowards(Character, PlayerOutsidePlace.position));
        StartCoroutine(RotateTowards(Character, PlayerOutsidePlace));

        Animator.Play("CloseAnimation");
        Source.PlayOneShot(CloseSound);

        yield return new WaitForSeconds(1);

        Character.GetComponent<FirstPersonController>().enabled = true;
        Character.GetComponent<CharacterController>().enabled = true;
        Character.GetComponent<CapsuleCollider>().enabled = true;

        _inProgress = false;
    }

    IEnumerator RotateTowards(Transform obj, Transform target) {
        Quaternion rotation = target.rotation;

        float t = 0;
        do {
            // Slerps from the current rotation with a growing t each frame, so the turn eases in
            // toward the target; with _speedOfRotation at 1 it takes about one second.
            obj.rotation = Quaternion.Slerp(obj.rotation, rotation, t);
            t += Time.deltaTime * _speedOfRotation;
            yield return new WaitForEndOfFrame();
        } while (t < 1);

        // Snaps to the exact target after the loop.
        obj.rotation = rotation;
    }

    IEnumerator MoveTowards(Transform obj, Vector3 position) {
        float t = 0;
        do {
            // The final assignment lands exactly on position.
            obj.position = Vector3.Lerp(obj.position, position, t);
            // A multiplier of 1 gives about one second; at 50 fps, t reaches 1 after 50 frames.
            t += Time.deltaTime * 1;
            yield return new WaitForEndOfFrame();
        } while (t < 1);

        obj.position = position;
    }
}
