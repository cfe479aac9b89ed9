// The start: it does the engine's part for the first level. It builds the level from the game's own
// classes as the scene holds them, then steps frames while a scripted player takes the key, opens the
// locked door, walks into the neighbour's sight and is caught, and the game resets.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

// Each step advances the engine by 20 ms; Run divides its seconds by this, so Run(0.5f) makes
// about 25 steps.
const float Frame = 0.02f;

// Places x, y, z in the parent's space, or in the world when parent is null.
GameObject Make(string name, float x, float y, float z, Transform parent = null)
{
    var o = new GameObject(name);
    o.transform.SetParent(parent, false);
    o.transform.localPosition = new Vector3(x, y, z);
    return o;
}

// A bare Collider acts as a sphere of this radius: Engine.Contacts pairs two when their centres
// lie closer than the sum of radii, raising trigger messages if either is a trigger.
Collider AddCollider(GameObject o, float radius, bool trigger = false)
{
    var collider = o.AddComponent<Collider>();
    collider.radius = radius;
    collider.isTrigger = trigger;
    return collider;
}

void Run(float seconds)
{
    for (int i = 0; i < seconds / Frame; i++)
    {
        Engine.Step(Frame);
    }
}

// LoadScene only records the load; this zero-length step applies it at the frame's end, destroying
// each root object not kept, so the level is built afterwards to survive it.
SceneManager.LoadScene("Location1");
Engine.Step(0);

// The player: a body on the Player layer and a camera with the sensors and the hand.
var player = Make("Character", 0, 2, 0);
player.tag = "Player";
player.layer = LayerMask.NameToLayer("Player");
var controls = player.AddComponent<FirstPersonController>();
player.AddComponent<CharacterController>().radius = 1.2f;
player.AddComponent<CapsuleCollider>().radius = 0.3f;
var eye = Make("FirstPersonCharacter", 0, 0, 0, player.transform);
var takeSensor = eye.AddComponent<TakeSensor>();
takeSensor.Hand = Make("Hand", 0.3f, -0.3f, 0.5f, eye.transform).transform;
var useSensor = eye.AddComponent<UseSensor>();
useSensor.TakeSensor = takeSensor;

// The neighbour at the far end of the hall, looking toward the player, and its waypoints.
var neighbourObject = Make("Neighbour", 0, 0, 30);
neighbourObject.tag = "Neighbour";
// Yaw 180 turns the neighbour's forward from +z to -z, toward the player at z 0.
neighbourObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
AddCollider(neighbourObject, 1, true);
neighbourObject.AddComponent<NavMeshAgent>();
neighbourObject.AddComponent<Animator>();
var neighbour = neighbourObject.AddComponent<NeighbourMovementsController>();
// The player starts 28 units away (z 2 against 30), more than this 25.
neighbour.maxDistanceToTriggerOnPlayer = 25;
// The root sits at the origin, so the waypoints' local positions are world positions.
neighbour.waypointsRoot = Make("Waypoints", 0, 0, 0).transform;
Make("Kitchen", 10, 0, 30, neighbour.waypointsRoot).AddComponent<Waypoint>();
Make("Basement", -10, 0, 30, neighbour.waypointsRoot).AddComponent<Waypoint>();
var voice = neighbourObject.AddComponent<NeighborSounds>();
voice.Source = neighbourObject.AddComponent<AudioSource>();
voice.NeighborSpotted = new AudioClip { name = "spotted" };
voice.NeighborLaughing = new AudioClip { name = "laughing" };
voice.NeighborStopSounds = new[] { new AudioClip { name = "hm" } };

var game = Make("GameController", 0, 0, 0).AddComponent<GameController>();
game.Player = player.transform;
game.PlayerResetPosition = Make("PlayerResetPosition", 0, 2, -20).transform;
game.Neighbor = neighbour;
var fade = Make("Fade", 0, 0, 0).AddComponent<Fade>();
fade.Image = fade.gameObject.AddComponent<Image>();
fade.Image.color = new Color(0, 0, 0, 0);
var chase = Make("ChaseMusic", 0, 0, 0).AddComponent<ChaseMusic>();
chase.Source = chase.gameObject.AddComponent<AudioSource>();

// The locked front door and its key on the floor beside the player.
var doorObject = Make("Front door", 0, 2, 6);
doorObject.layer = LayerMask.NameToLayer("Usable");
AddCollider(doorObject, 0.5f);
var door = doorObject.AddComponent<LockedDoor>();
door.Hinge = Make("Hinge", 0, 0, 0, doorObject.transform).transform;
door.Source = doorObject.AddComponent<AudioSource>();
door.OpenSound = new AudioClip { name = "open" };
door.CloseSound = new AudioClip { name = "close" };
door.LockedSound = new AudioClip { name = "locked" };
door.UnlockSound = new AudioClip { name = "unlock" };
door.NavMeshObstacle = doorObject.AddComponent<NavMeshObstacle>();
door.Locked = true;
// Matches the Code given to the key below.
door.Code = 1;
door.TAG = "front";
var key = Make("Key", 2, 0, 2);
key.AddComponent<Rigidbody>();
AddCollider(key, 0.1f);
key.AddComponent<AudioSource>();
key.AddComponent<Key>().Code = 1;
var keyTrigger = Make("Trigger", 0, 0, 0, key.transform);
keyTrigger.layer = LayerMask.NameToLayer("Takable");
AddCollider(keyTrigger, 0.5f, true);
keyTrigger.AddComponent<Takable>().Root = key.transform;

// Each handler logs its own event name: a foreach variable is new in each pass, so each lambda
// keeps that pass's value.
foreach (var name in new[] { EventID.SpottedByNeighbor, EventID.LostPlayer, EventID.PlayerCatched, EventID.StartFadeOut, EventID.StartFadeIn })
{
    EventDispatcher.Instance.AddEventHandler(name, args => Debug.Log("[event] " + name));
}

// Start is first called during a step, so these frames give each enabled behaviour added above its
// Start before the scripted actions.
Run(0.5f);
Debug.Log("[player] turns to the key and takes it");
// From the eye at (0, 2, 0) the key lies along (2, -2, 2): a yaw of 45 degrees and a pitch of
// about 35 degrees down.
eye.transform.rotation = Quaternion.LookRotation(key.transform.position - eye.transform.position);
takeSensor.Take();
Debug.Log("[player] holds " + takeSensor.GetCurrentObject().name);
Debug.Log("[player] turns to the door and uses it");
// The door lies straight ahead at eye height, so yaw and pitch return to 0.
eye.transform.rotation = Quaternion.LookRotation(doorObject.transform.position - eye.transform.position);
useSensor.Use();
Debug.Log("[door] sound " + door.Source.clip.name + ", locked " + door.Locked + ", open " + door.open);
Run(1.2f);
Debug.Log("[player] walks through the door toward the neighbour");
// Moves the player 0.04 units along +z per frame, 2 units a second, stepping after each move; it
// ends after 500 frames (20 units) or once the controller is turned off.
for (int i = 0; i < 500 && controls.enabled; i++)
{
    player.transform.position = player.transform.position + new Vector3(0, 0, 2 * Frame);
    Engine.Step(Frame);
}
Run(1.1f);
Debug.Log("[player] caught at " + player.transform.position + ", the neighbour at " + neighbourObject.transform.position);
Run(2);
Debug.Log("[screen] alpha " + fade.Image.color.a);
Run(2.5f);
Debug.Log("[player] back at " + player.transform.position + ", controls on " + controls.enabled + ", screen alpha " + fade.Image.color.a);
