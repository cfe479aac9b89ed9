/*
 * Logs a finish event on start; RateGame opens this app's store page by its identifier and logs
 * that.
 */
using Prime31;
using UnityEngine;

public class EndGame : MonoBehaviour {
    void Start() {
        FlurryAnalytics.logEvent("Game - Finish");
    }

    public void RateGame() {
        Application.OpenURL("https://play.google.com/store/apps/details?id="+Application.identifier);
        FlurryAnalytics.logEvent("rate - rate");
    }
}
