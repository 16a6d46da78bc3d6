/*
 * Moves this character to a spot within 2 units, on x and z, of the closest landing point. It
 * switches to shooting once the player is within 15 units and heads for the fourth landing point
 * if the player comes within 3. Each frame, a boxed int state chosen in Update sets the velocity.
 * The body is then snapped to the terrain and turned to face target on the horizontal plane. Shots
 * go out as a Fire message, gated by SpawnPoint.CheckPlayer, reloadTime and ammoCount.
 */
using System;
using UnityEngine;

[Serializable]
public class SharkBoatGuy : MonoBehaviour
{
	private Transform[] waypoint = new Transform[6];
	public float speed = 20;
	public bool loop = true;
	private Vector3 target = Vector3.zero;
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 distFromPlayer = Vector3.zero;
	private Vector3 velocity;
	public float reloadTime = 0.5f;
	public int ammoCount = 20;
	private GameObject player;
	private int currentWaypoint;
	private float lastShot = -10.0f;
	private object seekState;
	/// <summary>
	/// These ints are boxed into seekState, and object.Equals compares the boxed values, so state
	/// checks match by number.
	/// </summary>
	private int NEXTWAYPOINT = 0;
	private int FIRING = 1;
	private int RUNNING = 2;
	private int PLAYERDIED = 3;
	private int OUTOFBULLETS = 4;
	private int RUNAWAY = 5;
	private int RUNATPLAYER = 6;
	private int ENDWAYPOINTREACHED = 7;
	public Transform[] landingPoints;
	private Transform targetLanding;
	private float terrainHeight;
	public void  Awake (  )
	{
		waypoint[0] = transform;
		animation["run"].speed = 4.0f;
		seekState = NEXTWAYPOINT;
	}

	public void  Start (  )
	{
		player = ((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).GetPlayerObject();
		terrainHeight = Terrain.activeTerrain.GetPosition().y;
		
		// Find a landing point
		int minDistance = 1000;
		
		// At least one landing point must lie within 1000 units, because targetLanding is read
		// right after the loop; each stored distance is truncated to whole units.
		foreach (Transform lp in landingPoints)
		{
			float distance = Vector3.Distance(transform.position, lp.position);
			if(distance < minDistance)
			{
				minDistance = (int)distance;
				targetLanding = lp;
			}
		}
		
		// Landing point with some jitter
		target.x = targetLanding.position.x + UnityEngine.Random.Range(-2.0f, 2.0f);
		target.z = targetLanding.position.z + UnityEngine.Random.Range(-2.0f, 2.0f);
	}

	public void  Update (  )
	{
		if (player)
		{
			distFromPlayer.x = player.transform.position.x - transform.position.x;
			distFromPlayer.z = player.transform.position.z - transform.position.z;
		}
		else
		{
			// A 50,50 offset (about 70.7 units) keeps every range check false, and no branch
			// handles PLAYERDIED, so velocity keeps its last value.
			distFromPlayer.x = 50;
			distFromPlayer.z = 50;
			seekState = PLAYERDIED;
			animation.CrossFade("stand");
		}
		if (object.Equals(seekState, NEXTWAYPOINT))
		{
			if (currentWaypoint < waypoint.Length)
			{
				moveDirection.x = target.x - transform.position.x;
				moveDirection.z = target.z - transform.position.z;
				velocity = rigidbody.velocity;
				if(moveDirection.magnitude < 1)
				{
					UnityEngine.Random.seed = (int)Time.time;
					if(distFromPlayer.magnitude < 15)
						seekState = FIRING;
					else
					{
						velocity = moveDirection.normalized * speed;
						animation.CrossFade("run");
					}
				}
				else if(distFromPlayer.magnitude < 15)
				{
					seekState = FIRING;
				}
				else
					velocity = moveDirection.normalized * speed;
			}
			else
			{
				velocity = Vector3.zero;
				seekState = FIRING;
			}
		}
		else if (object.Equals(seekState, FIRING))
		{
			velocity = Vector3.zero;
			target.x = player.transform.position.x;
			target.z = player.transform.position.z;
			velocity = (player.transform.position - transform.position).normalized * speed;
			// Beyond 3 units it stands still and fires; the first shot can go at once because
			// lastShot starts at -10. Within 3 units it keeps this frame's velocity toward the
			// player and switches to RUNAWAY.
			if(!(distFromPlayer.magnitude <= 3))
			{
				if(((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).CheckPlayer() && 
				!((Time.time - lastShot) <= reloadTime) &&
				ammoCount > 0)
				{
					SendMessage("Fire");
					animation.CrossFade("stand-fire");
					lastShot = Time.time;
					ammoCount -= 1;
				}
				velocity = Vector3.zero;
			}
			else
				seekState = RUNAWAY;
		}
		else if (object.Equals(seekState, OUTOFBULLETS) || object.Equals(seekState, RUNAWAY))
		{
			velocity = Vector3.zero;
			// This needs at least four landing points.
			target = landingPoints[3].position;
			seekState = NEXTWAYPOINT;
		}
		// Snaps to the ground each frame, the sampled height raised by the terrain's base height.
		float height = Terrain.activeTerrain.SampleHeight(transform.position)+terrainHeight;
		Vector3 position;
		position = transform.position;
		position.y = height;
		transform.position = position;
		rigidbody.velocity = velocity;
		// Matching target's height to the body's keeps LookAt turning about the vertical axis
		// only.
		target.y = rigidbody.position.y;
		transform.LookAt(target);
	}
}
