/*
 * Checks the player's take, throw and use actions on objects placed ahead along z. Each test sets
 * up Sensor, then calls Take.Take, Take.Throw or Use.Use and asserts on the inventory, the hand,
 * physics flags or the used object's state. Motion over time is checked after Run, for sliding
 * drawers, turning lids, doors and the wardrobe. The door tests also read the analytics lines
 * written to Log, and the key tests check which inventory key is used up.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class PlayerTests : World
{
    [Fact]
    public void TakeHoldsUpToFourItemsAndThrowGivesBackTheOneBefore()
    {
        Sensor();
        // Five items at z = 2 to 6; the inventory must hold the first four in the order taken,
        // nearest first.
        var items = Enumerable.Range(0, 5).Select(i => Item("Item" + i, 2 + i)).ToArray();
        for (int i = 0; i < 5; i++)
        {
            Take.Take();
        }
        Assert.Equal(items.Take(4).Select(i => i.transform), Take._inventory);
        // With four held, the fifth Take is refused and Item4 stays unparented.
        Assert.Null(items[4].transform.parent);
        // The last item taken is the held one: kinematic, collider off, Trigger child inactive.
        // The item before it is hidden.
        var held = items[3];
        Assert.Same(Take.Hand, held.transform.parent);
        Assert.Equal(Vector3.zero, held.transform.localPosition);
        Assert.True(held.GetComponent<Rigidbody>().isKinematic);
        Assert.False(held.GetComponent<Collider>().enabled);
        Assert.False(held.transform.Find("Trigger").gameObject.activeSelf);
        Assert.False(items[2].activeSelf);

        Take.Throw();
        Assert.Null(held.transform.parent);
        // The stub's AddForce adds the force straight to velocity, so the throw shows as (0, 0,
        // 10).
        Assert.Equal(new Vector3(0, 0, 10), held.GetComponent<Rigidbody>().velocity);
        Assert.True(held.GetComponent<Collider>().enabled && held.transform.Find("Trigger").gameObject.activeSelf);
        Assert.True(items[2].activeSelf);
        Run(0.2f);
        // In 0.2 s of falling, the thrown item must have travelled past z = 1.5.
        Assert.True(held.transform.position.z > 1.5f);
    }

    [Fact]
    public void NothingHeldThrowsNothingAndAWallBlocksTakeAndUse()
    {
        Sensor();
        // Throw with an empty inventory must do nothing.
        Take.Throw();
        // A radius-0.5 wall at z = 2 stands before the switch at z = 3 and the box at z = 4. Take
        // therefore gets nothing, and the switch stays On.
        var wall = Make("Wall", 0, 1, 2);
        AddCollider(wall, 0.5f);
        Item("Box", 4);
        var light = Usable("Switch", 3).AddComponent<Switch>();
        light.Button = light.transform;
        light.Light = Make("Light", 0, 3, 0);
        Take.Take();
        Use.Use();
        Assert.Empty(Take._inventory);
        Assert.True(light.On);
    }

    [Fact]
    public void UseSendsUseToTheUsableInFrontOnly()
    {
        Sensor();
        var tv = Usable("TV", 3);
        tv.AddComponent<AudioSource>();
        var television = tv.AddComponent<Television>();
        Use.Use();
        Assert.False(television.isOn);
        // The later two Uses must not reach the TV: at layer 0 it is outside the Usable layer, and
        // at x = 3 it is off the ray straight ahead. isOn therefore stays false.
        tv.layer = 0;
        Use.Use();
        tv.layer = LayerMask.NameToLayer("Usable");
        tv.transform.position = new Vector3(3, 1, 3);
        Use.Use();
        Assert.False(television.isOn);
    }

    [Fact]
    public void TelevisionUseStopsThenPlaysTheSound()
    {
        Sensor();
        var tv = Usable("TV", 3);
        var sound = tv.AddComponent<AudioSource>();
        tv.AddComponent<Television>();
        sound.Play();
        Use.Use();
        Assert.False(sound.isPlaying);
        Use.Use();
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void DrawerSlidesOpenAndShutWithItsSounds()
    {
        Sensor();
        var o = Usable("Drawer", 2);
        var drawer = o.AddComponent<Drawer>();
        drawer.Root = Make("Box", 0, 0, drawer.ClosedZ, o.transform).transform;
        drawer.Source = o.AddComponent<AudioSource>();
        drawer.OpenSound = new AudioClip();
        drawer.CloseSound = new AudioClip();
        Use.Use();
        Assert.Same(drawer.OpenSound, drawer.Source.clip);
        Run(0.2f);
        // After 0.2 s the drawer is partway, z between 1.2 and 1.9; by 0.6 s it is at OpenZ
        // exactly.
        Assert.InRange(drawer.Root.localPosition.z, 1.2f, 1.9f);
        Run(0.4f);
        Assert.Equal(drawer.OpenZ, drawer.Root.localPosition.z);
        Use.Use();
        Assert.Same(drawer.CloseSound, drawer.Source.clip);
        Run(0.6f);
        Assert.Equal(drawer.ClosedZ, drawer.Root.localPosition.z);
    }

    [Fact]
    public void MailboxTurnsOpenAndShutWithItsSounds()
    {
        Sensor();
        var o = Usable("Mailbox", 2);
        var mailbox = o.AddComponent<Mailbox>();
        mailbox.Root = Make("Lid", 0, 0, 0, o.transform).transform;
        mailbox.Root.localRotation = Quaternion.Euler(mailbox.ClosedXAngle, 0, 0);
        mailbox.Source = o.AddComponent<AudioSource>();
        mailbox.OpenSound = new AudioClip();
        mailbox.CloseSound = new AudioClip();
        Use.Use();
        Assert.Same(mailbox.OpenSound, mailbox.Source.clip);
        Run(0.2f);
        // At 0.2 s the lid is still turning; by 0.6 s it is exactly at OpenedXAngle.
        Assert.NotEqual(Quaternion.Euler(mailbox.OpenedXAngle, 0, 0), mailbox.Root.localRotation);
        Run(0.4f);
        Assert.Equal(Quaternion.Euler(mailbox.OpenedXAngle, 0, 0), mailbox.Root.localRotation);
        Use.Use();
        Assert.Same(mailbox.CloseSound, mailbox.Source.clip);
        Run(0.6f);
        Assert.Equal(Quaternion.Euler(mailbox.ClosedXAngle, 0, 0), mailbox.Root.localRotation);
    }

    [Fact]
    public void SwitchTiltsItsButtonAndTurnsTheLightOffAndOn()
    {
        Sensor();
        var light = Usable("Switch", 2).AddComponent<Switch>();
        light.Button = Make("Button", 0, 0, 0, light.transform).transform;
        light.Light = Make("Light", 0, 3, 0);
        Use.Use();
        Assert.False(light.On || light.Light.activeSelf);
        // 347 is -13 wrapped into 0 to 360, so off and on tilt the button 13 degrees either way.
        Assert.Equal(347, light.Button.localEulerAngles.x, 3);
        Use.Use();
        Assert.True(light.On && light.Light.activeSelf);
        Assert.Equal(13, light.Button.localEulerAngles.x, 3);
    }

    static GameObject KeyItem(int code, float z)
    {
        var key = Item("Key" + code, z);
        key.AddComponent<AudioSource>();
        key.AddComponent<Key>().Code = code;
        return key;
    }

    static LockedDoor Door()
    {
        var o = Usable("Door", 2);
        var door = o.AddComponent<LockedDoor>();
        door.Hinge = Make("Hinge", 0, 0, 0, o.transform).transform;
        door.Source = o.AddComponent<AudioSource>();
        door.NavMeshObstacle = o.AddComponent<NavMeshObstacle>();
        door.Locked = true;
        door.Code = 7;
        door.TAG = "front";
        door.OpenSound = new AudioClip();
        door.CloseSound = new AudioClip();
        door.LockedSound = new AudioClip();
        door.UnlockSound = new AudioClip();
        // One engine step before returning, so the door has stepped once before the first Use.
        Engine.Step(0.02f);
        return door;
    }

    [Fact]
    public void MatchingKeyUnlocksTheDoorWhichThenSwingsOpenAndShut()
    {
        Sensor();
        var door = Door();
        Assert.True(door.NavMeshObstacle.enabled);
        Use.Use();
        Assert.Same(door.LockedSound, door.Source.clip);
        Assert.Contains("Flurry: event door front locked at Level", Log);

        // A key with the wrong code, 3, leaves the door locked and logs a second locked event.
        var other = KeyItem(3, 3);
        Take.Take();
        Use.Use();
        Assert.True(door.Locked);
        Assert.Equal(2, Logged("door front locked at Level"));

        var key = KeyItem(7, 4);
        Take.Take();
        Use.Use();
        // key tests false because the used key object was destroyed, and only the wrong key
        // remains in the inventory.
        Assert.False(door.Locked || door.NavMeshObstacle.enabled || key);
        Assert.Equal(new[] { other.transform }, Take._inventory);
        Assert.Same(door.UnlockSound, door.Source.clip);
        Assert.Contains("Flurry: event door front unlocked at Level", Log);
        Run(1.1f);
        Assert.Equal(90, door.Hinge.localEulerAngles.y, 3);

        Use.Use();
        Assert.Same(door.CloseSound, door.Source.clip);
        Run(1.1f);
        // LerpAngle with t = 1 gives DeltaAngle(0, y), in -180 to 180, so a hinge at 360 also
        // compares as 0.
        Assert.Equal(0, Mathf.LerpAngle(0, door.Hinge.localEulerAngles.y, 1), 3);
        Use.Use();
        Assert.Same(door.OpenSound, door.Source.clip);
    }

    [Fact]
    public void MatchingKeyBehindAnotherKeyIsBroughtForwardOnce()
    {
        Sensor();
        var first = KeyItem(7, 3).transform;
        var second = KeyItem(7, 4).transform;
        var other = KeyItem(3, 5).transform;
        Take.Take();
        Take.Take();
        Take.Take();
        var door = Door();
        Use.Use();
        // Taken in order, the keys are first (7), second (7) and other (3). Use consumes first
        // only and leaves [other, second], with second active in the hand.
        Assert.False(door.Locked || first);
        Assert.Equal(new[] { other, second }, Take._inventory);
        Assert.True(second.gameObject.activeSelf);
    }

    [Fact]
    public void WardrobeHidesThePlayerAndLetsThemOut()
    {
        var character = Make("Character", 0, 0, 0);
        var controller = character.AddComponent<FirstPersonController>();
        var body = character.AddComponent<CharacterController>();
        var capsule = character.AddComponent<CapsuleCollider>();
        Sensor();
        // The Use object is parented to the character, so it travels with the character while
        // hiding.
        Use.transform.SetParent(character.transform, true);
        var o = Usable("Wardrobe", 2);
        var wardrobe = o.AddComponent<Wardrobe>();
        wardrobe.PlayerPlace = Make("Inside", 0, 0, 3.5f).transform;
        wardrobe.PlayerPlace.localRotation = Quaternion.Euler(0, 180, 0);
        wardrobe.PlayerOutsidePlace = Make("Outside", 0, 0, 0.5f).transform;
        wardrobe.Source = o.AddComponent<AudioSource>();
        wardrobe.Animator = o.AddComponent<Animator>();
        int hidden = 0;
        Action<EventArgs> onHidden = args => hidden++;
        EventDispatcher.Instance.AddEventHandler(EventID.PlayerInWardrobe, onHidden);
        Engine.Step(0.02f);

        Use.Use();
        Assert.False(controller.enabled || body.enabled || capsule.enabled);
        Assert.Equal(1, hidden);
        // A Use 0.5 s into hiding must not interrupt it; 2 s later the player is at PlayerPlace's
        // position and rotation.
        Run(0.5f);
        Use.Use();
        Run(2);
        Assert.True(wardrobe.Inside);
        Assert.Equal(wardrobe.PlayerPlace.position, character.transform.position);
        Assert.Equal(wardrobe.PlayerPlace.rotation, character.transform.rotation);

        Use.Use();
        Run(2.5f);
        Assert.False(wardrobe.Inside);
        Assert.Equal(wardrobe.PlayerOutsidePlace.position, character.transform.position);
        Assert.True(controller.enabled && body.enabled && capsule.enabled);

        // A catch dispatched right after a new Use must leave Inside false. The handler is then
        // removed so that it counts no later dispatches.
        Use.Use();
        EventDispatcher.Instance.Dispatch(EventID.PlayerCatched);
        Assert.False(wardrobe.Inside);
        EventDispatcher.Instance.RemoveEventHandler(EventID.PlayerInWardrobe, onHidden);
    }
}
