/*
 * Slides a drawer's Root along local z between ClosedZ and OpenZ over about half a second,
 * toggling Opened and playing the matching clip.
 */
using System.Collections;
using UnityEngine;

public class Drawer : MonoBehaviour {
    public bool Opened;

    public Transform Root;
    public float ClosedZ = 1.03f;
    public float OpenZ = 2f;

    public AudioSource Source;

    public AudioClip OpenSound;
    public AudioClip CloseSound;

    public void Use() {
        Debug.Log("use drawer");
        if (Opened) {
            StartCoroutine(Close());
        } else {
            StartCoroutine(Open());
        }
    }

    IEnumerator Open() {
        Source.clip = OpenSound;
        Source.Play();

        // Opened flips when the slide starts, so a second Use mid-slide starts the opposite
        // coroutine while this one is still running.
        Opened = true;
        float t = 0;
        while (true) {
            Vector3 pos = Root.transform.localPosition;
            pos.z = Mathf.Lerp(ClosedZ, OpenZ, t);
            // t grows by twice the frame time, so the slide takes about 0.5 s; at 60 fps it rises
            // about 0.033 per frame and reaches 1 after 30 frames.
            t += Time.deltaTime * 2;
            // The last step writes OpenZ exactly rather than a lerp at the previous t.
            if (t >= 1) {
                pos.z = OpenZ;
                Root.transform.localPosition = pos;
                break;
            } else {
                Root.transform.localPosition = pos;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator Close() {
        Source.clip = CloseSound;
        Source.Play();

        Opened = false;

        float t = 0;
        while (true) {
            Vector3 pos = Root.transform.localPosition;
            // Mirrors Open with the endpoints swapped.
            pos.z = Mathf.Lerp(OpenZ, ClosedZ, t);
            t += Time.deltaTime * 2;
            if (t >= 1) {
                pos.z = ClosedZ;
                Root.transform.localPosition = pos;
                break;
            } else {
                Root.transform.localPosition = pos;
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
