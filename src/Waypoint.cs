/*
 * Empty marker whose position serves as a neighbor patrol target.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
}
