/*
 * Shell fired by EnemyShipLauncher. It removes itself after timeOut seconds or on its first
 * collision, where it spawns an explosion aligned to the surface, passes the contact point to its
 * owner launcher and plays fireSound.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
[System.Serializable]
public class EnemyCannonBallShip : MonoBehaviour {
	public GameObject explosion;
	public float timeOut = 3.0f;
	public AudioClip fireSound;
	
	GameObject owner;
	
	public virtual void Start () {
		Invoke("Kill", timeOut);
	}
	
	public virtual void OnCollisionEnter (Collision collision) {				
		var contactPoint = collision.contacts[0];		
		var contactRotation = Quaternion.FromToRotation(Vector3.up, contactPoint.normal);
		Instantiate(explosion, contactPoint.point, contactRotation);

		if(owner)
		((EnemyShipLauncher)owner.GetComponent( typeof(EnemyShipLauncher)) ).SetPreviousHit(contactPoint);
		
			AudioSource.PlayClipAtPoint ( fireSound, transform.position );
		Kill();
	}
	
	public virtual void Kill () {
		ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		if (emitter) 
			emitter.emit = false;

		// Children are unparented so they outlive the Destroy below, and their emission was
		// stopped first so the trail stops growing.
		transform.DetachChildren();		
		Destroy (this.gameObject);
	}
	
	public virtual void SetOwner (GameObject ownerCannon)
	{
		owner = ownerCannon;
		Debug.Log("owner set");
	}

}
