/*
 * In-game HUD and menus. Start finds the SpawnPoint, reads the game mode, takes the player's
 * PlayerDamageReceiver and PlayerGun, and records the starting hit points. OnGUI then toggles
 * pause on Escape or p and draws the pause menu, the win and lose screens, the wave banner and the
 * high-score banner. While SpawnPoint reports a player, it also draws the score, health bar and
 * ammo readout. The Show, Hide and Set methods only flip flags that OnGUI reads. Restart, replay
 * and campaign targets come from the name stored in PlayerPrefs under "level".
 */
using UnityEngine;

[System.Serializable]
public class GuiScript : MonoBehaviour {  
	
	public GUISkin guiSkin;

    public Texture Crest;
    public Texture Swirl;
    public Texture SmallSwirl;
    public Texture Line;
    public Texture RedLine;
    public Texture Soldier;
	public Texture ammoBox;
	public Texture highScoreText;
public int boxCount = 10;
public int pad = 10;
public float healthBarWidth = 500;



string wave;

/// <summary>
/// Read once in Start and truncated to int; the health bar scales current hit points against it.
/// </summary>
int hitPointTotal;
bool showMessage;
bool showWinScreen;
bool showLooseScreen;

/// <summary>
/// hit and countDown drive the red flash behind the health bar: SetHit starts it at 0.4 seconds and
/// OnGUI counts it down.
/// </summary>
bool hit = false;
float countDown;

SpawnPoint spawnPoint;
private bool showHighScore;

PlayerDamageReceiver playerDmgRec;
PlayerGun playerGun;



bool isPaused;
/// <summary>
/// 0 shows the ammo count in the HUD, 1 shows "infinite".
/// </summary>
int gameMode ;
bool invToggle;
bool muted;
int score;

public AudioListener audioList;


public virtual void SetMessage(string Msg) {
    wave = Msg;
}

public virtual void ShowMessage() {
    showMessage = true;
}

public virtual void HideMessage() {
    showMessage = false;
}
public virtual void ShowHighScore() {
    showHighScore = true;
}
public virtual void HideHighScore() {
    showHighScore = false;
}
public virtual void ShowWinScreen () {
    showWinScreen = true;
}
public virtual void ShowLooseScreen () {
    showLooseScreen = true;
}



public virtual void Awake () {}

/// <summary>
/// Needs a scene object named SpawnPoint whose player carries PlayerDamageReceiver and PlayerGun.
/// Time.timeScale persists across scene loads, so it is reset to 1 here along with the cursor
/// state.
/// </summary>
public virtual void Start(){
	
	spawnPoint = GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint)) as SpawnPoint;
	
	gameMode = spawnPoint.GetMode ();
	
	GameObject player = spawnPoint.GetPlayerObject();
	
	playerDmgRec = player.GetComponent( typeof(PlayerDamageReceiver)) as PlayerDamageReceiver;
	playerGun = player.GetComponent( typeof(PlayerGun)) as PlayerGun;
	
	
	this.hitPointTotal = (int)playerDmgRec.GetHitPoints ();
	
	
	Time.timeScale = 1.0f;
	isPaused = false;
	spawnPoint.UnPause();
	Screen.showCursor = false;
	Screen.lockCursor = true;
	}

