/*
 * Drives a boat along six waypoints and, once the route ends, drops off its crew one at a time.
 * Each Update measures the horizontal gap to the player and runs one step of a state machine kept
 * in seekState. It then snaps the boat to the terrain height, writes the chosen velocity to the
 * rigidbody and turns the boat toward the target. SetWaypoint fills both routes, and Start takes
 * waypoint 0 as the first target. In the end state a countdown triggers SpawnPoint.SpawnBoatGuy
 * and removes one crew model per spawn; after the last it destroys the boat and adds a point of
 * score.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SeekerLoopingBoat : MonoBehaviour
{
    /// <summary>
    /// Route of six points: Awake puts the boat's own transform in slot 0, SetWaypoint overwrites
    /// all six, and until then slots 1 to 5 stay null.
    /// </summary>
    private Transform[] waypoint;

    public float speed;

    public bool loop;

    private Vector3 target;

    private Vector3 moveDirection;

    private Vector3 distFromPlayer;

    private Vector3 velocity;

    public float reloadTime;

    public int ammoCount;

    /// <summary>
    /// Handed to SpawnBoatGuy on every spawn.
    /// </summary>
    private Transform[] guyWayPoints;

    public int numberOfMen;

    public GameObject manOne;

    public GameObject manTwo;

    public GameObject manThree;

    public GameObject manFour;

    private float startTime;

    /// <summary>
    /// Countdown reduced in the end state and reset to 3000 after each spawn.
    /// </summary>
    private float spawnTime;

    private float elapsedTime;

    private GameObject player;

    private int currentWaypoint;

    private float lastShot;

    /// <summary>
    /// Holds one of the int codes below, boxed, and is compared by value through
    /// RuntimeServices.EqualityOperator.
    /// </summary>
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

    public SeekerLoopingBoat()
    {
        this.waypoint = new Transform[6];
        this.speed = 20f;
        this.loop = true;
        this.target = Vector3.zero;
        this.moveDirection = Vector3.zero;
        this.distFromPlayer = Vector3.zero;
        this.reloadTime = 0.5f;
        this.ammoCount = 20;
        this.guyWayPoints = new Transform[6];
        this.numberOfMen = 4;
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
        this.spawnTime = 3000f;
        this.elapsedTime = this.startTime = Time.time;
        this.waypoint[0] = this.transform;
        this.seekState = this.NEXTWAYPOINT;
    }

    public virtual void Start()
    {
        this.player = (GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint)) as SpawnPoint).GetPlayerObject();
        this.target.x = this.waypoint[this.currentWaypoint].position.x;
        this.target.z = this.waypoint[this.currentWaypoint].position.z;
    }

    public virtual int GetNumOfMen()
    {
        return this.numberOfMen;
    }

    public virtual void Update()
    {
        // Only x and z are filled, so the magnitude is the horizontal distance; with no player the
        // 50,50 fallback gives about 70.7, above the 15-unit trigger.
        if (this.player)
        {
            this.distFromPlayer.x = this.player.transform.position.x - this.transform.position.x;
            this.distFromPlayer.z = this.player.transform.position.z - this.transform.position.z;
        }
        else
        {
            this.distFromPlayer.x = 50f;
            this.distFromPlayer.z = 50f;
        }

        if ( RuntimeServices.EqualityOperator(seekState, NEXTWAYPOINT) ) 
        {
            if (this.currentWaypoint < this.waypoint.Length)
            {
                this.moveDirection.x = this.target.x - this.transform.position.x;
                this.moveDirection.z = this.target.z - this.transform.position.z;
                // Starts from the rigidbody's current velocity, so a frame that only advances the
                // index keeps the boat moving as it was.
                this.velocity = this.rigidbody.velocity;
                // Within 1 unit counts as arrival; the next target is that waypoint plus a random
                // offset of up to 5 units on x and z.
                if (this.moveDirection.magnitude < 1f)
                {
                    this.currentWaypoint++;
                    if (this.currentWaypoint < this.waypoint.Length)
                    {
                        this.target.x = this.waypoint[this.currentWaypoint].position.x + UnityEngine.Random.Range(-5f, 5f);
                        this.target.z = this.waypoint[this.currentWaypoint].position.z + UnityEngine.Random.Range(-5f, 5f);
                        // Reseeds Unity's generator with the whole seconds of game time, so the
                        // next offsets depend on that seed.
                        UnityEngine.Random.seed = (int)Time.time;
                    }
                }
                else
                {
                    // Within 15 units of the player the state becomes FIRING; a boat has no gun,
                    // so that branch below steers on along the route.
                    if (this.distFromPlayer.magnitude < 15f)
                    {
                        this.seekState = this.FIRING;
                    }
                    else
                    {
                        this.velocity = this.moveDirection.normalized * this.speed;
                    }
                }
            }
            else if (this.loop)
            {
                // Only the index is reset; target still holds the last waypoint's point, so the
                // next frame measures against that point.
                this.currentWaypoint = 0;
            }
            else
            {
                this.velocity = Vector3.zero;
                this.seekState = this.ENDWAYPOINTREACHED;
            }
        }
        else
        {
            if (RuntimeServices.EqualityOperator(seekState, FIRING))
            {
                // One frame in FIRING restores velocity along the last moveDirection and returns
                // to NEXTWAYPOINT.
                this.velocity = this.moveDirection.normalized * this.speed;
                this.seekState = this.NEXTWAYPOINT;
            }
            else if (RuntimeServices.EqualityOperator(seekState, ENDWAYPOINTREACHED)) 
            {
                // elapsedTime is the whole time since startTime, not one frame's share, so the
                // countdown speeds up: at 0.1 s per frame it subtracts 0.1, 0.2, 0.3 and so on,
                // passing 3000 after about 245 frames, roughly 24.5 s.
                this.elapsedTime = Time.time - this.startTime;
                this.spawnTime -= this.elapsedTime;
                if (this.spawnTime < 0f && this.numberOfMen > 0)
                {
                    this.spawnTime = 3000f;
                    this.startTime = Time.time;
                    (GameObject.Find("SpawnPoint").GetComponent(
                        typeof(SpawnPoint)
                    ) as SpawnPoint).SpawnBoatGuy(this.guyWayPoints);
                    // The count before decrementing picks the model: 4 removes manOne, 3 manTwo, 2
                    // manThree.
                    if (this.numberOfMen == 4)
                    {
                        UnityEngine.Object.Destroy(this.manOne);
                    }
                    else
                    {
                        if (this.numberOfMen == 3)
                        {
                            UnityEngine.Object.Destroy(this.manTwo);
                        }
                        else
                        {
                            if (this.numberOfMen == 2)
                            {
                                UnityEngine.Object.Destroy(this.manThree);
                            }
                            else
                            {
                                // With one man left, or any count outside 2 to 4, the fourth model
                                // and the boat itself go and the score rises by 1.
                                UnityEngine.Object.Destroy(this.manFour);
                                UnityEngine.Object.Destroy(this.gameObject);
                                (GameObject.Find(
                                    "SpawnPoint"
                                ).GetComponent(
                                    typeof(SpawnPoint)
                                ) as SpawnPoint).IncreaseScore(1);
                            }
                        }
                    }
                    this.numberOfMen--;
                }
            }
        }
        // Setting y to the terrain height every frame keeps the boat on the sampled surface;
        // target.y then takes the rigidbody's own height so LookAt turns the boat only about the
        // vertical axis.
        float height = Terrain.activeTerrain.SampleHeight(this.transform.position);
        Vector3 position = this.transform.position;
        position.y = height;
        this.transform.position = position;
        this.rigidbody.velocity = this.velocity;
        this.target.y = this.rigidbody.position.y;
        this.transform.LookAt(this.target);
    }

    /// <summary>
    /// Both arrays need at least six entries; only the first six are read.
    /// </summary>
    public virtual void SetWaypoint(
        GameObject[] points, GameObject[] guypoints
    )
    {
        this.waypoint[0] = points[0].transform;
        this.waypoint[1] = points[1].transform;
        this.waypoint[2] = points[2].transform;
        this.waypoint[3] = points[3].transform;
        this.waypoint[4] = points[4].transform;
        this.waypoint[5] = points[5].transform;
        this.guyWayPoints[0] = guypoints[0].transform;
        this.guyWayPoints[1] = guypoints[1].transform;
        this.guyWayPoints[2] = guypoints[2].transform;
        this.guyWayPoints[3] = guypoints[3].transform;
        this.guyWayPoints[4] = guypoints[4].transform;
        this.guyWayPoints[5] = guypoints[5].transform;
    }
}
