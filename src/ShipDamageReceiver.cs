/*
 * Tracks a ship's hit points; at zero it starts the child particle emitter and schedules a
 * Detonate broadcast after detonationDelay seconds. Detonate adds killScore through SpawnPoint,
 * shows a points combo for five seconds and spawns deadReplacement if one is set.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof (Rigidbody))]
public class ShipDamageReceiver : MonoBehaviour
{
	public float hitPoints = 100f;
	public float detonationDelay;
	public int killScore = 1;
	public Transform explosion;
	public Rigidbody deadReplacement;
	public GameObject pointsCombo;
	private Vector3 explosionPosition;
	private float explosionPower = 50f;
	public void  ApplyDamage ( float damage  )
	{
		// Ignoring hits after death keeps the detonation from being scheduled again.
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
	public void  DelayedDetonate (  )
	{
		BroadcastMessage("Detonate");
	}
	public void  Detonate (  )
	{
		Destroy(gameObject);
		// Alert the Spawn script about the points increase
		((SpawnPoint)GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))).IncreaseScore(killScore);
		// Instatiate positive feedback combo
		GameObject combo;
		combo = (GameObject)Instantiate(pointsCombo, transform.position, Quaternion.identity);
		// Destroy after some seconds
		Destroy(combo, 5);
		
		if (deadReplacement)
		{
			Instantiate(deadReplacement, transform.position, transform.rotation);
		}
		
		ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		if (emitter)
		{
			emitter.emit = false;
			// Unparenting keeps the emitter alive when the ship's object is destroyed at the end
			// of the frame.
			emitter.transform.parent = null;
		}
	}
}
