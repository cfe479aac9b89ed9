/*
 * Pauses the Neighbour agent for time seconds when it enters this trigger and dispatches
 * NeighborStopSound to listeners, then resumes the agent through Invoke.
 */
using UnityEngine;
using UnityEngine.AI;

public class AIPointOfInterest : MonoBehaviour {
    private NavMeshAgent _neighbour;
    public float time = 2f;

    void Awake() {
        _neighbour = GameObject.FindGameObjectWithTag("Neighbour").GetComponent<NavMeshAgent>();
    }

    void OnTriggerEnter(Collider col) {
        if (col.CompareTag("Neighbour")) {
            _neighbour.Stop();
            EventDispatcher.Instance.Dispatch(EventID.NeighborStopSound);
            Invoke("Resume", time);
        }
    }

    void Resume() {
        _neighbour.Resume();
    }
}
