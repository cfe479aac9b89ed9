/*
 * Moves the neighbor's navmesh agent between patrolling random reachable waypoints and chasing the
 * player. Each switch changes walk or run speed and the Running animator flag, and dispatches
 * SpottedByNeighbor or LostPlayer. Touching the player's layer ends the chase: both turn to face
 * each other, the neighbor slides into place, player control is switched off and PlayerCatched is
 * dispatched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

#pragma warning disable 618
public class NeighbourMovementsController : MonoBehaviour, IEventListener
{
    public Transform waypointsRoot;
    public bool isPlayerNear;
    /// <summary>
    /// True while chasing; IsPlayerNear treats it as sight, so a running neighbor keeps chasing
    /// anywhere within maxDistanceToTriggerOnPlayer.
    /// </summary>
    public bool IsRunning;
    // Настройки движения
    public float maxDistanceToTriggerOnPlayer = 100.0f;

    public float WalkSpeed = 3.5f;
    public float RunSpeed = 5.0f;

    float _speedOfRotation = 1.0f;

    // Объекты
    NavMeshAgent _agent;

    Animator _anim;
    Transform _player;
    float _lastUpdate;

    // Настройки движения
    readonly List<Waypoint> _waypoints = new List<Waypoint>();

    public string _adsetKey = "YOUR_ADSET_APP_KEY";
    void Awake()
    {
        // Initializes the ad library with the configured key in Awake, ahead of Start, so Reset
        // can show ads later.
        Adsetus.Init(_adsetKey);
    }
    // Use this for initialization
    void Start()
    {
        // An object tagged Player must exist when Start runs, or this line throws.
        _player = GameObject.FindGameObjectWithTag("Player").transform;
        _anim = GetComponent<Animator>();
        _agent = GetComponent<NavMeshAgent>();

        foreach (var waypoint in waypointsRoot.GetComponentsInChildren<Waypoint>())
        {
            _waypoints.Add(waypoint);
        }


        AddEventHandlers();
    }

    void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler(EventID.PlayerInWardrobe, OnPlayerInWardrobe);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler(EventID.PlayerInWardrobe, OnPlayerInWardrobe);
    }

    void OnPlayerInWardrobe(EventArgs args)
    {
        // Hiding only matters mid-chase; UpdateTarget then re-evaluates with IsRunning cleared, so
        // the chase resumes only after a fresh raycast sighting.
        if (IsRunning)
        {
            _agent.speed = WalkSpeed;
            _anim.SetBool("Running", false);
            IsRunning = false;
            EventDispatcher.Instance.Dispatch(EventID.LostPlayer);

            UpdateTarget();
        }
    }

    // Update is called once per frame
    void Update()
    {
        _lastUpdate += Time.deltaTime;

        UpdateAnimator();

        const float UPDATE_FRAME_RATE = 0.1f;
        // && binds tighter than ||, so this means (over 0.1 s elapsed and player near) or (path
        // known and within stoppingDistance); with stoppingDistance 0.5 and 0.3 remaining it
        // retargets at once, whatever the timer.
        if (_lastUpdate > UPDATE_FRAME_RATE && IsPlayerNear() || _agent.remainingDistance != Mathf.Infinity && _agent.remainingDistance <= _agent.stoppingDistance)
        {
            UpdateTarget();
        }
    }

    void UpdateAnimator()
    {
        _anim.SetFloat("Speed", _agent.velocity.magnitude);
    }

    void UpdateTarget()
    {
        _lastUpdate = 0;
        if (!IsPlayerNear()) // движение по мирру
        {
            // Out of range or unseen: patrol toward a new random waypoint and end any chase.
            var waypoint = GetRandomWaypoint();
            _agent.destination = waypoint.transform.position;
            if (IsRunning)
            {
                _agent.speed = WalkSpeed;
                _anim.SetBool("Running", false);
                IsRunning = false;
                EventDispatcher.Instance.Dispatch(EventID.LostPlayer);
            }
        }
        else if (CanReach(_player.transform.position)) // преследование
        {
            // The destination follows the player on every call; only the first call switches to
            // run speed and announces the sighting.
            _agent.destination = _player.transform.position;

            if (!IsRunning)
            {
                _agent.destination = _player.transform.position;
                _agent.speed = RunSpeed;
                _anim.SetBool("Running", true);
                IsRunning = true;
                EventDispatcher.Instance.Dispatch(EventID.SpottedByNeighbor);
            }
        }
        else if (IsRunning)
        {
            // The player still counts as near but no path reaches them, so the chase ends while
            // the current destination is kept.
            _agent.speed = WalkSpeed;
            _anim.SetBool("Running", false);
            IsRunning = false;
            EventDispatcher.Instance.Dispatch(EventID.LostPlayer);
        }
    }

    Waypoint GetRandomWaypoint()
    {
        // Keeps drawing waypoints until CalculatePath reports a path to one.
        while (true)
        {
            var waypoint = _waypoints[UnityEngine.Random.Range(0, _waypoints.Count)];
            if (_agent.CalculatePath(waypoint.transform.position, new NavMeshPath()))
            {
                return waypoint;
            }
        }
    }

    bool CanReach(Vector3 position)
    {
        return _agent.CalculatePath(position, new NavMeshPath());
    }

    bool IsPlayerNear()
    {
        var isInGameZone = Vector3.Distance(transform.position, _player.position) < maxDistanceToTriggerOnPlayer;
        var isVisible = false;
        RaycastHit hit;
        // The sight test runs only while not chasing: a 50-unit ray from 3 units above the
        // neighbor along its facing, on the Default and Player layers with triggers included,
        // counts only if the first hit is tagged Player.
        if (isInGameZone && !IsRunning && Physics.Raycast(transform.position + Vector3.up * 3, transform.forward, out hit, 50, LayerMask.GetMask("Default", "Player"), QueryTriggerInteraction.Collide))
        {
            isVisible = hit.transform.tag == "Player";
        }
        return isInGameZone && (isVisible || IsRunning);
    }

    float DistanceToPlayer()
    {
        return Vector3.Distance(transform.position, _player.position);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            CatchPlayer();
        }
    }

    void CatchPlayer()
    {
        _agent.Stop();
        _anim.SetBool("Running", false);
        StartCoroutine(RotateTowards(_player, transform));
        StartCoroutine(RotateTowards(transform, _player));
        // The neighbor's target is 4 units from the player toward the neighbor, flattened: with
        // the neighbor at (10,0,0) and the player at the origin it is (4,0,0).
        var direction = transform.position - _player.position;
        direction.y = 0;
        StartCoroutine(MoveTowards(transform, _player.position + direction.normalized * 4.0f));
        _player.GetComponent<CharacterController>().enabled = false;
        _player.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = false;
        EventDispatcher.Instance.Dispatch(EventID.PlayerCatched);
    }


    public void Reset()
    {
        // Resumes the agent halted by CatchPlayer and shows an ad.
        _agent.Resume();
        Debug.Log("advers");
        Adsetus.ShowAd();
    }

    IEnumerator RotateTowards(Transform obj, Transform target)
    {
        var lookPos = target.position - obj.position;
        lookPos.y = 0;
        var rotation = Quaternion.LookRotation(lookPos);
        float t = 0;

        do
        {
            // Slerps from the current rotation by a growing t, so the turn speeds up toward the
            // end; at rate 1 it lasts about a second and ends with an exact snap.
            obj.rotation = Quaternion.Slerp(obj.rotation, rotation, t);
            t += Time.deltaTime * _speedOfRotation;
            yield return new WaitForEndOfFrame();
        } while (t < 1.0f);

        obj.rotation = rotation;
    }

    IEnumerator MoveTowards(Transform obj, Vector3 position)
    {
        float t = 0;

        do
        {
            // Same easing as RotateTowards at a fixed rate of 1 per second, ending with an exact
            // snap to the position.
            obj.position = Vector3.Lerp(obj.position, position, t);
            t += Time.deltaTime * 1.0f;
            yield return new WaitForEndOfFrame();
        } while (t < 1.0f);

        obj.position = position;
    }
    }
