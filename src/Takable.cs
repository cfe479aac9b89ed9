/*
 * Holds a Root transform reference; the component has no behaviour of its own.
 */
using UnityEngine;

public class Takable : MonoBehaviour {
    public Transform Root;
}
