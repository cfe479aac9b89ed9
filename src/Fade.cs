/*
 * Drives a full-screen black Image's alpha in response to dispatcher events. StartFadeOut ramps
 * alpha from 0 to 1, and StartFadeIn ramps it from 1 to 0, each over about one second of frame
 * time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour, IEventListener {
    public Image Image;

    /// <summary>
    /// Registering event
    /// </summary>
    public void AddEventHandlers() {
        EventDispatcher.Instance.AddEventHandler(EventID.StartFadeIn, OnFadeInStarted);
        EventDispatcher.Instance.AddEventHandler(EventID.StartFadeOut, OnFadeOutStarted);
    }

    /// <summary>
    /// Unregistering event
    /// </summary>
    public void RemoveEventHandlers() {
        EventDispatcher.Instance.RemoveEventHandler(EventID.StartFadeIn, OnFadeInStarted);
        EventDispatcher.Instance.RemoveEventHandler(EventID.StartFadeOut, OnFadeOutStarted);
    }

    void Start() {
        // Subscribing in Start and unsubscribing in OnDestroy stops the dispatcher, which outlives
        // scenes, from calling into a destroyed component.
        AddEventHandlers();
    }

    void OnDestroy() {
        RemoveEventHandlers();
    }

    private void OnFadeInStarted(System.EventArgs args) {
        // Each event starts a new coroutine, and an earlier fade still running is not stopped, so
        // both would write the colour each frame.
        StartCoroutine(StartFadeIn());
    }

    private void OnFadeOutStarted(System.EventArgs args) {
        StartCoroutine(StartFadeOut());
    }

    private IEnumerator StartFadeIn() {
        float t = 1;
        // The loop ends on the frame t reaches 0 or below, and that frame's value is still
        // written.
        while (t > 0) {
            t -= Time.deltaTime;
            Image.color = new Color(0, 0, 0, t);
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator StartFadeOut() {
        float t = 0;
        while (t < 1) {
            t += Time.deltaTime;
            Image.color = new Color(0, 0, 0, t);
            yield return new WaitForEndOfFrame();
        }
    }
}
