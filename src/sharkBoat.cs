using System;
using UnityEngine;

/// <summary>
/// Shark boat: heads on the water for the nearest of its landing points, lands its crew there one
/// by one through SpawnPoint.SpawnSharkBoatGuy, then waits to be sunk with nobody left aboard.
/// </summary>
[Serializable]
public class sharkBoat : MonoBehaviour
{
	public float speed = 10;
	public int numberOfMen = 4;
	public float landInterval = 1.0f;
	public Transform[] landingPoints;
	private Vector3 target = Vector3.zero;
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 velocity;
	private float lastLanding = -10.0f;
	private bool landed;

	public void  Start (  )
	{
		// Find the nearest landing point
		float minDistance = float.MaxValue;
		foreach (Transform lp in landingPoints)
		{
			float distance = Vector3.Distance(transform.position, lp.position);
			if(distance < minDistance)
			{
				minDistance = distance;
				target = lp.position;
			}
		}
	}

	public int GetNumOfMen (  )
	{
		return numberOfMen;
	}

	public void  Update (  )
	{
		moveDirection.x = target.x - transform.position.x;
		moveDirection.z = target.z - transform.position.z;
		if(!landed && moveDirection.magnitude >= 1)
			velocity = moveDirection.normalized * speed;
		else
		{
			// Landed: the crew go ashore one every landInterval seconds, and a boat with nobody
			// left aboard throws out no one when it is sunk.
			landed = true;
			velocity = Vector3.zero;
			if(numberOfMen > 0 && Time.time - lastLanding > landInterval)
			{
				((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).SpawnSharkBoatGuy(transform.position);
				lastLanding = Time.time;
				numberOfMen -= 1;
				if(numberOfMen == 0)
					((SharkBoatDamageReceiver)GetComponent(typeof(SharkBoatDamageReceiver))).NoGuys();
			}
		}
		// Boats are pinned to y = 0, the water plane.
		Vector3 position;
		position = transform.position;
		position.y = 0;
		transform.position = position;
		rigidbody.velocity = velocity;
		target.y = position.y;
		transform.LookAt(target);
	}
}
