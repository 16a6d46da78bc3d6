/*
 * Orbits this camera around the player object supplied by SpawnPoint, turning mouse and keyboard
 * axes into yaw and pitch each frame unless SpawnPoint reports a pause. Start must run first,
 * since it looks up SpawnPoint and the target that LateUpdate relies on. Only pitch is clamped, so
 * yaw grows freely.
 */
using UnityEngine;

[System.Serializable]
[UnityEngine.AddComponentMenu("Camera-Control/Mouse Orbit")]
public class MouseOrbitNoXRot : MonoBehaviour {
	
	private Transform target;

	public float heightOffset = 0.0f;	
	public float distance = 10.0f;
	
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	
	public int yMinLimit = -20;
	public int yMaxLimit = 80;



	private float x = 0.0f;
	private float y = 0.0f;
	
	private bool isInvert = false;
	
	public float initRot=0f;
	
	private SpawnPoint spawnPoint;
	
	
	public void Start () {
		
		x=initRot;
		y=0;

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
		
	public void LateUpdate () {
		if(target && !spawnPoint.GetPause()){
			// Mouse input turns twice as fast as the keyboard axis: at xSpeed 250, a full Mouse X
			// reading adds 5 degrees per frame and a full Horizontal reading adds 2.5.
			x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
			x += Input.GetAxis("Horizontal") * xSpeed * 0.01f;
			
			if(!isInvert){
				y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
				y -= Input.GetAxis("Vertical") * ySpeed * 0.01f;	
			}else{
				y += Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
				y += Input.GetAxis("Vertical") * ySpeed * 0.01f;		
			}
			
			// Pitch is held between yMinLimit and yMaxLimit; x is never clamped, so the camera can
			// circle the player fully.
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			
			Vector3 targetPosition = target.position;
			targetPosition.y += heightOffset;
			
			// Places the camera distance units behind the rotated view, around the target raised
			// by heightOffset. For example, with no rotation, distance 10, heightOffset 2 and the
			// target at the origin, the camera sits at (0, 2, -10).
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + targetPosition;
				
			transform.rotation = rotation;		
			transform.position = position;
		}
	}
	
	public static float ClampAngle (float angle, float min, float max) { 
		return Mathf.Clamp (angle, min, max); 
	}
}
