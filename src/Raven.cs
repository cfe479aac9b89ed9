/*
 * Spawns a key held frozen at PlaceForKey whenever the raven is enabled, and on a collision while
 * a key is held drops it with physics turned back on; each step logs an analytics event.
 */
using Prime31;
using UnityEngine;

public class Raven : MonoBehaviour
{
    public GameObject KeyPrefab;
    public Transform PlaceForKey;

    private void OnEnable()
    {
        var key = Instantiate(KeyPrefab);
        key.transform.parent = PlaceForKey;
        key.transform.localPosition = Vector3.zero;
        key.transform.localRotation = Quaternion.identity;
        // Kinematic with its collider off, so the key rides along without physics or being picked
        // up.
        key.GetComponent<Rigidbody>().isKinematic = true;
        key.GetComponent<Collider>().enabled = false;

        FlurryAnalytics.logEvent("raven enabled");
    }

    public void OnCollisionEnter(Collision collision)
    {
        Debug.Log("col");
        FlurryAnalytics.logEvent("raven collision");
        if (PlaceForKey.childCount > 0)
        {
            var key = PlaceForKey.GetChild(0);
            key.parent = null;
            key.GetComponent<Rigidbody>().isKinematic = false;
            key.GetComponent<Collider>().enabled = true;
            FlurryAnalytics.logEvent("raven drop");
        }
    }

}
