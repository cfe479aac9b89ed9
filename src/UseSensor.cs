/*
 * Casts an 8-unit ray along this transform's facing and, if the first hit is on the Usable layer,
 * sends it Use with the TakeSensor so the target can check the held item.
 */
using UnityEngine;

public class UseSensor : MonoBehaviour
{
    public TakeSensor TakeSensor;
    
    public void Use()
    {
        Debug.Log("use sensor");
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, 8, LayerMask.GetMask("Usable", "Default"), QueryTriggerInteraction.Collide))
        {
            Debug.Log(hit.collider.gameObject.name);
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Usable"))
            {
                var obj = hit.collider.gameObject;
                obj.SendMessage("Use", TakeSensor, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
