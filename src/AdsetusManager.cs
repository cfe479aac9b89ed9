/*
 * Initializes the Adsetus SDK with the inspector key during Awake.
 */
using UnityEngine;

public class AdsetusManager : MonoBehaviour {
	public string _adsetKey = "YOUR_ADSETUS_KEY";
   
    void Awake () {
		Adsetus.Init(_adsetKey);
	}
   
    void Start () {
	}
}