public virtual void OnGUI(){
	
	
	
	
	GUI.skin = guiSkin;
    
    GUIStyle style = GUI.skin.FindStyle("Hud");
     
   
	GUIStyle style2 = GUI.skin.FindStyle("littleX");
     
     // Only a key-down event equals these, so each press flips the pause state once; presses are
     // ignored while spawnPoint.GetState() returns true.
     if(Event.current.Equals(Event.KeyboardEvent("Escape")) || Event.current.Equals(Event.KeyboardEvent("p")))
	if(!spawnPoint.GetState())
	if(isPaused)
	{
		Time.timeScale = 1.0f;
		isPaused = false;
		spawnPoint.UnPause();
		Screen.showCursor = false;
		Screen.lockCursor = true;
	}
	else{
		// A time scale of 0.00001 leaves gameplay effectively frozen, and Time.deltaTime shrinks
		// with it.
		Time.timeScale = 0.00001f;
		isPaused = true;
		spawnPoint.Pause();
		Screen.showCursor = true;
		Screen.lockCursor = false;
	}
	
	if (isPaused) {
	GUI.Label(new Rect(Screen.width/2 - 60, Screen.height/2, 100, 60), "Paused", style);
	
	
	if (GUI.Button(new Rect(Screen.width/2-205 , Screen.height/2+ 50, 200, 48), "Resume"))
	{
		Time.timeScale = 1.0f;
		isPaused = false;
		spawnPoint.UnPause();
		Screen.showCursor = false;
		Screen.lockCursor = true;
	}
		if (GUI.Button(new Rect(Screen.width/2+5 , Screen.height/2+ 50, 200, 48), "QUIT"))
		Application.LoadLevel(0);
		
	if (GUI.Button(new Rect(Screen.width/2-100, Screen.height/2+125, 200, 50), "Restart"))
	{
		// Maps the stored level name to a scene index: mine 7, valley 8, china 9, harbour 10,
		// shark 11. Any other name loads nothing, but the unpause steps below still run.
		string lvl = PlayerPrefs.GetString("level");
	
	if(lvl == "mine")
	Application.LoadLevel(7);
	else if(lvl == "valley")
	Application.LoadLevel(8);
	else if(lvl == "china")
	Application.LoadLevel(9);
	else if(lvl == "harbour")
	Application.LoadLevel(10);
	else if(lvl == "shark")
	Application.LoadLevel(11);
			Time.timeScale = 1.0f;
		isPaused = false;
		spawnPoint.UnPause();
		Screen.showCursor = false;
		Screen.lockCursor = true;
	}
	if(!muted)
	{
	// AudioListener.volume is global, so this mutes all audio in the game.
	if( GUI.Button(new Rect(Screen.width/2-225 , Screen.height/2-140, 450, 50), "Mute Sound"))
	{
	AudioListener.volume = 0.0f;
	
			muted = true;
	}
	}
	else if(muted)
	{
		if( GUI.Button(new Rect(Screen.width/2-225 , Screen.height/2-140, 450, 50), "Unmute Sound"))
		{
		
	AudioListener.volume = 1.0f;
	
			muted = false;
		
		}
		
	}
	
	
	if(invToggle)
	{
		if( GUI.Button(new Rect(Screen.width/2-225 , Screen.height/2-80, 450, 50), "Mouse Invert: On"))
		{
			invToggle = false;
			GameObject cam = GameObject.Find("Camera");
			
			MouseOrbit mouseOrbit = (MouseOrbit)cam.GetComponent(typeof(MouseOrbit));
			mouseOrbit.SetInverse(false);
		}
	}
	else
	{
		
		if( GUI.Button(new Rect(Screen.width/2-225 , Screen.height/2-80, 450, 50), "Mouse Invert: Off"))
		{
			GameObject cam = GameObject.Find("Camera");
			
			MouseOrbit mouseOrbit = (MouseOrbit)cam.GetComponent(typeof(MouseOrbit));
			mouseOrbit.SetInverse(true);
			
			invToggle = true;
		}
		
	}
	
	
	}
	
	if(showWinScreen)
	{
		GUIStyle styleHS = GUI.skin.FindStyle("MenuSkin");
		
		
	 GUI.Label(new Rect(Screen.width/2 - 210, 160, 200, 60), "Score");
     
score = spawnPoint.GetScore();
     
   
     GUI.Label(new Rect(Screen.width/2 - 170, 160, 500, 60), score.ToString());
	
	if (GUI.Button(new Rect(Screen.width/2-140 , Screen.height/2+ 150, 280, 48), "Continue"))
	
	{
		// Continue advances the stored level along with the scene: mine to valley (3), valley to
		// china (4), china to harbour (5), and harbour to shark (6) only when chinadone is 1,
		// otherwise back to china (4). Shark sets skirmunlock and loads scene 12.
		string lvl = PlayerPrefs.GetString("level");
	
	if(lvl == "mine")
	{
		
		PlayerPrefs.SetString("level", "valley");
		Application.LoadLevel(3);
		
	}
	else if(lvl == "valley")
{
	
	PlayerPrefs.SetString("level", "china");

	Application.LoadLevel(4);
}
	else if(lvl == "china")
	{
	Application.LoadLevel(5);

		
		
	PlayerPrefs.SetString("level", "harbour");
	}
	else if(lvl == "harbour")
	{
		if(PlayerPrefs.GetInt("chinadone") == 1)
		{
	
		
	PlayerPrefs.SetString("level", "shark");
	Application.LoadLevel(6);
		}
		else
		{
			Application.LoadLevel(4);
		
		
			PlayerPrefs.SetString("level", "china");
		}
	}
		
		
	else if(lvl == "shark")
{
	PlayerPrefs.SetInt("skirmunlock", 1);//unlock skirmish map
	Application.LoadLevel(12);
}
}
	}

if(showLooseScreen)
	{
		
	 GUI.Label(new Rect(Screen.width/2 - 210, 160, 200, 60), "Score");
     
score = spawnPoint.GetScore();
     
   
     GUI.Label(new Rect(Screen.width/2 - 170, 160, 500, 60), score.ToString());
     
	// Uses the same name-to-scene mapping as Restart on the pause menu.
	if (GUI.Button(new Rect(Screen.width/2-330 , Screen.height/2+ 150, 280, 48), "Replay"))
	{	string lvl = PlayerPrefs.GetString("level");
	
	if(lvl == "mine")
	Application.LoadLevel(7);
	else if(lvl == "valley")
	Application.LoadLevel(8);
	else if(lvl == "china")
	Application.LoadLevel(9);
	else if(lvl == "harbour")
	Application.LoadLevel(10);
	else if(lvl == "shark")
	Application.LoadLevel(11);
}
			
		
		if(GUI.Button(new Rect(Screen.width/2+50 , Screen.height/2+ 150, 280, 48), "Quit"))
		Application.LoadLevel(0);
	
	}


     if (showMessage) {
		
		
	
		
        // The group clips the banner to the top 400 pixels; inner coordinates are relative to its
        // corner, which here is the screen origin.
        GUI.BeginGroup(new Rect(0, 0, Screen.width, 400));

		

		
		  GUI.DrawTexture(new Rect(Screen.width/2 - 100, 105, 200, 1), Line);
		  GUI.DrawTexture(new Rect(Screen.width/2 - 100, 108, 200, 1), Line);
		  
			
			GUI.Label(new Rect(0, 120, Screen.width, 120), wave);
			
			
			GUI.DrawTexture(new Rect(Screen.width/2 - Crest.width/2, 220, Crest.width, Crest.height), Crest);      
			
		
		
		
		
		GUI.DrawTexture(new Rect(Screen.width/2 - 25, 50, 50, 40), Soldier);
		
		
			
		
		 
		  
		  
		GUI.DrawTexture(new Rect(Screen.width/2 - 85, 53, 60, 30), Swirl);
		// A negative width mirrors the texture. The first swirl spans centre-85 to centre-25, and
		// this rect starts at centre+85 and extends 60 pixels left to centre+25.
		GUI.DrawTexture(new Rect(Screen.width/2 - 85 + 170 , 53, -60, 30), Swirl);
		
		GUI.DrawTexture(new Rect(Screen.width/2 - 85 - 85, 220, 64, 32), SmallSwirl);
		GUI.DrawTexture(new Rect(Screen.width/2 - (- 85)+ 85, 220, -64, 32), SmallSwirl);
          GUI.DrawTexture(new Rect(Screen.width/2 - 100, 210, 200, 1), Line);
		  GUI.DrawTexture(new Rect(Screen.width/2 - 100, 213, 200, 1), Line);
        GUI.EndGroup();
    }
	if(showHighScore){
		
          GUI.DrawTexture(new Rect(Screen.width/2 - 300 , Screen.height/2 -35, 600, 71), highScoreText);

	} 
	
	
	if(spawnPoint.CheckPlayer() )
	{
		GUI.Label(new Rect(Screen.width / 2 - 460, Screen.height - 130, 460, 60), "Score", style);
     score = spawnPoint.GetScore();
   
     GUI.Label(new Rect(Screen.width / 2 - 5, Screen.height - 130, 500, 60), score.ToString(), style);
       
		 GUI.Label(new Rect(Screen.width / 2 - 460, Screen.height - 50, 460, 80), "Health", style);
		
float curHealth = playerDmgRec.GetHitPoints ();
		
		// The expression reduces to healthBarWidth * curHealth / hitPointTotal; with 500 width and
		// 60 of 100 hit points, the bar is 300 pixels.
		float width = (healthBarWidth/100) * 100 / hitPointTotal * curHealth;
		
		if(hit){
			
	// Ten pixels wider and taller, offset 5 left and 5 up, so it frames the health line below with
	// a 5-pixel border.
	GUI.DrawTexture(new Rect(Screen.width/2-5 , Screen.height - 45, width+10, 20), RedLine);
	countDown -= Time.deltaTime;
			
			// countDown drops on every OnGUI call, which can run more than once per frame, and the
			// flash ends on the first call after it goes below zero.
			if(!(countDown >= 0))
			hit = false;
		}
		
	GUI.DrawTexture(new Rect(Screen.width/2 , Screen.height - 40, width, 10), Line);
	

	int ammo = playerGun.GetAmmoCount ();
	// Integer ceiling division: 25 ammo gives (25+9)/10 = 3, 10 gives 1, and 0 gives 0.
	boxCount = (ammo + 9) / 10;
	
	
	 GUI.Label(new Rect(Screen.width / 2 - 460, Screen.height - 90, 460, 80), "Ammo", style);
	 
		GUI.DrawTexture(new Rect(Screen.width/2 + pad , Screen.height - 110, ammoBox.width,ammoBox.height), ammoBox);
		 GUI.Label(new Rect(Screen.width / 2 + pad +  + ammoBox.width , Screen.height - 110, 60, 80), "x",style2);
		 if(gameMode == 0)
		 GUI.Label(new Rect(Screen.width / 2 + pad +  + ammoBox.width + 45 , Screen.height - 86, 500, 60), ammo.ToString(), style);
		 else if(gameMode == 1 )
		 GUI.Label(new Rect(Screen.width / 2 + pad +  + ammoBox.width + 40, Screen.height - 86, 500, 60), "infinite", style);
		  
	}
}

public virtual void SetHit(){
	
	// A hit during a running flash does not restart the 0.4-second timer.
	if(!hit)
	{
		hit = true;
		countDown = 0.4f;
	}

}

public virtual void Update () {}

}
