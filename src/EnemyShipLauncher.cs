using UnityEngine;

[System.Serializable]
public class EnemyShipLauncher : MonoBehaviour {
    
    public Rigidbody projectile;
	public float initialSpeed = 20;
	int trajectory = 18;
	ContactPoint previousHitVector;
	Vector3	distFromPlayer	= Vector3.zero;
	Vector3 distFromHit	= Vector3.zero;
	float cannonWobble;
   
    public GameObject fireEffect;
	public AudioClip fireSound;
	 public Transform gun;


	public virtual void Awake(){
		// Upward speed starts as an int from 15 to 19; the int overload of Random.Range excludes
		// 20.
		trajectory = Random.Range(15,20);
	}


	public virtual void Fire ( Transform player ) {
		
		
		
		// The gun is turned to face the player first, because the velocity below is built in the
		// gun's axes.
		gun.LookAt(player);
		audio.PlayOneShot ( fireSound );
		//find horizontal distance to player
		distFromPlayer.x = player.position.x - transform.position.x;
		distFromPlayer.z = player.position.z - transform.position.z;
		
		//find horizontal distance to the previous hit
		distFromHit.x = previousHitVector.point.x - transform.position.x;
		distFromHit.z = previousHitVector.point.z - transform.position.z;
		
		
		//instantiate fireEffect at the gun
		GameObject temp = (GameObject)Instantiate(fireEffect, gun.transform.position, gun.transform.rotation);
		//Destoy the effect after three seconds
        Destroy(temp, 3.0f); 
		
		//if the previous hit was more than three away from the player 
		if ( Mathf.Abs(distFromHit.magnitude - distFromPlayer.magnitude) > 3) {
			//if the shot went beyond the player, lower the trajectory
			if ( distFromHit.magnitude	>	distFromPlayer.magnitude ) {
				
			trajectory		=	(int)(trajectory - Random.Range (0.5f,8.0f));
			}

			//if the shot fell short of the player, raise the trajectory
			if ( distFromHit.magnitude	<	distFromPlayer.magnitude ) {
				
			// Truncation to int means raising 18 by 0.5 to 8 gives 18 to 25.
			trajectory		=	(int)(trajectory + Random.Range (0.5f,8.0f));
			}
			//create a wobble
			cannonWobble = Random.Range(-2.0f, 2.0f);
			}
			//if the shot is within 3 of the player
			else{
				cannonWobble = Random.Range(-1.0f, 1.0f);
			}
       		Vector3 startPos=gun.position;
			startPos.z+=1.0f;
       		Rigidbody clone;
//intantiate the projectile
          	clone = (Rigidbody)Instantiate(projectile, startPos, transform.rotation);
          	// Unlike the cannon, velocity follows the gun's axes, so a higher trajectory still
          	// adds upward speed relative to the aimed gun.
          	clone.velocity = gun.TransformDirection(new Vector3(cannonWobble,trajectory, initialSpeed));//apply the speed and cannonWobble
			//set the projectile to belong to cannon, so it can report where it hit
			((EnemyCannonBallShip)clone.GetComponent( typeof(EnemyCannonBallShip) )).SetOwner(this.gameObject);
			  // Ignore collisions
      			
			    Physics.IgnoreCollision( clone.collider, transform.root.collider);
		}
		
	
	public virtual void SetPreviousHit ( ContactPoint hit ) {
		previousHitVector = hit;
	}
}
