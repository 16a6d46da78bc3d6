/*
 * Drives the cannonpush animation and the wheel sound from the change in yaw since the last frame.
 * Turning plays the animation forward or backward, faster for bigger turns. Holding still freezes
 * the animation and stops the audio.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAnim : MonoBehaviour {
	
	private float previousYRotation;
	public AudioClip wheels;	
	public AudioSource audioSrc;
	private bool isSndPlaying;
	
	public void Awake () {
		animation.CrossFade("cannonpush");
		animation.Play();
		
	
	}
	
	
	public void Update () {
		
		Vector3 rotAngles=transform.rotation.eulerAngles;
		
		// Changes under 0.15 degrees count as standing still. A change above 3 degrees in one
		// frame uses speed 6 instead of 2.
		if (rotAngles.y < previousYRotation -0.15f){
			// The flag keeps PlayOneShot from restarting every frame until a still frame clears
			// it.
			if(!isSndPlaying){
				audioSrc.PlayOneShot(wheels);
				isSndPlaying=true;
			}
			animation.CrossFade("cannonpush");
			if(Mathf.Abs(rotAngles.y-previousYRotation)>3){
				animation["cannonpush"].speed = 6.0F;
			}
			else{
				animation["cannonpush"].speed = 2.0F;
			}
		}
		else if (rotAngles.y > previousYRotation +0.15f){
			if(!isSndPlaying){
				audioSrc.PlayOneShot(wheels);
				isSndPlaying=true;
			}
			animation.CrossFade("cannonpush");
			if(Mathf.Abs(rotAngles.y-previousYRotation)>3){
				animation["cannonpush"].speed = -6.0F;
			}
			else{
				animation["cannonpush"].speed = -2.0F;
			}
		}else{
			animation["cannonpush"].speed = 0.0F;
			isSndPlaying=false;
			audioSrc.Stop();					//sets the audio off
		}
		
		previousYRotation=rotAngles.y;
	}
}
