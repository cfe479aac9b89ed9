/*
 * Carries the code that LockedDoor compares, and plays its own sound on each collision.
 */
using UnityEngine;

public class Key : MonoBehaviour {
    public int Code;
    private AudioSource fallSound;
    void Awake(){
        fallSound = GetComponent<AudioSource>();
    }
    void OnCollisionEnter(Collision collision){
        fallSound.Play();
    }
}
