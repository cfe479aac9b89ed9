/*
 * Keeps a stack of up to four picked-up items parented to Hand, with only the top one active. Take
 * raycasts for a Takable, freezes its Root and pushes it; Throw and DeleteCurrent pop the top item
 * and reveal the one beneath it. MoveKeyForward swaps a key with a given code to the top.
 */
using System.Collections.Generic;
using UnityEngine;

public class TakeSensor : MonoBehaviour
{
    public Transform Hand;
    /// <summary>
    /// The last entry is the held, visible item; earlier entries are hidden.
    /// </summary>
    public List<Transform> _inventory = new List<Transform>();

    readonly float _ThrowForce = 10;

    public void Take()
    {
        RaycastHit hit;
        // Reach is 8 units; once the stack holds 4 items nothing more is taken.
        if (_inventory.Count < 4 && Physics.Raycast(transform.position, transform.forward, out hit, 8, LayerMask.GetMask("Takable", "Default"), QueryTriggerInteraction.Collide))
        {
            Debug.Log(hit.collider.gameObject.name);
            // The ray also stops on Default, so walls block pickups; only a first hit on the
            // Takable layer goes on.
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Takable"))
            {
                var obj = hit.collider.gameObject;
                Debug.Log(obj.name);
                var takeTrigger = obj.GetComponent<Takable>();
                // The hit collider belongs to a trigger object; its Root is the item that is
                // actually moved.
                var item = takeTrigger.Root.transform;
                item.GetComponent<Rigidbody>().isKinematic = true;
                foreach (var c in item.GetComponents<Collider>())
                {
                    c.enabled = false;
                }
                // Lets the item react, as Stone.Take does; missing receivers are ignored.
                item.SendMessage("Take", SendMessageOptions.DontRequireReceiver);
                // Hiding the trigger keeps the held item from being picked up again by later rays.
                takeTrigger.gameObject.SetActive(false);

                item.SetParent(Hand, true);
                item.localPosition = Vector3.zero;
                item.localRotation = Quaternion.identity;

                if (_inventory.Count > 0)
                {
                    var prevItem = _inventory[_inventory.Count - 1];
                    prevItem.gameObject.SetActive(false);
                }

                _inventory.Add(item);
            }
        }
    }

    public GameObject GetCurrentObject()
    {
        if (_inventory.Count == 0)
            return null;
        return _inventory[_inventory.Count - 1].gameObject;
    }

    public void MoveKeyForward(int code)
    {
        var current = GetCurrentObject();
        // Nothing happens if the held item isn't a key or already has the code; [key 1, stone, key
        // 2] with code 1 becomes [key 2, stone, key 1].
        if (current != null && current.GetComponent<Key>() != null && current.GetComponent<Key>().Code != code)
        {
            // The loop stops at the first matching key, so each item keeps one slot.
            for (int i = 0; i < _inventory.Count - 1; i++)
            {
                var obj = _inventory[i].gameObject;
                var key = obj.GetComponent<Key>();
                if (key != null && key.Code == code)
                {
                    _inventory[i] = current.transform;
                    _inventory[_inventory.Count - 1] = obj.transform;
                    break;
                }
            }
        }
    }

    public void Throw()
    {
        if (_inventory.Count > 0)
        {
            var obj = _inventory[_inventory.Count - 1];
            // The thrown item needs a child named Trigger carrying a Takable.
            var takeTrigger = obj.Find("Trigger").GetComponent<Takable>();
            takeTrigger.gameObject.SetActive(true);

            obj.GetComponent<Rigidbody>().isKinematic = false;
            // An impulse of 10 along the sensor's facing, applied once the body is no longer
            // kinematic.
            obj.GetComponent<Rigidbody>().AddForce(transform.forward * _ThrowForce, ForceMode.Impulse);
            obj.parent = null;
            foreach (var c in obj.GetComponents<Collider>())
            {
                c.enabled = true;
            }

            _inventory.RemoveAt(_inventory.Count - 1);
            if (_inventory.Count > 0)
            {
                var prevItem = _inventory[_inventory.Count - 1];
                prevItem.gameObject.SetActive(true);
            }
        }
    }

    public void DeleteCurrent()
    {
        if (_inventory.Count > 0)
        {
            var obj = _inventory[_inventory.Count - 1];
            DestroyImmediate(obj.gameObject);

            _inventory.RemoveAt(_inventory.Count - 1);
            if (_inventory.Count > 0)
            {
                var prevItem = _inventory[_inventory.Count - 1];
                prevItem.gameObject.SetActive(true);
            }
        }
    }
}
