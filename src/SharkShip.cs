/*
 * Sails a ship along its waypoints at a fixed height of zero, easing its heading toward the
 * current target. After it reaches the second waypoint, it sends Fire with the player's transform
 * when SpawnPoint.CheckPlayer allows. It also asks SpawnPoint to spawn a shark boat at
 * boatSpawnPoint whenever the countdown goes negative.
 */
using System;
using UnityEngine;

[Serializable]
public class SharkShip : MonoBehaviour
{
	public Transform[] waypoint;
	public float speed = 20;
	public bool loop = true;
	private Vector3 target = Vector3.zero;
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 distFromPlayer = Vector3.zero;
	private Vector3 velocity;
	private float startTime;
	private float elapsedTime;
	private GameObject player;
	private int currentWaypoint;
	private float lastShot = -10.0f;
	public float reloadTime = 0.5f;
	public int ammoCount = 20;
	private bool doOnce = true;
	private object seekState;
	private int NEXTWAYPOINT = 0;
	private int FIRING = 1;
	private int RUNNING = 2;
	private int PLAYERDIED = 3;
	private int OUTOFBULLETS = 4;
	private int RUNAWAY = 5;
	private int RUNATPLAYER = 6;
	private int ENDWAYPOINTREACHED = 7;
	private int MOVEOFF = 8;
	public int spawnBoatInterval = 5;
	private int spawnBoatCountdown;
	private bool inRange;
	public float smooth = 2f;
	public Transform boatSpawnPoint;
	public void  Awake (  )
	{
		spawnBoatCountdown = spawnBoatInterval;
		elapsedTime = startTime = Time.time;
		seekState = NEXTWAYPOINT;
	}

	public void  Start (  )
	{
		player = ((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).GetPlayerObject();
	}

	public void  Update (  )
	{
		elapsedTime = Time.time - startTime;
		// The int cast truncates toward zero: with an interval of 5, 5.5 seconds gives 0 and only
		// 6 seconds gives -1, so a spawn needs at least 6 seconds.
		spawnBoatCountdown = (int)(spawnBoatInterval - elapsedTime);
		
		if (object.Equals(seekState, NEXTWAYPOINT))
		{
			if (currentWaypoint < waypoint.Length)
			{
				target.x = waypoint[currentWaypoint].position.x;
				target.z = waypoint[currentWaypoint].position.z;
				moveDirection.x = target.x - transform.position.x;
				moveDirection.z = target.z - transform.position.z;
				velocity = rigidbody.velocity;
				
				if(inRange)
				{
					// The first frame that passes the player check only clears doOnce, so shooting
					// starts on a later frame.
					if(((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).CheckPlayer())
						if(!((Time.time - lastShot) <= reloadTime) &&
						ammoCount > 0 &&
						doOnce==false)
						{
							SendMessage("Fire", player.transform);
							lastShot = Time.time;
							ammoCount -= 1;
						}
						else
							doOnce = false;
					if(spawnBoatCountdown<0)
					{
						// Resetting startTime restarts the countdown; while the ship is out of
						// range the countdown keeps falling, so a boat spawns on the first frame
						// in range.
						startTime = Time.time;
						spawnBoatCountdown = spawnBoatInterval;
						((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).SpawnSharkBoat(boatSpawnPoint);
					}
				}
				
				if(moveDirection.magnitude < 1)
				{
					// A waypoint counts as reached within 1 unit; passing the second one sets
					// inRange, and nothing here clears it.
					currentWaypoint += 1;
					// In range to spawn sharks
					if(currentWaypoint>1)
					    inRange= true;
				}
				else
					velocity = moveDirection.normalized * speed;
			}
			else if (loop)
			{
				// On the frame that wraps to the first waypoint, velocity keeps its previous
				// value.
				currentWaypoint = 0;
			}
			else
			{
				velocity = Vector3.zero;
				seekState = ENDWAYPOINTREACHED;
			}
		}
		Vector3 position;
		position = transform.position;
		position.y = 0;
		transform.position = position;
		rigidbody.velocity = velocity;
		
		Vector3 direction;
		direction = target - transform.position;
		direction.y = 0;
		Quaternion targetRotation;
		targetRotation = Quaternion.LookRotation(direction);
		// Each frame Slerp covers smooth times deltaTime of the remaining turn; for example, 2 at
		// 50 fps turns 4% toward the target.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, smooth * Time.deltaTime);
	}

	public void  SetWaypoint ( GameObject[] points  )
	{
		// Both arrays need at least six entries, and only the first six points are copied.
		waypoint[0] = points[0].transform;
		waypoint[1] = points[1].transform;
		waypoint[2] = points[2].transform;
		waypoint[3] = points[3].transform;
		waypoint[4] = points[4].transform;
		waypoint[5] = points[5].transform;
	}
}
