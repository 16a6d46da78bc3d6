/*
 * Walks a spawned crew member along six waypoints and then makes it stand and shoot at the player.
 * Update measures the horizontal gap to the player and runs one step of a state machine kept in
 * seekState as a boxed int. It then snaps to the terrain height, writes the velocity to the
 * rigidbody and faces the target. Coming within 15 units of the player mid-route, or finishing the
 * route, switches to FIRING, and no branch leads from there back to the route.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SeekerLoopingBoatGuy : MonoBehaviour
{
    private Transform[] waypoint;

    public float speed;

    public bool loop;

    private Vector3 target;

    private Vector3 moveDirection;

    private Vector3 distFromPlayer;

    private Vector3 velocity;

    public float reloadTime;

    public int ammoCount;

    private GameObject player;

    private int currentWaypoint;

    private float lastShot;

    private object seekState;

    /// <summary>
    /// Never assigned, so it keeps the int default 0, the start state set in Awake.
    /// </summary>
    private int NEXTWAYPOINT;

    private int FIRING;

    private int RUNNING;

    private int PLAYERDIED;

    private int OUTOFBULLETS;

    private int RUNAWAY;

    private int RUNATPLAYER;

    private int ENDWAYPOINTREACHED;

    public SeekerLoopingBoatGuy()
    {
        this.waypoint = new Transform[6];
        this.speed = 20f;
        this.loop = true;
        this.target = Vector3.zero;
        this.moveDirection = Vector3.zero;
        this.distFromPlayer = Vector3.zero;
        this.reloadTime = 0.5f;
        this.ammoCount = 20;
        this.lastShot = -10f;
        this.FIRING = 1;
        this.RUNNING = 2;
        this.PLAYERDIED = 3;
        this.OUTOFBULLETS = 4;
        this.RUNAWAY = 5;
        this.RUNATPLAYER = 6;
        this.ENDWAYPOINTREACHED = 7;
    }

    public virtual void Awake()
    {
        this.waypoint[0] = this.transform;
        // Plays the armed walk at four times its normal rate.
        this.animation["walk-armed"].speed = 4f;
        this.seekState = this.NEXTWAYPOINT;
    }

    public virtual void Start()
    {
        this.player = (GameObject.Find(
            "SpawnPoint"
        ).GetComponent(typeof(SpawnPoint)) as SpawnPoint).GetPlayerObject();
        this.target.x = this.waypoint[this.currentWaypoint].position.x;
        this.target.z = this.waypoint[this.currentWaypoint].position.z;
    }

    public virtual void Update()
    {
        if (this.player)
        {
            this.distFromPlayer.x = this.player.transform.position.x - this.transform.position.x;
            this.distFromPlayer.z = this.player.transform.position.z - this.transform.position.z;
        }
        else
        {
            this.distFromPlayer.x = 50f;
            this.distFromPlayer.z = 50f;
            // Losing the player sets PLAYERDIED before the state checks in the same frame, so the
            // FIRING branch never reads a missing player.
            this.seekState = this.PLAYERDIED;
            this.animation.CrossFade("stand");
        }

        if (RuntimeServices.EqualityOperator(seekState, NEXTWAYPOINT)) 
        {
            if (this.currentWaypoint < this.waypoint.Length)
            {
                this.moveDirection.x = this.target.x - this.transform.position.x;
                this.moveDirection.z = this.target.z - this.transform.position.z;
                this.velocity = this.rigidbody.velocity;
                // Arrival within 1 unit moves on to the next waypoint with up to 5 units of random
                // offset on x and z.
                if (this.moveDirection.magnitude < 1f)
                {
                    this.currentWaypoint++;
                    if (this.currentWaypoint < this.waypoint.Length)
                    {
                        this.target.x = this.waypoint[this.currentWaypoint].position.x + UnityEngine.Random.Range(-5f, 5f);
                        this.target.z = this.waypoint[this.currentWaypoint].position.z + UnityEngine.Random.Range(-5f, 5f);
                        UnityEngine.Random.seed = (int)Time.time;
                    }
                }
                else
                {
                    if (this.distFromPlayer.magnitude < 15f)
                    {
                        this.seekState = this.FIRING;
                    }
                    else
                    {
                        this.velocity = this.moveDirection.normalized * this.speed;
                        this.animation.CrossFade("walk-armed");
                    }
                }
            }
            else
            {
                // Reaching the end ignores loop and goes straight to FIRING.
                this.velocity = Vector3.zero;
                this.seekState = this.FIRING;
            }
        }
        else
        {
            if (RuntimeServices.EqualityOperator(seekState, FIRING))
            {
                this.velocity = Vector3.zero;
                this.target.x = this.player.transform.position.x;
                this.target.z = this.player.transform.position.z;
                // Within 3 units this velocity stands and the guy moves toward the player at
                // speed; farther away it is zeroed below and the guy stands to shoot.
                this.velocity = (player.transform.position - transform.position).normalized * speed;
                if (this.distFromPlayer.magnitude > 3f)
                {
                    if ((GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))as SpawnPoint).CheckPlayer())
                    {
                        // lastShot starts at -10, so the first shot can go at once; later shots
                        // are more than reloadTime (0.5 s) apart, and ammoCount allows 20 in all.
                        if (Time.time > reloadTime + lastShot && ammoCount > 0)
                        {
                            this.SendMessage("Fire");
                            this.animation.CrossFade("stand-fire");
                            this.lastShot = Time.time;
                            this.ammoCount--;
                        }
                    }
                    this.velocity = Vector3.zero;
                }
            }
        }
        float height = Terrain.activeTerrain.SampleHeight(this.transform.position);
        Vector3 position = this.transform.position;
        position.y = height;
        this.transform.position = position;
        this.rigidbody.velocity = this.velocity;
        this.target.y = this.rigidbody.position.y;
        this.transform.LookAt(this.target);
    }

    public virtual void SetWaypoint(
        Transform[] points
    )
    {
        // Needs at least six entries; the given Transform references are stored in the array's own
        // slots.
        this.waypoint[0] = points[0];
        this.waypoint[1] = points[1];
        this.waypoint[2] = points[2];
        this.waypoint[3] = points[3];
        this.waypoint[4] = points[4];
        this.waypoint[5] = points[5];
    }
}
