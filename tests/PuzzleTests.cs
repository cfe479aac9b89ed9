/*
 * A single scenario test builds inactive templates for a key, a stone and a raven, wires them into
 * a note trigger, and walks a character into it so the note places copies of the stone and raven.
 * It then takes and throws the stone with the camera sensors from World.Sensor and checks that the
 * raven drops a key copy. Finally it takes the stone again and checks the events that are logged.
 * Each stage reads objects created by the one before, so the steps must run in this order.
 */
using UnityEngine;
using Xunit;

public class PuzzleTests : World
{
    [Fact]
    public void NoteStoneAndRavenDropTheKey()
    {
        Sensor();
        var prefabs = Make("Prefabs", 0, 0, 0);
        // Deactivating the root keeps every template under it inactive in the hierarchy, so only
        // the copies placed by the note are live.
        prefabs.SetActive(false);
        var key = Make("Key", 0, 0, 0, prefabs.transform);
        key.AddComponent<Rigidbody>();
        AddCollider(key, 0.1f);
        var keySound = key.AddComponent<AudioSource>();
        key.AddComponent<Key>();
        var stone = Item("Stone", 0, prefabs.transform).AddComponent<Stone>();
        stone.AudioSource = stone.gameObject.AddComponent<AudioSource>();
        var raven = Make("Raven", 0, 0, 0, prefabs.transform);
        raven.SetActive(false);
        AddCollider(raven, 0.5f);
        var carrier = raven.AddComponent<Raven>();
        carrier.KeyPrefab = key;
        carrier.PlaceForKey = Make("Claws", 0, -0.3f, 0, raven.transform).transform;

        var note = Make("Note", 0, 0, -5).AddComponent<SecondNote>();
        note.TriggerCollider = AddCollider(note.gameObject, 1, true);
        note.StonePrefab = stone.gameObject;
        note.RavenPrefab = raven;
        note.PlaceForStone = Make("Shelf", 0, 1, 2).transform;
        note.PlaceForRaven = Make("Perch", 0, 0.8f, 3).transform;
        var walker = Make("Character", 0, 0, -10);
        AddCollider(walker, 0.5f);
        Engine.Step(0.02f);
        // The walker enters the note's radius-1 trigger at z -5, leaves at -10 and enters again,
        // yet exactly one stone, one raven and one watched event are expected.
        foreach (var z in new[] { -5, -10, -5 })
        {
            walker.transform.position = new Vector3(0, 0, z);
            Engine.Step(0.02f);
        }
        var newStone = note.PlaceForStone.GetChild(0).GetComponent<Stone>();
        var newRaven = note.PlaceForRaven.GetChild(0).gameObject;
        Assert.Equal(1, note.PlaceForStone.childCount);
        Assert.Equal(1, note.PlaceForRaven.childCount);
        Assert.Equal(1, Logged("Flurry: event note watched"));
        Assert.Same(newRaven, newStone.Raven);
        Assert.False(newRaven.activeSelf);

        // Taking the stone should activate the raven with a key copy under its claws, held
        // kinematic with its collider off.
        Take.Take();
        var claws = newRaven.GetComponent<Raven>().PlaceForKey;
        Assert.True(newRaven.activeSelf);
        Assert.Same(newRaven.transform, claws.parent);
        var newKey = claws.GetChild(0).gameObject;
        Assert.True(newKey.GetComponent<Rigidbody>().isKinematic);
        Assert.False(newKey.GetComponent<Collider>().enabled);

        // Run(1) is 50 steps of 0.02 s. The test expects the key copy to be released, land at y 0
        // and play its own sound, while the template's sound stays silent.
        Take.Throw();
        Run(1);
        Assert.True(newStone.AudioSource.isPlaying);
        Assert.Equal(0, claws.childCount);
        Assert.Null(newKey.transform.parent);
        Assert.Equal(0, newKey.transform.position.y);
        Assert.True(newKey.GetComponent<AudioSource>().isPlaying);
        Assert.False(keySound.isPlaying);
        Assert.Equal(1, Logged("raven drop"));
        Assert.Equal(2, Logged("raven collision"));

        // Putting the stone at (0, 1, 2), straight ahead of the camera at (0, 1, 0) along z,
        // brings it back in reach for a second take.
        newStone.transform.position = new Vector3(0, 1, 2);
        Take.Take();
        Assert.Equal(1, Logged("Flurry: event Stone taken"));
        Assert.Equal(1, Logged("Flurry: event raven enabled"));
    }
}
