/*
 * Use stops the AudioSource if isOn and otherwise plays it, then flips isOn, which starts true.
 */
using UnityEngine;

public class Television : MonoBehaviour {
    public bool isOn = true;
    private AudioSource tvSound;

    void Awake(){
        tvSound = GetComponent<AudioSource>();
    }

    public void Use() {
        if (isOn) {
            tvSound.Stop();
        }
        else {
            tvSound.Play();
        }
        isOn = !isOn;
    }
}
