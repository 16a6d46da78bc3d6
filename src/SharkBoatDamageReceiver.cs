/*
 * Counts down a shark boat's hit points and, at zero, starts its child particle emitter and
 * schedules a broadcast of Detonate after detonationDelay seconds. Detonate adds killScore through
 * SpawnPoint and shows a points combo for five seconds. Unless NoGuys ran first, it also spawns
 * the wreck and crew halves, whose launch velocity is built from the point passed to
 * SetExplosionPos.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof (Rigidbody))]
public class SharkBoatDamageReceiver : MonoBehaviour
{
	public float hitPoints = 100f;
	public float detonationDelay;
	public int killScore = 1;
	public Rigidbody deadReplacement;
	public GameObject halfMan;
	public GameObject pointsCombo;
	private Vector3 explosionPosition;
	private float explosionPower = 50f;
	private bool isGuys = true;
	public void  ApplyDamage ( float damage  )
	{
		// Hits after death are ignored, so the detonation is scheduled only once; for example, 100
		// hp hit by 60 twice drops to 40, then to -20.
		if (hitPoints<=0)
			return;
		hitPoints -= damage;
		if (hitPoints<=0)
		{
			ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
			if (emitter)
			{
				emitter.emit = true;
			}
			Invoke("DelayedDetonate", detonationDelay);
		}
	}
	public void  SetExplosionPos ( Vector3 explostionPos  )
	{
		explosionPosition = explostionPos;
	}
	public void  NoGuys (  )
	{
		isGuys = false;
	}
	public void  DelayedDetonate (  )
	{
		BroadcastMessage("Detonate");
	}
	public void  Detonate (  )
	{
		// Unity destroys the object at the end of the frame, so the code below can still read
		// transform.
		Destroy(gameObject);
		// Alert the Spawn script about the points increase
		((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).IncreaseScore(killScore);
		// Instatiate positive feedback combo
		GameObject combo;
		combo = (GameObject)Instantiate(pointsCombo, transform.position, Quaternion.identity);
		// Destroy after some seconds
		Destroy(combo, 5);
		
		if (isGuys)
		{
			if (deadReplacement)
			{
				Instantiate(deadReplacement, transform.position, transform.rotation);
			}
			
			GameObject replacement = null;
			for(int guys=0; guys<((sharkBoat)GetComponent(typeof(sharkBoat))).GetNumOfMen(); guys++)
			{
				replacement = (GameObject)Instantiate(halfMan, transform.position, transform.rotation);
				
				// explosionPosition is rewritten on every pass, so each half gets a different
				// velocity: x in [0,1) becomes 50, x in (-1,0) becomes -50, and any other x
				// becomes 50/x (x = 2 gives 25).
				if(!(explosionPosition.x >=1 || explosionPosition.x<0))
					explosionPosition.x = explosionPower;
				else if(!(explosionPosition.x<=-1 || explosionPosition.x>0))
					explosionPosition.x = -explosionPower;
				else
					explosionPosition.x = explosionPower/explosionPosition.x;
				
				
				float distance = (Vector3.Distance(transform.position, explosionPosition)+0.0001f)/20;
				// y is 50 divided by a twentieth of the distance to the rewritten point, so a
				// point 40 units away gives about 25.
				explosionPosition.y = explosionPower/distance;
				
				if(!(explosionPosition.z >=1 || explosionPosition.z<0))
					explosionPosition.z = explosionPower;
				else if(!(explosionPosition.z<=-1 || explosionPosition.z>0))
					explosionPosition.z = -explosionPower;
				else
					explosionPosition.z = explosionPower/explosionPosition.z;
				
				
				replacement.rigidbody.velocity = explosionPosition;
			}
		}
		ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		if (emitter)
		{
			emitter.emit = false;
			// Unparenting keeps the emitter from being destroyed along with the boat.
			emitter.transform.parent = null;
		}
	}
}
