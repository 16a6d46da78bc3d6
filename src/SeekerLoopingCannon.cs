/*
 * Pushes a cannon along six waypoints, looping by default; with loop off it holds at the end and
 * fires at the player. Update measures the horizontal gap to the player and runs one step of a
 * state machine kept in seekState. Then, only while the player exists, it sets the height from the
 * terrain found in Start, writes the velocity and faces the target. Distance to the player matters
 * only in the end state, and its state codes are numbered differently from the other seekers',
 * with ENDWAYPOINTREACHED as 4.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SeekerLoopingCannon : MonoBehaviour
{
    private int currentWaypoint;

    private float lastShot;

    private Vector3 target;

    private Vector3 moveDirection;

    private Vector3 distFromPlayer;

    private Vector3 velocity;

    private Transform[] waypoint;

    private GameObject player;

    public bool loop;

    public float speed;

    public float reloadTime;

    public int ammoCount;

    /// <summary>
    /// Starts true and holds back the first shot until the else branch below clears it.
    /// </summary>
    private bool doOnce;

    private object seekState;

    /// <summary>
    /// Never assigned, so it keeps the int default 0, the start state set in Awake.
    /// </summary>
    private int NEXTWAYPOINT;

    private int FIRING;

    private int PLAYERDIED;

    private int OUTOFBULLETS;

    private int ENDWAYPOINTREACHED;

    /// <summary>
    /// Held as object, so SampleHeight is called by name through UnityRuntimeServices.Invoke and
    /// its boxed float is unboxed.
    /// </summary>
    private object terrain;

    public SeekerLoopingCannon()
    {
        this.lastShot = -10f;
        this.target = Vector3.zero;
        this.moveDirection = Vector3.zero;
        this.distFromPlayer = Vector3.zero;
        this.waypoint = new Transform[6];
        this.loop = true;
        this.speed = 20f;
        this.reloadTime = 0.5f;
        this.ammoCount = 20;
        this.doOnce = true;
        this.FIRING = 1;
        this.PLAYERDIED = 2;
        this.OUTOFBULLETS = 3;
        this.ENDWAYPOINTREACHED = 4;
    }

    public virtual void Awake()
    {
        this.waypoint[0] = this.transform;
        this.animation["cannonpush"].speed = 4f;
        this.seekState = this.NEXTWAYPOINT;
    }

    public virtual void Start()
    {
        this.player = (GameObject.Find(
            "SpawnPoint"
        ).GetComponent(typeof(SpawnPoint)) as SpawnPoint).GetPlayerObject();
        // Even the first target gets up to 5 units of offset, while later waypoints get only up to
        // 2.
        this.target.x = this.waypoint[this.currentWaypoint].position.x + UnityEngine.Random.Range(-5f, 5f);
        this.target.z = this.waypoint[this.currentWaypoint].position.z + UnityEngine.Random.Range(-5f, 5f);
        this.terrain = UnityEngine.Object.FindObjectOfType(
            typeof(Terrain)
        ) as Terrain;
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
            // With no player the state leaves both branches and the final block writes no height,
            // velocity or facing.
            this.seekState = this.PLAYERDIED;
            this.animation.CrossFade("cannonidle");
        }

        if ( RuntimeServices.EqualityOperator(seekState, NEXTWAYPOINT) ) 
        {
            if (this.currentWaypoint < this.waypoint.Length)
            {
                this.moveDirection.x = this.target.x - this.transform.position.x;
                this.moveDirection.z = this.target.z - this.transform.position.z;
                this.velocity = this.rigidbody.velocity;
                if (this.moveDirection.magnitude < 1f)
                {
                    this.currentWaypoint++;
                    if (this.currentWaypoint < this.waypoint.Length)
                    {
                        this.target.x = this.waypoint[this.currentWaypoint].position.x + UnityEngine.Random.Range(-2f, 2f);
                        this.target.z = this.waypoint[this.currentWaypoint].position.z + UnityEngine.Random.Range(-2f, 2f);
                        UnityEngine.Random.seed = (int)Time.time;
                    }
                }
                else
                {
                    this.velocity = this.moveDirection.normalized * this.speed;
                    this.animation.CrossFade("cannonpush");
                }
            }
            else if (this.loop)
            {
                // Only the index is reset; the target stays at the last waypoint's point until the
                // next arrival check.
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
            if (RuntimeServices.EqualityOperator(seekState, ENDWAYPOINTREACHED)) 
            {
                this.velocity = Vector3.zero;
                this.target.x = this.player.transform.position.x;
                this.target.z = this.player.transform.position.z;
                this.velocity = (player.transform.position - transform.position).normalized * speed;
                // Within 3 units the cannon keeps this velocity toward the player; farther away it
                // stops below and tries to fire.
                if (this.distFromPlayer.magnitude > 3f)
                {
                    if ((GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))as SpawnPoint).CheckPlayer())
                    {
                        // On the first frame CheckPlayer passes, doOnce is still true, so the else
                        // clears it and firing starts on a later frame; the else also runs
                        // whenever reload or ammo blocks a shot, which changes nothing once doOnce
                        // is false.
                        if (Time.time > reloadTime + lastShot && ammoCount > 0 && !this.doOnce)
                        {
                            // The player's transform is passed as the argument to Fire.
                            this.SendMessage("Fire", this.player.transform);
                            this.animation.CrossFade("cannonidle");
                            this.lastShot = UnityEngine.Time.time;
                            this.ammoCount--;
                        }
                        else
                        {
                            this.doOnce = false;
                        }
                    }
                    this.velocity = Vector3.zero;
                }
            }
        }

        // Movement, height and facing are applied only while a player exists.
        if (this.player)
        {
            object height = UnityRuntimeServices.Invoke(this.terrain, "SampleHeight", new object[]{this.transform.position}, typeof(MonoBehaviour));
            Vector3 position = this.transform.position;
            position.y = RuntimeServices.UnboxSingle(height);
            this.transform.position = position;
            this.rigidbody.velocity = this.velocity;
            this.target.y = this.rigidbody.position.y;
            this.transform.LookAt(this.target);
        }
    }

    public virtual void SetWaypoint(
        GameObject[] points
    )
    {
        // Needs at least six entries; only the first six are read.
        this.waypoint[0] = points[0].transform;
        this.waypoint[1] = points[1].transform;
        this.waypoint[2] = points[2].transform;
        this.waypoint[3] = points[3].transform;
        this.waypoint[4] = points[4].transform;
        this.waypoint[5] = points[5].transform;
    }
}
