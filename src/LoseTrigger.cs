/*
 * Receives trigger entries and takes no action on them.
 */
using UnityEngine;

public class LoseTrigger : MonoBehaviour {
    void OnTriggerEnter(Collider col){

    }
}
