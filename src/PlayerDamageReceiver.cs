/*
 * Holds the player's hit points and flags every hit on the GuiScript attached to the object named
 * Camera. At zero hit points it schedules Detonate after detonationDelay seconds. Detonate removes
 * the player and, when cannonReplacement is set, spawns two dead pieces and the cannon replacement
 * side by side and pushes the pieces apart. It then reports the death to SpawnPoint. Start must
 * find the camera before ApplyDamage runs.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class PlayerDamageReceiver : MonoBehaviour {
	
	private float hitPoints=1500;			//the player starts with 1500 points

	
	public float detonationDelay=0;	//delay before detonating

	public Rigidbody deadReplacement;
	public Rigidbody deadReplacementTwo;
	
	public GameObject cannonReplacement;
	
	private GameObject playerCamera;
	
	public void Awake () {
	
	}
	
	public void Start () {	
		
		playerCamera = GameObject.Find("Camera");
		
	}
	
	public void ApplyDamage(float damage){
		
		if (hitPoints <= 0)
			return;
		
		hitPoints-=damage;								//update the hitpoints	
		
		if (hitPoints<=0)
			Invoke("DelayedDetonate",detonationDelay);
		
		// The GUI is told of every hit, including the one that kills.
		GuiScript playerGui = playerCamera.GetComponent(typeof(GuiScript)) as GuiScript;	//retrieve the GuiScript component from the main camera
		playerGui.SetHit();
	}
		
	public void SetHealth(float amount){
		
		hitPoints=amount;
	
	}
	
	public float GetHitPoints(){
		
		return hitPoints;
		
	}
	
	public void DelayedDetonate(){
			
		Detonate();

	}	
	
	public void Detonate(){
		
		//destroy self
		Destroy (gameObject);
		//instantiate the dead replacement object
		if (cannonReplacement){
						
			
			// The transform is moved by -1, then +2, then -1 along x, which puts the pieces on
			// either side of the cannon. For example, a player at x 5 gives pieces at 4 and 6 and
			// the cannon at 5.
			float xVal = transform.position.x-1;
			Vector3 nextPos=transform.position;	
			nextPos.x=xVal;
			transform.position=nextPos;
			
			Rigidbody firstPiece = Instantiate(deadReplacement,transform.position, transform.rotation) as Rigidbody;
			
			xVal = transform.position.x+2;
			nextPos=transform.position;
			nextPos.x=xVal;
			transform.position=nextPos;

			Rigidbody secondPiece = Instantiate(deadReplacementTwo,transform.position, transform.rotation) as Rigidbody;


			xVal = transform.position.x-1;
			nextPos=transform.position;
			nextPos.x=xVal;
			transform.position=nextPos;

			Instantiate(cannonReplacement,transform.position, transform.rotation);	
			

			Vector3 explosionPosition=new Vector3(0,0,0);
			
			// The first piece is pushed toward negative x, positive y and negative z, each by up
			// to 20.5, on top of the player's own velocity.
			explosionPosition.x=-Random.Range(0, 20.5f); 
			explosionPosition.y= Random.Range(0, 20.5f);
			explosionPosition.z=-Random.Range(0, 20.5f);			
			
			// Reseeding right after the first draws makes the second piece's push, and all later
			// random values, the same on every death.
			Random.seed = 34224552;
			
			firstPiece.rigidbody.velocity=rigidbody.velocity+explosionPosition;
			firstPiece.angularVelocity=rigidbody.angularVelocity+explosionPosition;
			
			explosionPosition.x= Random.Range(0, 20.5f); 
			explosionPosition.y= Random.Range(0, 20.5f);
			explosionPosition.z=-Random.Range(0, 20.5f);	
			
			secondPiece.rigidbody.velocity=rigidbody.velocity+explosionPosition;
			secondPiece.angularVelocity=rigidbody.angularVelocity+explosionPosition;
			
		}
			
		//Player death
		SpawnPoint sp = GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint)) as SpawnPoint;
		sp.PlayerDead();
	}
	
}
