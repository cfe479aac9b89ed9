/*
 * Event arguments carrying a world position and an integer ID for dispatcher handlers.
 */
using System;
using UnityEngine;

public class PlaceEventArgs : EventArgs {
    public Vector3 Position;
    public int ID;

    public PlaceEventArgs(Vector3 position, int id){
        Position = position;
        ID = id;
    }
}
