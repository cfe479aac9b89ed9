/*
 * Activates the linked raven only on the first Take, using enabled as a once-only flag, and plays
 * its sound on every collision.
 */
using Prime31;
using UnityEngine;

public class Stone : MonoBehaviour
{
    public GameObject Raven;
    public AudioSource AudioSource;

    public void Take()
    {
        if (enabled)
        {
            Raven.SetActive(true);
            enabled = false;
            FlurryAnalytics.logEvent("Stone taken");
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        AudioSource.Play();
    }
}
