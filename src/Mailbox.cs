/*
 * Swings a mailbox lid on Root's local x between ClosedXAngle and OpenedXAngle over about half a
 * second. It toggles Opened and plays the matching clip, in the same way Drawer does for position.
 */
using System.Collections;
using UnityEngine;

public class Mailbox : MonoBehaviour {
    
    public bool Opened;
    public Transform Root;
    public float ClosedXAngle = 176;
    public float OpenedXAngle = 20;

    public AudioSource Source;

    public AudioClip OpenSound;
    public AudioClip CloseSound;

    public void Use() {
        Debug.Log("use mailbox");
        if (Opened) {
            StartCoroutine(Close());
        } else {
            StartCoroutine(Open());
        }
    }

    IEnumerator Open() {
        Source.clip = OpenSound;
        Source.Play();

        Opened = true;
        float t = 0;
        while (true) {
            // Only rot.x is carried forward; y and z become 0 when the rotation is rebuilt below.
            Vector3 rot = Root.transform.localRotation.eulerAngles;
            // Plain Lerp, not LerpAngle: from 176 to 20 the lid sweeps the 156 degrees through 90
            // rather than the 204 degrees the other way round.
            rot.x = Mathf.Lerp(ClosedXAngle, OpenedXAngle, t);
            // t advances at twice the frame time, so at 30 fps the swing finishes in about 15
            // frames.
            t += Time.deltaTime * 2;
            // The final frame snaps to the exact end angle.
            if (t >= 1) {
                rot.x = OpenedXAngle;
                Root.transform.localRotation = Quaternion.Euler(rot.x, 0, 0);
                break;
            }
            Debug.Log("t");
            Root.transform.localRotation = Quaternion.Euler(rot.x, 0, 0);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator Close() {
        Source.clip = CloseSound;
        Source.Play();

        Opened = false;

        float t = 0;
        while (true) {
            Vector3 rot = Root.transform.localRotation.eulerAngles;
            // Same path reversed, from 20 back up to 176.
            rot.x = Mathf.Lerp(OpenedXAngle, ClosedXAngle, t);
            t += Time.deltaTime * 2;
            if (t >= 1) {
                rot.x = ClosedXAngle;
                Root.transform.localRotation = Quaternion.Euler(rot.x, 0, 0);
                break;
            }
            Root.transform.localRotation = Quaternion.Euler(rot.x, 0, 0);
            yield return new WaitForEndOfFrame();
        }
    }
}
