/*
 * Shows the opening screen. It logs the start event after half a second and enables TapToContinue
 * after six seconds. From then on, the first click loads the Menu scene.
 */
using System.Collections;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartSession : MonoBehaviour {
    public GameObject TapToContinue;
    /// <summary>
    /// Blocks input until DelayedNextScene clears it.
    /// </summary>
    bool locked = true;

    void Start() {
        StartCoroutine(DelayedStart());
        StartCoroutine(DelayedNextScene());
    }

    void Update() {
        if (!locked && Input.GetMouseButtonDown(0)) {
            SceneManager.LoadScene("Menu");
            // Relocking stops repeat clicks from requesting the load again.
            locked = true;
        }
    }

    IEnumerator DelayedStart() {
        yield return new WaitForSeconds(0.5f);
        FlurryAnalytics.logEvent("start - start");
    }

    IEnumerator DelayedShowAd() {
        yield return new WaitForSeconds(3);
    }

    IEnumerator DelayedNextScene() {
        yield return new WaitForSeconds(6);
        locked = false;
        TapToContinue.SetActive(true);
    }
}
