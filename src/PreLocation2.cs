/*
 * Shows an interstitial screen before Location2. It logs a Flurry event after half a second and
 * shows the tap prompt after six seconds. After that, the first click or tap loads Location2.
 */
using System.Collections;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreLocation2 : MonoBehaviour {
    public GameObject TapToContinue;
    bool locked = true;

    void Start() {
        StartCoroutine(DelayedStart());
        StartCoroutine(DelayedShowAd());
        StartCoroutine(DelayedNextScene());
    }

    void Update() {
        if (!locked && Input.GetMouseButtonDown(0)) {
            SceneManager.LoadScene("Location2");
            // Relocking stops further clicks from calling LoadScene again before the scene switch
            // completes.
            locked = true;
        }
    }

    IEnumerator DelayedStart() {
        yield return new WaitForSeconds(0.5f);
        FlurryAnalytics.logEvent("pre location2");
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
