/*
 * Pauses the Neighbour agent when it walks into this trigger beside an unlocked, closed door,
 * starts the door's opening coroutine, and resumes the agent after openingTimeMultiplier seconds.
 */
using UnityEngine;
using UnityEngine.AI;

public class AIDoorTrigger : MonoBehaviour {
    public LockedDoor door;
    private NavMeshAgent neighbour;

    void Awake() {
        neighbour = GameObject.FindGameObjectWithTag("Neighbour").GetComponent<NavMeshAgent>();
    }

    void OnTriggerEnter(Collider col) {
        if (!door.Locked && !door.open && col.CompareTag("Neighbour")) {
            neighbour.Stop();
            StartCoroutine(door.Open());
            Invoke("Resume", door.openingTimeMultiplier);
        }
    }

    void Resume() {
        neighbour.Resume();
    }
}
