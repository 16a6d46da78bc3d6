/*
 * Steers a ship along five waypoints, looping by default. With loop off, the ship holds at the
 * route's end, shooting and spawning boats through SpawnPoint until numberOfBoats reaches zero. It
 * then swaps in a six-point leave route found by scene object names and follows it in MOVEOFF. At
 * the end of that route the ship is destroyed and the score raised by one, or the route restarts
 * if loop is on. Each frame ends by pinning height to the terrain, writing velocity and turning
 * the ship smoothly toward target.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class SeekerLoopingShip : MonoBehaviour
{
	private Transform[] waypoint;
	public float speed;
	public bool loop;
	private Vector3 target;
	private Vector3 moveDirection;
	private Vector3 distFromPlayer;
	private Vector3 velocity;
	/// <summary>
	/// Boats still to spawn at the end point; reaching zero there switches the ship to its leave
	/// route.
	/// </summary>
	public int numberOfBoats;
	private float startTime;
	/// <summary>
	/// Budget of 8000 that ENDWAYPOINTREACHED drains each frame by elapsedTime; once it is below
	/// zero, a boat spawns and the budget refills.
	/// </summary>
	private float spawnTime;
	private float elapsedTime;
	private GameObject player;
	private int currentWaypoint;
	private float lastShot;
	public float reloadTime;
	public int ammoCount;
	private bool doOnce;
	private object seekState;
	private int NEXTWAYPOINT;
	private int FIRING;
	private int RUNNING;
	private int PLAYERDIED;
	private int OUTOFBULLETS;
	private int RUNAWAY;
	private int RUNATPLAYER;
	private int ENDWAYPOINTREACHED;
	private int MOVEOFF;
	public float smooth;
	private object terrain;

	public SeekerLoopingShip()
	{
		waypoint = new Transform[5];
		speed = 20;
		loop = true;
		target = Vector3.zero;
		moveDirection = Vector3.zero;
		distFromPlayer = Vector3.zero;
		numberOfBoats = 3;
		lastShot = -10f;
		reloadTime = 0.5f;
		ammoCount = 20;
		doOnce = true;
		FIRING = 1;
		RUNNING = 2;
		PLAYERDIED = 3;
		OUTOFBULLETS = 4;
		RUNAWAY = 5;
		RUNATPLAYER = 6;
		ENDWAYPOINTREACHED = 7;
		MOVEOFF = 8;
	}

	public virtual void Awake()
	{
		spawnTime = 8000f;
		elapsedTime = (startTime = Time.time);
		seekState = NEXTWAYPOINT;
		terrain = (Terrain)UnityEngine.Object.FindObjectOfType(typeof(Terrain));
	}

	public virtual void Start()
	{
		player = ((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).GetPlayerObject();
		// SetWaypoint must have filled index 0 before Start, which reads it without a check and
		// faces the ship toward it.
		target.x = waypoint[currentWaypoint].position.x;
		target.z = waypoint[currentWaypoint].position.z;
		target.y = gameObject.GetComponent<Rigidbody>().position.y;
		gameObject.transform.LookAt(target);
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
		}
		if (RuntimeServices.EqualityOperator(seekState, NEXTWAYPOINT))
		{
			if (currentWaypoint < waypoint.Length)
			{
				target.x = waypoint[currentWaypoint].position.x;
				target.z = waypoint[currentWaypoint].position.z;
				moveDirection.x = target.x - gameObject.transform.position.x;
				moveDirection.z = target.z - gameObject.transform.position.z;
				velocity = gameObject.GetComponent<Rigidbody>().velocity;
				if (!(moveDirection.magnitude >= 1))
				{
					currentWaypoint++;
				}
				else
				{
					// Within 15 units of the player the ship goes to FIRING, which steers on and
					// returns to the route.
					if (!(distFromPlayer.magnitude >= 15))
					{
						seekState = FIRING;
					}
					else
					{
						velocity = moveDirection.normalized * speed;
					}
				}
			}
			else
			{
				// With loop true, the ship circles the route without end; ENDWAYPOINTREACHED is
				// reached only with loop false, and the velocity stays zero there.
				if (loop)
				{
					currentWaypoint = 0;
				}
				else
				{
					velocity = Vector3.zero;
					seekState = ENDWAYPOINTREACHED;
				}
			}
		}
		else
		{
			if (RuntimeServices.EqualityOperator(seekState, FIRING))
			{
				// The ship keeps its course near the player: back to its route, or to its leave
				// points once its last boat is out.
				velocity = moveDirection.normalized * speed;
				seekState = numberOfBoats == 0 ? MOVEOFF : NEXTWAYPOINT;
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
										// elapsedTime counts from startTime and is subtracted
										// whole every frame, so the drain speeds up. After a spawn
										// resets startTime, at a steady 60 frames per second frame
										// k subtracts k/60, and the 8000 is spent after about 16
										// seconds. The first spawn comes sooner, because startTime
										// dates from Awake.
										elapsedTime = Time.time - startTime;
										spawnTime -= elapsedTime;
										if (!(spawnTime >= 0) && numberOfBoats > 0)
										{
											spawnTime = 8000f;
											startTime = Time.time;
											((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).SpawnBoat();
											numberOfBoats--;
										}
										// Shots are gated by reloadTime, ammo and doOnce only,
										// with no waitTime; the player's Transform goes along with
										// the Fire message.
										if (((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).CheckPlayer())
										{
											if (!(Time.time <= reloadTime + lastShot) && ammoCount > 0 && !doOnce)
											{
												gameObject.SendMessage("Fire", player.transform);
												lastShot = Time.time;
												ammoCount--;
											}
											else
											{
												doOnce = false;
											}
										}
										// Checked in the same frame as a spawn, so the last boat
										// and the switch to MOVEOFF happen together.
										if (numberOfBoats == 0)
										{
											((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).UpKillAmount();
											seekState = MOVEOFF;
											waypoint = new Transform[6];
											waypoint[0] = GameObject.Find("shipleavewaypoint1").transform;
											// Index 1 repeats index 0, so on reaching the first
											// leave point the next index is met at once.
											waypoint[1] = waypoint[0];
											waypoint[2] = GameObject.Find("shipleavewaypoint11").transform;
											waypoint[3] = GameObject.Find("shipleavewaypoint12").transform;
											waypoint[4] = GameObject.Find("shipleavewaypoint13").transform;
											waypoint[5] = GameObject.Find("shipleavewaypoint14").transform;
											currentWaypoint = 0;
										}
									}
									else
									{
										if (RuntimeServices.EqualityOperator(seekState, MOVEOFF))
										{
											if (currentWaypoint < waypoint.Length)
											{
												target.x = waypoint[currentWaypoint].position.x;
												target.z = waypoint[currentWaypoint].position.z;
												moveDirection.x = target.x - gameObject.transform.position.x;
												moveDirection.z = target.z - gameObject.transform.position.z;
												velocity = gameObject.GetComponent<Rigidbody>().velocity;
												if (!(moveDirection.magnitude >= 1))
												{
													currentWaypoint++;
												}
												else
												{
													if (!(distFromPlayer.magnitude >= 15))
													{
														seekState = FIRING;
													}
													else
													{
														velocity = moveDirection.normalized * speed;
													}
												}
											}
											else
											{
												// loop applies here too: left true, it makes the
												// ship repeat the leave route and never be
												// destroyed.
												if (loop)
												{
													currentWaypoint = 0;
												}
												else
												{
													velocity = Vector3.zero;
													// Destroy takes effect at the end of the frame, so
													// the score call and the movement code below still
													// run.
													UnityEngine.Object.Destroy(gameObject);
													((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).IncreaseScore(1);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// Unlike in the soldier scripts, this runs whether or not there is a player.
		object height = UnityRuntimeServices.Invoke(terrain, "SampleHeight", new object[]{gameObject.transform.position}, typeof(MonoBehaviour));
		Vector3 position = gameObject.transform.position;
		position.y = RuntimeServices.UnboxSingle(height);
		gameObject.transform.position = position;
		gameObject.GetComponent<Rigidbody>().velocity = velocity;
		// Flattening y keeps the ship level; Slerp by smooth times frame time turns it part of the
		// way each frame, so a smooth of 0 leaves it facing as before.
		Vector3 lookDirection = target - gameObject.transform.position;
		lookDirection.y = 0;
		Quaternion targetRotation = Quaternion.LookRotation(lookDirection);
		gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, targetRotation, smooth * Time.deltaTime);
	}

	/// <summary>
	/// points needs at least five entries, and this must run before Start.
	/// </summary>
	public virtual void SetWaypoint(GameObject[] points)
	{
		waypoint[0] = points[0].transform;
		waypoint[1] = points[1].transform;
		waypoint[2] = points[2].transform;
		waypoint[3] = points[3].transform;
		waypoint[4] = points[4].transform;
	}
}
