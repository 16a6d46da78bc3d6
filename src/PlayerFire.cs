using UnityEngine;

[System.Serializable]
public class PlayerFire : MonoBehaviour {
	
	public float reloadTime=0.5f;	//time to reload is 0.5 seconds
	
	private float lastShot=-10;	//holds the time of the last shot
	
	/// <summary>
	/// One broadcast per press: holding the button fires once, and releasing it re-arms.
	/// </summary>
	private bool fireHeld=false;
	
	private SpawnPoint spawnComp;


	public void Start () {
		
		spawnComp = GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint)) as SpawnPoint;
		
	
	}
	
	// if the fire button is pressed and the shot is allowed, the cannon fires
	public void Update () {			//checks mouse stuff
		// No shot is fired while paused or while spawnComp.CheckState() returns true.
		if (Input.GetButton("Fire1")&& fireHeld==false && !spawnComp.CheckState() && !spawnComp.GetPause()){
			BroadcastMessage("PlayerFire");	//sends a message to PlayerGun.cs
			fireHeld=true;
		}
		if(Input.GetButtonUp("Fire1")){
			fireHeld=false;
		}
	
	}
}
