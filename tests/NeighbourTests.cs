/*
 * Drives the neighbour AI with engine steps. Level builds a player, a neighbour with agent,
 * animator and controller, and three waypoints, one of them sealed by an obstacle. It also records
 * each chase event name into events in dispatch order. Tests advance time with Run or Engine.Step,
 * then assert on the agent's destination and speed, the Running flag, the recorded events, and
 * area music being muted during a chase. WalkingNeighbour and DoorOnTheWay build a bare agent for
 * the door-trigger and point-of-interest tests, and the last tests dispatch chase events straight
 * to the music and voice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class NeighbourTests : World
{
    GameObject character;
    NeighbourMovementsController neighbour;
    NavMeshAgent agent;
    Animator animator;
    /// <summary>
    /// Tests compare the whole list in order, so an event raised twice or out of order fails them.
    /// </summary>
    readonly List<string> events = new List<string>();

    /// <summary>
    /// The player at (0, 2, z), and the neighbour at the origin looking along z, with waypoints at
    /// x = -10 and -20 on the line z = -10, and one at x = 20 inside an obstacle.
    /// </summary>
    void Level(float playerZ)
    {
        character = Make("Character", 0, 2, playerZ);
        character.tag = "Player";
        character.layer = LayerMask.NameToLayer("Player");
        character.AddComponent<FirstPersonController>();
        character.AddComponent<CharacterController>().radius = 1.2f;
        character.AddComponent<CapsuleCollider>().radius = 0.3f;
        var o = Make("Neighbour", 0, 0, 0);
        o.tag = "Neighbour";
        AddCollider(o, 1, true);
        agent = o.AddComponent<NavMeshAgent>();
        animator = o.AddComponent<Animator>();
        neighbour = o.AddComponent<NeighbourMovementsController>();
        neighbour.waypointsRoot = Make("Waypoints", 0, 0, 0).transform;
        Make("A", -10, 0, -10, neighbour.waypointsRoot).AddComponent<Waypoint>();
        Make("B", -20, 0, -10, neighbour.waypointsRoot).AddComponent<Waypoint>();
        // C lies at the centre of the radius-1 obstacle at x = 20, so after a chase only A and B
        // may be chosen.
        Make("C", 20, 0, 0, neighbour.waypointsRoot).AddComponent<Waypoint>();
        Make("Locked room", 20, 0, 0).AddComponent<NavMeshObstacle>().radius = 1;
        foreach (var name in new[] { EventID.SpottedByNeighbor, EventID.LostPlayer, EventID.PlayerCatched })
        {
            // Each foreach pass has its own name variable, so each lambda records its own event
            // ID.
            EventDispatcher.Instance.AddEventHandler(name, args => events.Add(name));
        }
    }

    /// <summary>
    /// Out of range, the chase ends once the neighbour reaches where it last ran to.
    /// </summary>
    void Lose()
    {
        // z = 300 is thirty times the player's starting distance of 10.
        character.transform.position = new Vector3(0, 2, 300);
        Run(2.5f);
    }

    [Fact]
    public void AfterLosingThePlayerTheNeighbourWalksBetweenReachableWaypoints()
    {
        Level(10);
        // 0.2 s lets the neighbour spot the player, who is 10 ahead on its z axis, before the
        // player is moved away.
        Run(0.2f);
        Lose();
        var visited = new HashSet<float>();
        float fastest = 0;
        // The loop gives 1000 steps of 0.02 s, 20 s of patrol. Every destination x is collected,
        // and the peak animator Speed must equal WalkSpeed to 3 decimals, so it never reaches
        // RunSpeed.
        for (int i = 0; i < 1000; i++)
        {
            Engine.Step(0.02f);
            Assert.NotEqual(20, agent.destination.x);
            visited.Add(agent.destination.x);
            fastest = Math.Max(fastest, animator.GetFloat("Speed"));
        }
        // Both reachable waypoints must be visited, and x = 20 is never targeted, as asserted on
        // each step.
        Assert.Equal(new HashSet<float> { -10, -20 }, visited);
        Assert.Equal(neighbour.WalkSpeed, agent.speed);
        Assert.Equal(neighbour.WalkSpeed, fastest, 3);
    }

    [Fact]
    public void PlayerStraightAheadIsChasedUntilOutOfRange()
    {
        var area = Make("Area", 0, 0, 0);
        // This radius-20 area contains both the neighbour and the player, so it is the music that
        // the chase must disable together with its collider.
        var bounds = AddCollider(area, 20, true);
        var music = area.AddComponent<BackgroundMusic>();
        music.Source = area.AddComponent<AudioSource>();
        Level(10);
        Run(0.2f);
        Assert.True(neighbour.IsRunning && animator.GetBool("Running"));
        Assert.Equal(neighbour.RunSpeed, agent.speed);
        // While running, the destination is the player's exact current position.
        Assert.Equal(character.transform.position, agent.destination);
        Assert.Equal(new[] { EventID.SpottedByNeighbor }, events);
        Assert.False(music.enabled || bounds.enabled);

        Lose();
        Assert.False(neighbour.IsRunning || animator.GetBool("Running"));
        Assert.Equal(new[] { EventID.SpottedByNeighbor, EventID.LostPlayer }, events);
        Assert.Equal(neighbour.WalkSpeed, agent.speed);
        Assert.True(music.enabled && bounds.enabled);
    }

    [Fact]
    public void ChasedPlayerWhoCannotBeReachedIsLost()
    {
        Level(10);
        Run(0.2f);
        // A door obstacle halfway, at z = 5, cuts the path to the player at z = 10; within 0.2 s
        // the chase must end with LostPlayer.
        Make("Locked door", 0, 0, 5).AddComponent<NavMeshObstacle>();
        Run(0.2f);
        Assert.False(neighbour.IsRunning);
        Assert.Equal(new[] { EventID.SpottedByNeighbor, EventID.LostPlayer }, events);
    }

    [Fact]
    public void PlayerBehindAWallOrBeyondTheRangeIsNotSeen()
    {
        Level(10);
        // The first half puts a wall in the scene; Engine.Clear then rebuilds the level without it
        // and with a range of 9, below the player's distance of 10.
        AddCollider(Make("Wall", 0, 3, 5), 0.5f);
        Run(0.5f);
        Engine.Clear();
        Level(10);
        neighbour.maxDistanceToTriggerOnPlayer = 9;
        Run(0.5f);
        Assert.False(neighbour.IsRunning);
        // events is never cleared between the halves, so this also checks that the wall half
        // raised nothing.
        Assert.Empty(events);
    }

    [Fact]
    public void HidingInAWardrobeEndsTheChase()
    {
        Level(10);
        Run(0.2f);
        var wardrobe = Make("Wardrobe", 5, 0, 10).AddComponent<Wardrobe>();
        // Both hiding places are the wardrobe's own transform at (5, 0, 10).
        wardrobe.PlayerPlace = wardrobe.PlayerOutsidePlace = wardrobe.transform;
        wardrobe.Source = wardrobe.gameObject.AddComponent<AudioSource>();
        wardrobe.Animator = wardrobe.gameObject.AddComponent<Animator>();
        // Use is called on the wardrobe directly, with no sensor, so the hiding starts at once.
        wardrobe.Use();
        Assert.False(neighbour.IsRunning);
        Assert.Equal(new[] { EventID.SpottedByNeighbor, EventID.LostPlayer }, events);
        Assert.Equal(neighbour.WalkSpeed, agent.speed);
        // After hiding, the neighbour must head back toward the waypoints on z = -10, not to the
        // player at z = 10.
        Assert.True(agent.destination.z < 0);
    }

    [Fact]
    public void CaughtPlayerIsPutBackAfterTheScreenFades()
    {
        Level(10);
        var game = Make("GameController", 0, 0, 0).AddComponent<GameController>();
        game.Player = character.transform;
        game.PlayerResetPosition = Make("Reset", 0, 2, 150).transform;
        game.Neighbor = neighbour;
        var fade = Make("Fade", 0, 0, 0).AddComponent<Fade>();
        fade.Image = fade.gameObject.AddComponent<Image>();
        fade.Image.color = new Color(0, 0, 0, 0);
        // At most 200 steps of 0.02 s, 4 s in all, for the neighbour to catch the player; the loop
        // stops at the first PlayerCatched.
        for (int i = 0; i < 200 && !events.Contains(EventID.PlayerCatched); i++)
        {
            Engine.Step(0.02f);
        }
        Assert.Contains(EventID.PlayerCatched, events);
        Assert.False(character.GetComponent<CharacterController>().enabled || character.GetComponent<FirstPersonController>().enabled);
        // After 1.1 s the two stand 4 apart on the ground plane and face each other. The
        // neighbour's forward z follows the direction to the player, and the player's forward z is
        // its negation. The fade has not begun yet.
        Run(1.1f);
        var apart = character.transform.position - neighbour.transform.position;
        apart.y = 0;
        Assert.Equal(4, apart.magnitude, 3);
        Assert.Equal(apart.normalized.z, neighbour.transform.forward.z, 3);
        Assert.Equal(-apart.normalized.z, character.transform.forward.z, 3);
        Assert.Equal(0, fade.Image.color.a);

        // Alpha climbs from here: 0.3 to 0.8 after 1.5 s, at least 0.99 after 2 s, and no ad line
        // until the screen is dark.
        Run(1.5f);
        Assert.InRange(fade.Image.color.a, 0.3f, 0.8f);
        Run(0.5f);
        Assert.True(fade.Image.color.a >= 0.99f);
        Assert.DoesNotContain("Adsetus: ad shown", Log);
        Run(1);
        Assert.Equal(game.PlayerResetPosition.position, character.transform.position);
        // The log must hold "advers" with the ad line directly on the next line, in that order.
        Assert.Contains("advers" + Environment.NewLine + "Adsetus: ad shown", Log);
        Assert.True(character.GetComponent<CharacterController>().enabled && character.GetComponent<FirstPersonController>().enabled);
        Assert.True(character.GetComponent<CapsuleCollider>().enabled);
        // The fade then clears over about 1.1 s, and the neighbour is moving again.
        Run(0.5f);
        Assert.InRange(fade.Image.color.a, 0.3f, 0.7f);
        Run(0.6f);
        Assert.True(fade.Image.color.a <= 0);
        Assert.True(agent.velocity.magnitude > 0);
    }

    /// <summary>
    /// The neighbour's agent alone, on its way from the origin to z = 10.
    /// </summary>
    GameObject WalkingNeighbour()
    {
        var o = Make("Neighbour", 0, 0, 0);
        o.tag = "Neighbour";
        AddCollider(o, 0.5f);
        agent = o.AddComponent<NavMeshAgent>();
        agent.destination = new Vector3(0, 0, 10);
        return o;
    }

    LockedDoor DoorOnTheWay(bool locked, bool open)
    {
        WalkingNeighbour();
        // The door sits off the path at x = 2, while its radius-1 trigger lies on the agent's line
        // at z = 3; the trigger's door field links the two.
        var door = Make("Door", 2, 0, 3).AddComponent<LockedDoor>();
        door.Hinge = door.transform;
        door.Locked = locked;
        door.open = open;
        door.openingTimeMultiplier = 1.5f;
        var trigger = Make("DoorTrigger", 0, 0, 3);
        AddCollider(trigger, 1, true);
        trigger.AddComponent<AIDoorTrigger>().door = door;
        return door;
    }

    [Fact]
    public void NeighbourOpensAClosedUnlockedDoorAndWaitsForIt()
    {
        var door = DoorOnTheWay(false, false);
        // By 0.6 s the agent reaches the trigger and opens the door. It then stands still for 1.2
        // s, and moves on only once the hinge has reached 90 degrees by 2.1 s.
        Run(0.6f);
        Assert.True(door.open);
        float z = agent.transform.position.z;
        Run(1.2f);
        Assert.Equal(z, agent.transform.position.z);
        Run(0.3f);
        Assert.Equal(90, door.Hinge.localEulerAngles.y, 3);
        Assert.True(agent.transform.position.z > z);
    }

    [Fact]
    public void LockedOrOpenDoorStaysAsItIs()
    {
        // Each pass rebuilds the scene: a locked, closed door and an unlocked, open one are both
        // left as they are. The agent passes z = 3 within 1 s, without waiting.
        foreach (var locked in new[] { true, false })
        {
            Engine.Clear();
            var door = DoorOnTheWay(locked, !locked);
            Run(1);
            Assert.Equal(!locked, door.open);
            Assert.True(agent.transform.position.z > 3);
        }
    }

    [Fact]
    public void PointOfInterestHoldsTheNeighbourWhoSaysSomething()
    {
        var o = WalkingNeighbour();
        var voice = o.AddComponent<NeighborSounds>();
        voice.Source = o.AddComponent<AudioSource>();
        // Two clips, so the check accepts whichever one the voice picks.
        voice.NeighborStopSounds = new[] { new AudioClip(), new AudioClip() };
        var point = Make("Window", 0, 0, 3);
        AddCollider(point, 1, true);
        // The hold lasts time = 1: the agent is still for a further 0.8 s after arriving, and
        // moving again 0.4 s later.
        point.AddComponent<AIPointOfInterest>().time = 1;
        Run(0.6f);
        Assert.Contains(voice.Source.clip, voice.NeighborStopSounds);
        Assert.True(voice.Source.isPlaying);
        float z = agent.transform.position.z;
        Run(0.8f);
        Assert.Equal(z, agent.transform.position.z);
        Run(0.4f);
        Assert.True(agent.transform.position.z > z);
    }

    [Fact]
    public void AreaMusicFollowsTheCharacterAndGivesWayToAChase()
    {
        var area = Make("Area", 0, 0, 0);
        var bounds = AddCollider(area, 5, true);
        var music = area.AddComponent<BackgroundMusic>();
        music.Source = area.AddComponent<AudioSource>();
        // The Cat sits inside the radius-5 area from the start, yet the music stays off; only the
        // Character's entry must start it.
        var cat = Make("Cat", 0, 0, 0);
        AddCollider(cat, 0.5f);
        var walker = Make("Character", 0, 0, 20);
        AddCollider(walker, 0.5f);
        Run(0.1f);
        Assert.False(music.Source.isPlaying);
        // Moving Character in, out and back in must switch playing on each single step.
        foreach (var z in new[] { 0, 20, 0 })
        {
            walker.transform.position = new Vector3(0, 0, z);
            Engine.Step(0.02f);
            Assert.Equal(z == 0, music.Source.isPlaying);
        }
        // A spotting mutes the music and disables the component and its bounds. After LostPlayer,
        // the music waits until Character steps back into the area.
        EventDispatcher.Instance.Dispatch(EventID.SpottedByNeighbor);
        Assert.False(music.Source.isPlaying || music.enabled || bounds.enabled);
        walker.transform.position = new Vector3(0, 0, 20);
        EventDispatcher.Instance.Dispatch(EventID.LostPlayer);
        Engine.Step(0.02f);
        walker.transform.position = Vector3.zero;
        Engine.Step(0.02f);
        Assert.True(music.Source.isPlaying);
    }

    [Fact]
    public void ChaseMusicAndVoiceFollowTheChase()
    {
        var chase = Make("Chase", 0, 0, 0).AddComponent<ChaseMusic>();
        chase.Source = chase.gameObject.AddComponent<AudioSource>();
        var voice = Make("Voice", 0, 0, 0).AddComponent<NeighborSounds>();
        voice.Source = voice.gameObject.AddComponent<AudioSource>();
        voice.NeighborSpotted = new AudioClip();
        voice.NeighborLaughing = new AudioClip();
        // One step first, so the listeners react to the dispatches that follow, as EventTests
        // requires.
        Engine.Step(0.02f);
        EventDispatcher.Instance.Dispatch(EventID.SpottedByNeighbor);
        Assert.True(chase.Source.isPlaying);
        Assert.Same(voice.NeighborSpotted, voice.Source.clip);
        EventDispatcher.Instance.Dispatch(EventID.PlayerCatched);
        Assert.False(chase.Source.isPlaying);
        Assert.Same(voice.NeighborLaughing, voice.Source.clip);
        // A new spotting followed by LostPlayer must also leave the chase music stopped.
        EventDispatcher.Instance.Dispatch(EventID.SpottedByNeighbor);
        EventDispatcher.Instance.Dispatch(EventID.LostPlayer);
        Assert.False(chase.Source.isPlaying);
    }
}
