/*
 * Runs one soldier that trails an officer: it walks from its own spot to one assigned point, and
 * switches to FIRING when the player comes within range or the officer reports ENDWAYPOINTREACHED.
 * SetOfficer and SetWaypointClone wire it up, and SetOfficer must come before Start, which reads
 * officer without a check. While the officer lives, the clone copies the officer's waypoint index
 * each frame. Once the officer is gone, the clone picks at random between fleeing back down the
 * officer's route and rushing forward along it. Each frame that has a player ends by pinning
 * height to the terrain, writing the rigidbody velocity and turning toward target.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class SeekerLoopingClone : MonoBehaviour
{
	private GameObject runAwayPoint;
	/// <summary>
	/// Index into waypoint: 0 is the clone's own transform, 1 its assigned point, and 2 means past
	/// the end.
	/// </summary>
	private int currentWaypoint;
	private Vector3 target;
	private Vector3 moveDirection;
	private Vector3 distFromPlayer;
	private Vector3 velocity;
	private float lastShot;
	private GameObject officer;
	private GameObject player;
	private Transform[] waypoint;
	/// <summary>
	/// The officer's waypoint array object itself, taken from GetWayPoints and not copied; RUNAWAY
	/// and RUNATPLAYER walk it.
	/// </summary>
	private Transform[] runAwayPoints;
	/// <summary>
	/// The officer's index, copied each frame while the officer lives; afterwards it is the clone's
	/// place on runAwayPoints, counted down when fleeing and up when rushing.
	/// </summary>
	private int currentOfficeWaypoint;
	public float reloadTime;
	public int ammoCount;
	public float speed;
	public bool loop;
	private float range;
	private bool doOnce;
	public GameObject musketFire;
	public Transform musketPos;
	private float waitTime;
	private Vector3 nextTarget;
	private object seekState;
	private int NEXTWAYPOINT;
	private int FIRING;
	private int RUNNING;
	private int PLAYERDIED;
	private int OUTOFBULLETS;
	private int RUNAWAY;
	private int RUNATPLAYER;
	private int ENDWAYPOINTREACHED;
	public AudioClip musketFireSnd;
	private SeekerLoopingOfficer officerComp;
	private object terrain;

	/// <summary>
	/// State codes match SeekerLoopingOfficer's, so officerComp.GetState() is compared with this
	/// class's ENDWAYPOINTREACHED. NEXTWAYPOINT is never assigned, so it stays 0.
	/// </summary>
	public SeekerLoopingClone()
	{
		target = Vector3.zero;
		moveDirection = Vector3.zero;
		distFromPlayer = Vector3.zero;
		// With reloadTime 0.5, no shot can come before Time.time passes 3.5.
		lastShot = 3f;
		waypoint = new Transform[2];
		reloadTime = 0.5f;
		ammoCount = 20;
		speed = 1.9f;
		loop = true;
		range = 25f;
		doOnce = true;
		waitTime = 1f;
		FIRING = 1;
		RUNNING = 2;
		PLAYERDIED = 3;
		OUTOFBULLETS = 4;
		RUNAWAY = 5;
		RUNATPLAYER = 6;
		ENDWAYPOINTREACHED = 7;
	}

	public virtual void Awake()
	{
		// Index 0 is the clone's own position, so the first NEXTWAYPOINT frame finds it within 1
		// unit and the walk starts at index 1.
		waypoint[0] = gameObject.transform;
		gameObject.GetComponent<Animation>()["walk-armed"].speed = 4f;
		gameObject.GetComponent<Animation>().CrossFade("walk-armed");
		seekState = NEXTWAYPOINT;
	}

	public virtual void Start()
	{
		player = ((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).GetPlayerObject();
		officerComp = officer.GetComponent(typeof(SeekerLoopingOfficer)) as SeekerLoopingOfficer;
		terrain = (Terrain)UnityEngine.Object.FindObjectOfType(typeof(Terrain));
	}

	public virtual object GetState()
	{
		return seekState;
	}

	public virtual void Update()
	{
		// Polled every frame, so while the officer sits in ENDWAYPOINTREACHED any other clone
		// state is replaced by FIRING.
		if (RuntimeServices.EqualityOperator(officerComp.GetState(), ENDWAYPOINTREACHED))
		{
			Debug.Log("officer end reached, clone firing");
			seekState = FIRING;
		}
		// Only x and z are filled, so distances are horizontal. This check comes after the officer
		// check so that a missing player ends in PLAYERDIED, which keeps the branches below that
		// read player from running.
		if (player)
		{
			distFromPlayer.x = player.transform.position.x - gameObject.transform.position.x;
			distFromPlayer.z = player.transform.position.z - gameObject.transform.position.z;
		}
		else
		{
			// 50 and 50 give a horizontal distance of about 70.7, beyond the default range of 25.
			distFromPlayer.x = 50;
			distFromPlayer.z = 50;
			seekState = PLAYERDIED;
			gameObject.GetComponent<Animation>().CrossFade("stand");
		}
		if (RuntimeServices.EqualityOperator(seekState, NEXTWAYPOINT))
		{
			// Also true once the officer has been destroyed, since Unity's equality treats
			// destroyed objects as null.
			if (officer == null)
			{
				float random = UnityEngine.Random.Range(0, 2f);
				// Rounding a draw from 0 to 2 gives 0, 1 or 2. Only draws up to 0.5 give 0 and
				// RUNAWAY, so rushing is about three times as likely as fleeing.
				random = Mathf.Round(random);
				if (random == 0)
				{
					seekState = RUNAWAY;
					// Fleeing starts one point behind the officer's last waypoint index, but not
					// below 0. RUNAWAY walks down from here and destroys the clone at index 0.
					currentOfficeWaypoint = Math.Max(currentOfficeWaypoint - 1, 0);
					((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).UpKillAmount();
				}
				else
				{
					seekState = RUNATPLAYER;
					// The rush starts at the officer's last index, with a target spread up to 10
					// units in x and z. If that index is past the route's end, the clone fires at
					// once instead.
					if (currentOfficeWaypoint < runAwayPoints.Length)
					{
						nextTarget.x = runAwayPoints[currentOfficeWaypoint].position.x + UnityEngine.Random.Range(-10f, 10f);
						nextTarget.z = runAwayPoints[currentOfficeWaypoint].position.z + UnityEngine.Random.Range(-10f, 10f);
						UnityEngine.Random.seed = (int)Time.time;
					}
					else
					{
						seekState = FIRING;
					}
				}
				speed = 3.5f;
				gameObject.GetComponent<Animation>().CrossFade("run");
				gameObject.GetComponent<Animation>()["run"].speed = 4f;
			}
			// Fails in the frame the officer is found gone, which then runs the loop or end branch
			// below.
			if (currentWaypoint < waypoint.Length && officer)
			{
				currentOfficeWaypoint = ((SeekerLoopingOfficer)officer.GetComponent(typeof(SeekerLoopingOfficer))).GetCurrentWayPoint();
				target.x = waypoint[currentWaypoint].position.x;
				target.z = waypoint[currentWaypoint].position.z;
				moveDirection.x = target.x - gameObject.transform.position.x;
				moveDirection.z = target.z - gameObject.transform.position.z;
				// Starting from the body's current velocity means a frame that only advances the
				// index keeps the present motion.
				velocity = gameObject.GetComponent<Rigidbody>().velocity;
				if (!(moveDirection.magnitude >= 1))
				{
					currentWaypoint++;
				}
				else
				{
					if (!(distFromPlayer.magnitude >= range))
					{
						gameObject.GetComponent<Animation>().CrossFade("stand-fire");
						seekState = FIRING;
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
				// With loop on, the index runs 0, 1, 2 again over the next frames, which brings
				// the clone back to its assigned point.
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
				velocity = Vector3.zero;
				target.x = player.transform.position.x;
				target.z = player.transform.position.z;
				// The zero above is overwritten at once. This velocity toward the player survives
				// only within 3 units, because the block below zeroes it otherwise.
				velocity = (player.transform.position - gameObject.transform.position).normalized * speed;
				if (!(distFromPlayer.magnitude <= 3))
				{
					if (((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).CheckPlayer())
					{
						// A shot needs all four gates: more than reloadTime since lastShot, ammo
						// left, doOnce already cleared by a pass through the else branch, and
						// waitTime below zero, which takes about a second of FIRING frames.
						if (!(Time.time <= reloadTime + lastShot) && ammoCount > 0 && !doOnce && !(waitTime >= 0))
						{
							gameObject.SendMessage("Fire");
							gameObject.GetComponent<AudioSource>().PlayOneShot(musketFireSnd);
							UnityEngine.Random.seed = (int)Time.time;
							gameObject.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.9f, 1.1f);
							gameObject.GetComponent<Animation>().CrossFade("stand-fire");
							if (musketFire)
							{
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
				}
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
							// currentWaypoint gets the old officer index and currentOfficeWaypoint
							// is reduced by one.
							currentWaypoint = currentOfficeWaypoint--;
							seekState = RUNAWAY;
						}
						else
						{
							if (RuntimeServices.EqualityOperator(seekState, RUNAWAY))
							{
								// Walks down runAwayPoints, lowering the index on each arrival.
								// E.g. starting at 2, it walks to point 2, then to point 1;
								// reaching point 1 drops the index to 0, and the clone is
								// destroyed without visiting point 0.
								target.x = runAwayPoints[currentOfficeWaypoint].position.x;
								target.z = runAwayPoints[currentOfficeWaypoint].position.z;
								moveDirection.x = target.x - gameObject.transform.position.x;
								moveDirection.z = target.z - gameObject.transform.position.z;
								velocity = gameObject.GetComponent<Rigidbody>().velocity;
								if (!(moveDirection.magnitude >= 1))
								{
									currentOfficeWaypoint--;
								}
								else
								{
									velocity = moveDirection.normalized * speed;
								}
								// A start index of 0 destroys the clone in its first RUNAWAY
								// frame.
								if (currentOfficeWaypoint <= 0)
								{
									UnityEngine.Object.Destroy(gameObject);
								}
							}
							else
							{
								if (RuntimeServices.EqualityOperator(seekState, RUNATPLAYER))
								{
									// Walks forward along runAwayPoints, each target again spread
									// up to 10 units. It fires once within a fixed 25 units of the
									// player (not range) or after the last point.
									if (currentOfficeWaypoint < runAwayPoints.Length)
									{
										target.x = nextTarget.x;
										target.z = nextTarget.z;
										moveDirection.x = target.x - gameObject.transform.position.x;
										moveDirection.z = target.z - gameObject.transform.position.z;
										velocity = gameObject.GetComponent<Rigidbody>().velocity;
										if (!(moveDirection.magnitude >= 1))
										{
											currentOfficeWaypoint++;
											if (currentOfficeWaypoint < runAwayPoints.Length)
											{
												nextTarget.x = runAwayPoints[currentOfficeWaypoint].position.x + UnityEngine.Random.Range(-10f, 10f);
												nextTarget.z = runAwayPoints[currentOfficeWaypoint].position.z + UnityEngine.Random.Range(-10f, 10f);
												UnityEngine.Random.seed = (int)Time.time;
											}
											else
											{
												seekState = FIRING;
												gameObject.GetComponent<Animation>().CrossFade("stand-fire");
											}
										}
										else
										{
											if (!(distFromPlayer.magnitude >= 25))
											{
												seekState = FIRING;
												gameObject.GetComponent<Animation>().CrossFade("stand-fire");
											}
											else
											{
												velocity = moveDirection.normalized * speed;
											}
										}
									}
									else
									{
										if (loop)
										{
											currentOfficeWaypoint = 0;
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
									if (RuntimeServices.EqualityOperator(seekState, ENDWAYPOINTREACHED))
									{
									}
								}
							}
						}
					}
				}
			}
		}
		if (player)
		{
			// SampleHeight is called late-bound on the Terrain held as object; its result becomes
			// the new y, which keeps the clone on the ground.
			object height = UnityRuntimeServices.Invoke(terrain, "SampleHeight", new object[]{gameObject.transform.position}, typeof(MonoBehaviour));
			Vector3 position = gameObject.transform.position;
			position.y = RuntimeServices.UnboxSingle(height);
			gameObject.transform.position = position;
			gameObject.GetComponent<Rigidbody>().velocity = velocity;
			// Setting target.y to the body's own height keeps LookAt from tilting the clone.
			target.y = gameObject.GetComponent<Rigidbody>().position.y;
			gameObject.transform.LookAt(target);
		}
	}

	public virtual void SetOfficer(GameObject off, float ran)
	{
		officer = off;
		range = ran;
		runAwayPoints = ((SeekerLoopingOfficer)officer.GetComponent(typeof(SeekerLoopingOfficer))).GetWayPoints();
	}

	/// <summary>
	/// Index 1 gets the given point, converted to Transform by the Boo runtime when it is not one
	/// already.
	/// </summary>
	public virtual void SetWaypointClone(object points)
	{
		waypoint[0] = gameObject.transform;
		object obj = points;
		if (!(points is Transform))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Transform));
		}
		waypoint[1] = (Transform)obj;
	}
}
