// Stand-in for the Adsetus ad SDK: no ad is served; it reports the key it is given and each ad asked
// for through Debug.Log.
using UnityEngine;

public static class Adsetus
{
    public static void Init(string key)
    {
        Debug.Log("Adsetus: key " + key);
    }

    public static void ShowAd()
    {
        Debug.Log("Adsetus: ad shown");
    }
}
