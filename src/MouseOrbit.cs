using UnityEngine;


[System.Serializable]
[UnityEngine.AddComponentMenu("Camera-Control/Mouse Orbit")]
public class MouseOrbit : MonoBehaviour {
	
	private Transform target;
	public float heightOffset = 0.0f;		
	public float distance = 10.0f;	
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public int yMinLimit = -20;
	public int yMaxLimit = 80;
	// allow x rotation limits
	public int xMinLimit = -20;
	public int xMaxLimit = 80;
	private float x = 0.0f;
	private float y = 0.0f;
	private bool isInvert = false;
	public float initRot=0f;
	private SpawnPoint spawnPoint;
	
	//Start position of camera
	public void Start () {		
		
		x=initRot;
		y=0;

		// Start needs a scene object named "SpawnPoint" with a SpawnPoint component and a player
		// object already available from it. Otherwise these lines throw.
		spawnPoint = GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint)) as SpawnPoint;		
		
		GameObject pObj=spawnPoint.GetPlayerObject();		
		target = pObj.transform;
		
		// Let the rigid body change rotation
	   	if (rigidbody)
			rigidbody.freezeRotation = false;			
		
	}
	
	
	public void SetInverse(bool invert){
		isInvert=invert;
	}
	
	// during update , the camera moves around the player	
	public void LateUpdate () {
		// While paused the input is ignored, but x and y keep their values, so the camera resumes
		// at the same angle.
		if(target && !spawnPoint.GetPause()){
			//horizontal mouse movevent
			x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
			x += Input.GetAxis("Horizontal") * xSpeed * 0.01f;			
			if(!isInvert){
				//vertical mouse movement
				y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
				y -= Input.GetAxis("Vertical") * ySpeed * 0.01f;				
			}else{
				//vertical mouse movement
				y += Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
				y += Input.GetAxis("Vertical") * ySpeed * 0.01f;					
			}
			//delimite the camera rotation
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			//allow us to have a limit rotation on x axe 
			x = ClampAngle(x, xMinLimit, xMaxLimit);
			
			//set the camera rotation based on y and x
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			
			//set the position based on player position and camera offset
			Vector3 targetPosition = target.position;
			targetPosition.y += heightOffset;
			
			// The camera sits distance units behind the target along the rotated -Z axis. For
			// example, with x=0, y=0, distance=10 and heightOffset=2, it is 10 units behind on -Z
			// and 2 above the target's pivot.
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + targetPosition;
				
			//transform camera values	
			transform.rotation = rotation;				
			transform.position = position;
		}
	}
	
	
	/// <summary>
	/// This is a plain clamp with no wrap-around, so x stays between xMinLimit and xMaxLimit
	/// (default -20..80) and never wraps past them.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) { 
		return Mathf.Clamp (angle, min, max); 
	}
}
