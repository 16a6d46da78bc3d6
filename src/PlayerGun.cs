using UnityEngine;

[System.Serializable]
public class PlayerGun : MonoBehaviour {
	
	public Rigidbody projectile;
	
	public float initialSpeed =20.0f;	//initial velocity of the cannon ball
	public int trajectory=4;	//holds the arc the cannon ball will follow
	
	public float reloadTime=0.5f;	//time to reload is 0.5 seconds
	private int ammoCount=100;	//amount of ammunition available
	
	private float lastShot=-10;	//holds the time of the last shot
	
	private GameObject gun;
	private Transform barrel;		//hold the gun and barrel of the cannon	

	private Transform playerCamera;
	
	private bool infiniteAmmo;		//set through SetMode
	
	
	public int angleTweak=100;
	public GameObject fireEffect;	//holds an effect triggered when the PlayerFire.cs broadcats the method down
	private GameObject player;
	
	public AudioClip cannonFire;
	public AudioSource audioSrc;

	public void Start () {
		
		// Start needs objects named "SpawnPoint", "Camera" and "gun". Any team value other than
		// "confederate", including an unset one, uses the union barrel.
		player=(GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint)) as SpawnPoint).GetPlayerObject();
		
		playerCamera=GameObject.Find("Camera").transform;
		
		string tempTeam = PlayerPrefs.GetString("team");
		
		if(tempTeam=="confederate"){
		barrel=GameObject.Find("confederate_barrel").transform;
		gun=GameObject.Find("gun");
		}else{
		barrel=GameObject.Find("union_barrel").transform;
		gun=GameObject.Find("gun");
		}
	}	
	
	
	public void SetAmmo(int amount){
		
		ammoCount=amount;
	}
	
	public void SetMode(int mode){
		
		// Modes other than 0 and 1 leave infiniteAmmo unchanged. It starts as false.
		if (mode==1)
			infiniteAmmo=true;
		else if (mode==0)
			infiniteAmmo=false;
	}
	
	//function to use the cannon and shoot
	public void PlayerFire () {
		
		int power;	
		Rigidbody instantiatedProjectile;
		Object effect;	//holds the effect object to be instantiated
		
		if (!infiniteAmmo){	//decreasing ammo version

			// lastShot starts at -10, so the first shot is never blocked. With reloadTime 0.5, a
			// shot at t=3 blocks the next one until after t=3.5.
			if (Time.time > reloadTime + lastShot && ammoCount>0){
				
				instantiatedProjectile = Instantiate(projectile,gun.transform.position,transform.rotation) as Rigidbody;		//instantiate the cannon ball
				effect = Instantiate(fireEffect,gun.transform.position,barrel.rotation);	//instantiate the effect														
				Destroy(effect,3);	//destroy the effect after three seconds
				
				// localRotation.x is a quaternion component in -1..1, not degrees, so power lies
				// within ±angleTweak and is truncated. For example, x=-0.1 with angleTweak 100
				// gives 10.
				power=(int)(-barrel.localRotation.x*angleTweak);
				
// apply velocity of the cannon ball
				instantiatedProjectile.velocity = transform.TransformDirection(new Vector3(0,power, initialSpeed));
				
				//play the audio effect				
				audioSrc.PlayOneShot(cannonFire);
				
				// Both the projectile and the root object need colliders, or this call fails.
				Physics.IgnoreCollision(instantiatedProjectile.collider, transform.root.collider);	//not react with its own root collider
				
				lastShot = Time.time;		//update last shot
				ammoCount-=1;	
			}	
			
			// This runs on every fire request, even while reloading, so at zero ammo each press
			// calls Surrender again.
			if(ammoCount<=0)
				(GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint)) as SpawnPoint).Surrender();
			
		}else if(infiniteAmmo){		// infinite Ammo version
			
			Debug.Log("using inf ammo");
			
			if (Time.time > reloadTime + lastShot){		
				
				instantiatedProjectile = Instantiate(projectile,gun.transform.position,transform.rotation) as Rigidbody;
				effect = Instantiate(fireEffect,gun.transform.position,barrel.rotation);
				Destroy(effect,3);
				
				power=(int)(-barrel.localRotation.x*angleTweak);
				
// apply velocity of the cannon ball
				instantiatedProjectile.velocity = transform.TransformDirection(new Vector3(0,power, initialSpeed));
				
				//play the audio effect
				audioSrc.PlayOneShot(cannonFire);
		
				
				Physics.IgnoreCollision(instantiatedProjectile.collider, transform.root.collider);
				
				lastShot = Time.time;
				ammoCount-=1;	
			}
		}

	}
	
	public int GetAmmoCount(){
		return ammoCount;
	}
	
	/// <summary>
	/// No upper limit is applied to the count.
	/// </summary>
	public void UpAmmoCount(int amount){
		ammoCount+=amount;
	}
	
}
