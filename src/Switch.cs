/*
 * Use flips On, tilts the button to plus or minus 13 degrees on x, and shows or hides Light to
 * match.
 */
using UnityEngine;

public class Switch : MonoBehaviour {
    public Transform Button;
    public GameObject Light;
    float OnAngle = 13;
    float OffAngle = -13;

    public bool On = true;

    public void Use() {
        On = !On;
        Vector3 rot = Button.localEulerAngles;
        rot.x = On ? OnAngle : OffAngle;
        Button.localEulerAngles = rot;
        Light.SetActive(On);
    }
}
