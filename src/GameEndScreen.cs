/*
 * Draws the end-of-game screen on each GUI pass: a full-screen background, a Menu button that
 * loads scene 0, and a centred column of congratulation and credit labels in the skin's MenuSkin
 * style.
 */
using UnityEngine;

[System.Serializable]
public class GameEndScreen : MonoBehaviour
{
	
	
	public GUISkin customGuiSkin;
	public Texture SkirmishBackground;
	
	public virtual void OnGUI(){
	GUI.skin = customGuiSkin;
    
    GUIStyle style = GUI.skin.FindStyle("MenuSkin");
     
   
	GUI.DrawTexture( new Rect(0, 0, Screen.width, Screen.height), SkirmishBackground);

        if (GUI.Button(new Rect((Screen.width/2)-140, Screen.height-70, 280, 48), "Menu"))
		Application.LoadLevel(0);
		
		// Labels use zero-size rects anchored at the screen centre, so where they appear depends
		// on the MenuSkin style; offsets run from 200 above centre to 250 below.
		GUI.Label(new Rect(Screen.width/2,Screen.height/2 - 200 ,0,0), "Congratulations", style);
		GUI.Label(new Rect(Screen.width/2,Screen.height/2 - 100 ,0,0), "Credits", style);
		GUI.Label(new Rect(Screen.width/2,Screen.height/2 +  10 ,0,0), "Alex Carter", style);
		GUI.Label(new Rect(Screen.width/2,Screen.height/2 +  50 ,0,0), "Sam Brooks", style);
		GUI.Label(new Rect(Screen.width/2,Screen.height/2 +  90 ,0,0), "Jordan Hale", style);
		GUI.Label(new Rect(Screen.width/2,Screen.height/2 + 130 ,0,0), "Morgan Reed", style);
		GUI.Label(new Rect(Screen.width/2,Screen.height/2 +  170 ,0,0), "Taylor Quinn", style);
		GUI.Label(new Rect(Screen.width/2,Screen.height/2 +  210 ,0,0), "Casey Lowe", style);
		GUI.Label(new Rect(Screen.width/2,Screen.height/2 +  250,0,0), "Robin Marsh", style);
	}
}
