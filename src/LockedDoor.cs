/*
 * Swings a door's Hinge between ClosedAngle and OpenAngle, and the door may be locked. Use, given
 * the player's TakeSensor, first tries to unlock with a held Key whose Code matches. It then
 * either plays the locked sound or toggles the door open or closed. AIDoorTrigger calls Open
 * directly. When a NavMeshObstacle is set, it is enabled only while the door is locked.
 */
using System.Collections;
using Prime31;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class LockedDoor : MonoBehaviour {
    public Transform Hinge;

    public float ClosedAngle;
    public float OpenAngle = 90;
    public bool open;

    public bool Locked;
    public NavMeshObstacle NavMeshObstacle;
    public int Code;
    public string TAG = "default";

    public AudioSource Source;

    public AudioClip OpenSound;
    public AudioClip CloseSound;
    public AudioClip LockedSound;
    public AudioClip UnlockSound;

    public float openingTimeMultiplier = 1f;

    void Start() {
        if (NavMeshObstacle) {
            // Syncs the obstacle with the inspector's Locked flag at start.
            NavMeshObstacle.enabled = Locked;
        }
    }

    public void Use(TakeSensor takeSensor) {
        bool unlock = false;
        if (Locked) {
            // The sensor is asked for its current object after this call; only a Key with the same
            // Code unlocks the door.
            takeSensor.MoveKeyForward(Code);
            GameObject currentObject = takeSensor.GetCurrentObject();
            if (currentObject != null) {
                Key key = currentObject.GetComponent<Key>();
                if (key != null && key.Code == Code) {
                    Unlock();
                    Source.clip = UnlockSound;
                    Source.Play();
                    FlurryAnalytics.logEvent("door " + TAG + " unlocked at " + SceneManager.GetActiveScene().name);
                    unlock = true;
                    takeSensor.DeleteCurrent();
                }
            }
        }
        // Locked is read again here, so a door just unlocked in this Use falls through to the
        // opening branch.
        if (Locked) {
            Source.clip = LockedSound;
            Source.Play();
            FlurryAnalytics.logEvent("door " + TAG + " locked at " + SceneManager.GetActiveScene().name);
        } else {
            Source.clip = open ? CloseSound : OpenSound;
            if (unlock) {
                // After an unlock, the unlock clip replaces the open clip, so only one sound
                // plays.
                Source.clip = UnlockSound;
            }
            Source.Play();
            StartCoroutine(Open());
        }
    }

    public IEnumerator Open() {
        // open flips before the animation, so each call reverses direction; a call mid-swing
        // starts a second coroutine alongside the first.
        open = !open;
        float t = 0f;
        while (t < openingTimeMultiplier) {
            Vector3 rot = Hinge.transform.localEulerAngles;
            t += Time.deltaTime;
            // t / openingTimeMultiplier runs from 0 to 1, so the swing lasts openingTimeMultiplier
            // seconds. With 1 at 60 fps, each frame covers about 1/60 of the arc. LerpAngle clamps
            // a final ratio above 1, so the hinge lands on the end angle.
            rot.y = open ? Mathf.LerpAngle(ClosedAngle, OpenAngle, t / openingTimeMultiplier) : Mathf.LerpAngle(OpenAngle, ClosedAngle, t / openingTimeMultiplier);
            Hinge.transform.localEulerAngles = rot;
            yield return new WaitForEndOfFrame();
        }
    }

    public void Unlock() {
        Locked = false;
        if (NavMeshObstacle) {
            NavMeshObstacle.enabled = false;
        }
    }

    public void Lock() {
        Locked = true;
        if (NavMeshObstacle) {
            NavMeshObstacle.enabled = true;
        }
    }
}
