/*
 * Moves a soldier along six waypoints, each target after the first spread up to 5 units in x and
 * z. The walk ends when the soldier passes the last point or the player comes within 15 horizontal
 * units. At that point the soldier stands to fire, or, as a flag man, stops in ENDWAYPOINTREACHED.
 * Clones poll GetState and GetCurrentWayPoint every frame and take the waypoint array itself from
 * GetWayPoints.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class SeekerLoopingOfficer : MonoBehaviour
{
	/// <summary>
	/// Index 0 starts as the officer's own transform from Awake; SetWaypoint replaces all six
	/// entries.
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
	private GameObject player;
	private int currentWaypoint;
	private float lastShot;
	private float waitTime;
	private object seekState;
	private int NEXTWAYPOINT;
	private int FIRING;
	private int RUNNING;
	private int PLAYERDIED;
	private int OUTOFBULLETS;
	private int RUNAWAY;
	private int RUNATPLAYER;
	private int ENDWAYPOINTREACHED;
	private bool doOnce;
	/// <summary>
	/// Chooses how the walk ends: a flag man stops in ENDWAYPOINTREACHED, which makes every clone
	/// polling it switch to FIRING; any other officer goes to FIRING itself.
	/// </summary>
	public bool isFlagMan;
	public GameObject musketFire;
	public Transform musketPos;
	public AudioClip gunFire;
	private object terrain;

	public SeekerLoopingOfficer()
	{
		waypoint = new Transform[6];
		speed = 20;
		loop = true;
		target = Vector3.zero;
		moveDirection = Vector3.zero;
		distFromPlayer = Vector3.zero;
		reloadTime = 0.5f;
		ammoCount = 20;
		// Puts the reload window in the past, so at start only doOnce and waitTime hold back the
		// first shot.
		lastShot = -10f;
		waitTime = 1f;
		FIRING = 1;
		RUNNING = 2;
		PLAYERDIED = 3;
		OUTOFBULLETS = 4;
		RUNAWAY = 5;
		RUNATPLAYER = 6;
		ENDWAYPOINTREACHED = 7;
		doOnce = true;
	}

	public virtual void Awake()
	{
		waypoint[0] = gameObject.transform;
		seekState = NEXTWAYPOINT;
		gameObject.GetComponent<Animation>()["walk-armed"].speed = 4f;
	}

	public virtual void Start()
	{
		player = ((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).GetPlayerObject();
		// If index 0 is still the officer's own transform, the first frame finds it within 1 unit
		// and moves on to index 1.
		target.x = waypoint[currentWaypoint].position.x;
		target.z = waypoint[currentWaypoint].position.z;
		terrain = (Terrain)UnityEngine.Object.FindObjectOfType(typeof(Terrain));
	}

	public virtual void Update()
	{
		if (player)
		{
			distFromPlayer.x = player.transform.position.x - gameObject.transform.position.x;
			distFromPlayer.z = player.transform.position.z - gameObject.transform.position.z;
		}
		else
		{
			distFromPlayer.x = 50;
			distFromPlayer.z = 50;
			seekState = PLAYERDIED;
			gameObject.GetComponent<Animation>().CrossFade("stand");
		}
		if (RuntimeServices.EqualityOperator(seekState, NEXTWAYPOINT))
		{
			if (currentWaypoint < waypoint.Length)
			{
				moveDirection.x = target.x - gameObject.transform.position.x;
				moveDirection.z = target.z - gameObject.transform.position.z;
				velocity = gameObject.GetComponent<Rigidbody>().velocity;
				// On arrival within 1 horizontal unit, the next waypoint is aimed at with fresh
				// jitter of up to 5 units; stepping past index 5 ends the walk.
				if (!(moveDirection.magnitude >= 1))
				{
					currentWaypoint++;
					if (currentWaypoint < waypoint.Length)
					{
						target.x = waypoint[currentWaypoint].position.x + UnityEngine.Random.Range(-5f, 5f);
						target.z = waypoint[currentWaypoint].position.z + UnityEngine.Random.Range(-5f, 5f);
						UnityEngine.Random.seed = (int)Time.time;
					}
					else
					{
						if (isFlagMan)
						{
							seekState = ENDWAYPOINTREACHED;
							gameObject.GetComponent<Animation>().CrossFade("stand");
						}
						else
						{
							seekState = FIRING;
							gameObject.GetComponent<Animation>().CrossFade("stand-fire");
						}
					}
				}
				else
				{
					// Within 15 horizontal units of the player, the walk ends the same way as at
					// the last point.
					if (!(distFromPlayer.magnitude >= 15))
					{
						if (isFlagMan)
						{
							seekState = ENDWAYPOINTREACHED;
							gameObject.GetComponent<Animation>().CrossFade("stand");
						}
						else
						{
							seekState = FIRING;
							gameObject.GetComponent<Animation>().CrossFade("stand-fire");
						}
					}
					else
					{
						velocity = moveDirection.normalized * speed;
						gameObject.GetComponent<Animation>().CrossFade("walk-armed");
					}
				}
			}
			else
			{
				Debug.Log("end waypoint reached");
				if (loop)
				{
					currentWaypoint = 0;
				}
				else
				{
					velocity = Vector3.zero;
					if (isFlagMan)
					{
						seekState = ENDWAYPOINTREACHED;
						gameObject.GetComponent<Animation>().CrossFade("stand");
					}
					else
					{
						seekState = FIRING;
						gameObject.GetComponent<Animation>().CrossFade("stand-fire");
					}
				}
			}
		}
		else
		{
			if (RuntimeServices.EqualityOperator(seekState, FIRING))
			{
				velocity = Vector3.zero;
				target.x = player.transform.position.x;
				target.z = player.transform.position.z;
				// This velocity is replaced by the zero below, so the officer stands while firing;
				// only target changes, which turns it toward the player.
				velocity = (player.transform.position - gameObject.transform.position).normalized * speed;
				if (((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).CheckPlayer())
				{
					// The same four gates as the clone: reload time past, ammo left, doOnce
					// cleared and waitTime below zero.
					if (!(Time.time <= reloadTime + lastShot) && ammoCount > 0 && !doOnce && !(waitTime >= 0))
					{
						gameObject.SendMessage("Fire");
						gameObject.GetComponent<Animation>().CrossFade("stand-fire");
						// The shot sound and the muzzle effect both depend on musketFire being
						// set; ammo and lastShot update either way.
						if (musketFire)
						{
							gameObject.GetComponent<AudioSource>().PlayOneShot(gunFire);
							UnityEngine.Random.seed = (int)Time.time;
							gameObject.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.9f, 1.1f);
							GameObject musketFireClone = (GameObject)UnityEngine.Object.Instantiate(musketFire, musketPos.position, gameObject.transform.rotation);
							UnityEngine.Object.Destroy(musketFireClone, 5);
						}
						lastShot = Time.time;
						ammoCount--;
					}
					else
					{
						doOnce = false;
						if (ammoCount <= 0)
						{
							gameObject.GetComponent<Animation>().CrossFade("stand");
						}
					}
				}
				velocity = Vector3.zero;
				waitTime -= Time.deltaTime;
			}
			else
			{
				if (RuntimeServices.EqualityOperator(seekState, RUNNING))
				{
				}
				else
				{
					if (RuntimeServices.EqualityOperator(seekState, PLAYERDIED))
					{
					}
					else
					{
						if (RuntimeServices.EqualityOperator(seekState, OUTOFBULLETS))
						{
						}
						else
						{
							if (RuntimeServices.EqualityOperator(seekState, RUNAWAY))
							{
							}
							else
							{
								if (RuntimeServices.EqualityOperator(seekState, RUNATPLAYER))
								{
								}
								else
								{
									if (RuntimeServices.EqualityOperator(seekState, ENDWAYPOINTREACHED))
									{
										if (isFlagMan)
										{
											Debug.Log("end waypoint flag man");
											gameObject.GetComponent<Animation>().CrossFade("stand");
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// Skipped in ENDWAYPOINTREACHED, so once a flag man stops, its height, velocity and facing
		// are no longer written by this script.
		if (player && !RuntimeServices.EqualityOperator(seekState, ENDWAYPOINTREACHED))
		{
			object height = UnityRuntimeServices.Invoke(terrain, "SampleHeight", new object[]{gameObject.transform.position}, typeof(MonoBehaviour));
			Vector3 position = gameObject.transform.position;
			position.y = RuntimeServices.UnboxSingle(height);
			gameObject.transform.position = position;
			gameObject.GetComponent<Rigidbody>().velocity = velocity;
			target.y = gameObject.GetComponent<Rigidbody>().position.y;
			gameObject.transform.LookAt(target);
		}
	}

	public virtual object GetState()
	{
		return seekState;
	}

	/// <summary>
	/// Returns the array object itself; clones store it as runAwayPoints, so later SetWaypoint
	/// writes are seen by them too.
	/// </summary>
	public virtual Transform[] GetWayPoints()
	{
		return waypoint;
	}

	/// <summary>
	/// Ranges from 0 to 6, where 6 means the last point has been passed.
	/// </summary>
	public virtual int GetCurrentWayPoint()
	{
		return currentWaypoint;
	}

	/// <summary>
	/// points needs at least six entries; any after the sixth are ignored.
	/// </summary>
	public virtual void SetWaypoint(GameObject[] points)
	{
		waypoint[0] = points[0].transform;
		waypoint[1] = points[1].transform;
		waypoint[2] = points[2].transform;
		waypoint[3] = points[3].transform;
		waypoint[4] = points[4].transform;
		waypoint[5] = points[5].transform;
	}
}
