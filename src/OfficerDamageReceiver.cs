/*
 * Tracks an enemy's hit points and, once they reach zero, turns on any child particle emitter and
 * after detonationDelay seconds broadcasts Detonate. Detonate removes the object, adds killScore
 * through SpawnPoint, and spawns the optional points combo, dead replacement and weapon
 * replacement. It throws these replacements with a velocity built from the position last passed to
 * SetExplosionPos, then stops the emitter and unparents it so its smoke can finish.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class OfficerDamageReceiver : MonoBehaviour {
	
	public float hitPoints=100.0f;							//hitpoint has to be >0
	public float detonationDelay;								//interval before the delayedDetonate
		
	public int killScore=1;								//+1 score for player on kill
	
	public Rigidbody deadReplacement;						//to be instantiated when the object explodes
	public GameObject pointsCombo;
	
	public GameObject weaponReplace;
	private Vector3 explosionPosition;
	private float explosionPower = 50.0f;
	
	public virtual void ApplyDamage(float damage){
		
		// Once hit points are spent, further damage is ignored, so the detonation is scheduled
		// only once.
		if (hitPoints <= 0)
			return;
		
		hitPoints-=damage;								//update the hitpoints	
	
		if (hitPoints<=0){

			ParticleEmitter emitter = (ParticleEmitter) GetComponentInChildren(typeof(ParticleEmitter));
			if (emitter)
				emitter.emit = true;
	
			Invoke("DelayedDetonate",detonationDelay);
		}
	}
	
	public virtual void SetExplosionPos(Vector3 explostionPos){
		
		explosionPosition=explostionPos;
		
	}
	
	
	
	public virtual void DelayedDetonate(){
		// BroadcastMessage calls Detonate on every component of this object and its children that
		// defines it.
		BroadcastMessage("Detonate");
	}	
	
	public virtual void Detonate(){
		
		Destroy(gameObject);
		
		//increase the player score
		SpawnPoint sp = GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint)) as SpawnPoint;
		sp.IncreaseScore(killScore);
		
		
		//instantiate a combo of pointsCombo		
		if (pointsCombo){
			GameObject combo=Instantiate(pointsCombo,transform.position, Quaternion.identity) as GameObject;
			Destroy(combo,5);
		}
		
		
		//instantiate the deadReplacement
		if (deadReplacement){
			Rigidbody rb= Instantiate(deadReplacement,transform.position, transform.rotation) as Rigidbody;
			
			//instantiate the weaponreplace if exists
			GameObject wrObj = null;
			if (weaponReplace)
				wrObj =Instantiate(weaponReplace,transform.position, transform.rotation) as GameObject;
			
			// Each of x and z becomes a velocity component: values in [0, 1) give 50, values in
			// (-1, 0) give -50, and anything else gives 50 divided by the value. For example, 5
			// gives 10, -2 gives -25, and 0 gives 50.
			if(explosionPosition.x<1.0f && explosionPosition.x>=0){
				explosionPosition.x=explosionPower;
			}else if(explosionPosition.x>-1.0f && explosionPosition.x<=0){
				explosionPosition.x=-explosionPower;
			}else{
				explosionPosition.x=explosionPower/explosionPosition.x;
			}
			
			// The distance is measured after x has been rewritten, and the tiny constant avoids
			// dividing by zero. For example, a distance of 10 gives dist 0.5, so the upward
			// component is 100.
			float dist=(Vector3.Distance(transform.position,explosionPosition)+0.0001f)/20;
			explosionPosition.y=explosionPower/dist;
			
			if(explosionPosition.z<1.0f && explosionPosition.z>=0){
				explosionPosition.z=explosionPower;
			}else if(explosionPosition.z>-1.0f && explosionPosition.z<=0){
				explosionPosition.z=-explosionPower;
			}else{
				explosionPosition.z=explosionPower/explosionPosition.z;
			}
						
			// The weapon flies off at a fifth of the body's velocity.
			if (weaponReplace)
				wrObj.rigidbody.velocity=explosionPosition*0.2f;
			rb.rigidbody.velocity=explosionPosition;
		}
		
		
		//detach the smoke so it disappears after it finished emitting
		ParticleEmitter em = (ParticleEmitter) GetComponentInChildren(typeof(ParticleEmitter));
		if (em){
			em.emit = false;
			em.transform.parent = null;
		}
	}	
}
