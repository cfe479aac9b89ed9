/*
 * Entering the note's trigger spawns a stone and a raven at their placeholders and links them, so
 * taking the stone activates the raven, which then holds a key.
 */
using Prime31;
using UnityEngine;

public class SecondNote : MonoBehaviour
{
    public Collider TriggerCollider;
    public GameObject StonePrefab;
    public GameObject RavenPrefab;
    public Transform PlaceForStone;
    public Transform PlaceForRaven;

    public void OnTriggerEnter(Collider other)
    {
        // Switched off at once so later entries spawn nothing more.
        TriggerCollider.enabled = false;

        var newStone = Instantiate(StonePrefab, PlaceForStone);
        newStone.transform.localPosition = Vector3.zero;
        newStone.transform.localRotation = Quaternion.identity;

        var newRaven = Instantiate(RavenPrefab, PlaceForRaven);
        newRaven.transform.localPosition = Vector3.zero;
        newRaven.transform.localRotation = Quaternion.identity;

        newStone.GetComponent<Stone>().Raven = newRaven;

        FlurryAnalytics.logEvent("note watched");
    }
}
