/*
 * Runs one level as a state machine held in the gameState string. Awake reads team and mode from
 * PlayerPrefs, spawns the player and a flag, and binds the opposing side's enemy prefabs. Update
 * then steps through announcements, spawning, completion checks and a win, loss or surrender.
 * During WAVES a timer calls SpawnWave, which by level name spawns squads, cannons, ships or shark
 * ships on routes picked at random from scene objects found by name. Each spawn raises killTarget
 * and reported kills raise killAmount; a wave completes when its spawn count is reached and kills
 * catch up. LateUpdate turns kills within one frame into combo bonuses.
 */
using UnityEngine;

[System.Serializable]

public class SpawnPoint : MonoBehaviour {

	//squad member spawner
	public GameObject unionOfficer;
	public GameObject unionFlagOfficer;
	public GameObject confedOfficer;
	public GameObject confedFlagOfficer;
	public GameObject unionSquadMember;
	public GameObject confedSquadMember;
	
	/// <summary>
	/// Enemy prefabs chosen in Awake from the side opposite the player; the spawn methods
	/// instantiate from these slots rather than from the public union and confed fields.
	/// </summary>
	GameObject officer;
	GameObject flagOfficer;
	GameObject squadMember;
	
	/// <summary>
	/// Length given to squadWaypoints in Awake; GrabSquadWaypoints writes entries 0 to 5, so this
	/// must be at least 6.
	/// </summary>
	public int noOfSquadWayPoints = 6;

	//enemy cannon
	public GameObject unionEnemyCannon;
	public GameObject confedEnemyCannon;
	/// <summary>
	/// Length given to cannonWayPoints in Awake; every cannon route writes entries 0 to 5, so this
	/// must be at least 6.
	/// </summary>
	public int noOfCannonWayPoints = 6;
	

	//enemy boats
	public GameObject unionBoat;
	public GameObject confedBoat;
	/// <summary>
	/// Length given to boatWayPoints in Awake; GrabBoatWaypoints writes entries 0 to 5, so this
	/// must be at least 6.
	/// </summary>
	public int noOfBoatWayPoints = 6;
	public GameObject unionBoatGuy;
	public GameObject confedBoatGuy;
	/// <summary>
	/// Length given to boatguyWayPoints in Awake; it is filled alongside the boat route and needs
	/// at least 6 entries as well.
	/// </summary>
	public int noOfBoatGuyWayPoints = 6;
	
	//enemy ship
	public GameObject ship;
	public int noOfShipWayPoints = 6;
	
	GameObject boat;
	GameObject boatGuy;
	GameObject enemyCannon;
	
	//shark boats
	public GameObject unionSharkBoat;
	public GameObject confedSharkBoat;
	GameObject sharkBoat;
	public GameObject unionSharkBoatGuy;
	public GameObject confedSharkBoatGuy;
	GameObject sharkBoatGuy;
	public GameObject sharkShip;
	/// <summary>
	/// SpawnSharkShip picks one of two ship and position pairs: sharkShip at this point or
	/// sharkShip2 at sharkShipSpawnPos2.
	/// </summary>
	public Transform sharkShipSpawnPos;

	public GameObject sharkShip2;
	public Transform sharkShipSpawnPos2;
	
	/// <summary>
	/// Four fixed spots used only on the shark level, where Start places one enemy shark boat at
	/// each.
	/// </summary>
	public Transform initBoat1;
	public Transform initBoat2;
	public Transform initBoat3;
	public Transform initBoat4;

	//player stuff
	public GameObject unionPlayer;
	public GameObject confedPlayer;
	public Transform flagPos;
	public GameObject confedFlag;
	public GameObject unionFlag;

	
	//spawning enemies
	public int[] noInWaves;
	/// <summary>
	/// Index of the last wave, set in Awake to noInWaves.Length - 1; FINISHINGWAVE declares the
	/// level won once currentWave passes it.
	/// </summary>
	int noInWavesSize;

	/// <summary>
	/// Seconds between SpawnWave calls in mode 0, indexed by currentWave, so it needs at least as
	/// many entries as noInWaves.
	/// </summary>
	public int[] waveTimes;
	
	int score;
	
	/// <summary>
	/// Zero-based wave index into noInWaves and waveTimes; the messages show it plus one.
	/// </summary>
	int currentWave = 0;
	
	/// <summary>
	/// SpawnWave calls made in the current wave; FINISHINGWAVE resets it to 0.
	/// </summary>
	int waveCount = 0;

	/// <summary>
	/// Countdown to the next SpawnWave call while in WAVES; starting it at 1 makes the first group
	/// of each wave arrive about a second after the wave begins.
	/// </summary>
	float spawnTime = 1;
	
	
	//attacks
	public int startingAmmo;
	public int ammoFillUP;
	public float playerHealth;
	
	//gui
		//combo kills
	public GameObject doubleKillCombo;
	public GameObject tripleKillCombo;
	public GameObject quadKillCombo;
	public GameObject epicKillCombo;
	public GameObject legKillCombo;
	public GameObject plusAmmo;
	
		//levelstates
	public float guiTimeOut;
	/// <summary>
	/// Level name that selects the spawn logic in SpawnWave, the cannon route set, the shark
	/// opening boats, the message wording, the PlayerPrefs high score keys and the unlocks.
	/// </summary>
	public string level;

	bool isPlayer = true;
	bool isCannon = false;
	bool isShip = false;
	bool isBoat = false;
	bool isBoatGuy = false;
	
		//gui done
		
	private string gameState;
	/// <summary>
	/// killTarget sums the enemies spawned this wave (8 per squad, 1 per cannon, ship or boat) and
	/// killAmount the kills reported; FINISHINGWAVE waits until killAmount reaches killTarget.
	/// </summary>
	int killTarget = 0;
	int killAmount = 0;

	/// <summary>
	/// Shared message timer; Update only decreases it while startWaveTimeout or endWaveTimeout is
	/// set.
	/// </summary>
	float guiTime; 
	/// <summary>
	/// startWaveTimeout makes Update hide the current message when guiTime runs out; endWaveTimeout
	/// makes STARTINGWAVES and WAITFORNEXTWAVE wait for guiTime before announcing a wave.
	/// </summary>
	bool startWaveTimeout = true;
	bool endWaveTimeout = true;

	//waypoints
	GameObject[] squadWaypoints;
	GameObject squadWaypointPos;
	GameObject[] boatWayPoints;
	GameObject boatWayPointPos;
	GameObject[] boatguyWayPoints;
	GameObject boatguyWayPointPos;
	GameObject[] cannonWayPoints;
	GameObject cannonWayPointPos;
	

	//player spawn
	public Transform playerPos;
	public Quaternion playerRot;
	GameObject playerCamera;
	GameObject player;
	
	//radius of enemy spawn
	public float minRange = 25;
	public float maxRange = 40;
	
	//combo checker
	int comboKillCount = 0;
	int previousComboKillCount = 0;
	/// <summary>
	/// Position where combo pop-ups appear, set through SetLastImpactPoint; it stays at
	/// Vector3.zero until first set.
	/// </summary>
	Vector3 lastImpactPoint;
	
	//victory sound
	public AudioClip confederateLooseTune;
	public AudioClip confederateWinTune;
	public AudioClip unionLooseTune;
	public AudioClip unionWinTune;
	public AudioClip nextWaveTune;
	
	/// <summary>
	/// Becomes union or confed in Awake; the end states play the confederate tunes when the enemy
	/// is union and the union tunes otherwise.
	/// </summary>
	string enemyTeam;
	
	
	//win and loose camera
	public Camera mainCamera;
	public Camera cameraWin;
	public Camera cameraLoose;
	
	//pause function
	bool isPaused = false;
	
	//disable mouselook when level ended
	bool isDisabled = false;
	
	/// <summary>
	/// Set to true by each end state and read through GetState.
	/// </summary>
	bool isGameOver =false;
	

	//skirmishNumber
	int gameMode;
	/// <summary>
	/// Freeplay (mode 1) values: groups per wave and seconds between spawns; FINISHINGWAVE raises
	/// both as waves pass.
	/// </summary>
	public int skirmishGroupNumber = 10;
	public int skirmishFreqNumber = 7;
	
	/// <summary>
	/// Shark level counterpart of skirmishGroupNumber; skirmishFreqNumber serves as the spawn
	/// interval for both in mode 1.
	/// </summary>
	public int sharkGroupNumber = 2;
	public int sharkFreqNumber = 10;
	
	/// <summary>
	/// One-based wave number shown in mode 1 messages, including the final waves-survived message.
	/// </summary>
	int skirmishWaveCount = 1;
	
	//awake
	public void  Awake() {
		
		//destroy menu sounds
		if(GameObject.Find ("MenuMusic(Clone)"))
			Destroy(GameObject.Find("MenuMusic(Clone)"));
		
		//mouse look initialisation
		Screen.showCursor = false;
		Screen.lockCursor = true;
	
		
		//initialize variables
		squadWaypoints = new GameObject[noOfSquadWayPoints];
		cannonWayPoints = new GameObject[noOfCannonWayPoints];
		boatWayPoints = new GameObject[noOfBoatWayPoints];
		boatguyWayPoints = new GameObject[noOfBoatGuyWayPoints];
		skirmishWaveCount = 1;
			
		spawnTime = 1;
		score = 0;
		currentWave=0;
		waveCount = 0;
		killAmount = 0;
		killTarget = 0;
		isPlayer = true;
		isCannon = false;
		isShip = false;
		isBoat = false;
		isBoatGuy = false;
		startWaveTimeout = true;
		isGameOver = false;
		
		//combo initialisation
		comboKillCount =0;
		previousComboKillCount = 0;
		
		// set length of number of enemies in total
		noInWavesSize = noInWaves.Length - 1;
		
		// set gui timeout variable
		guiTime = guiTimeOut;
		// With guiTime full and endWaveTimeout true, STARTINGWAVES waits one guiTimeOut before
		// announcing wave 1.
		endWaveTimeout = true;
		
		//set the game state to starting stage
		gameState = "STARTINGWAVES";

		// Holds whichever flag the team branch spawns, so the scale-up below applies in all three
		// branches.
		GameObject tempFlg = null;		
		
		//player spawning
		if (PlayerPrefs.GetString("team") == "confederate")
		{
			// A confederate player gets every enemy slot filled from the union prefabs; the union
			// branch below does the reverse.
			player = (GameObject)Instantiate(confedPlayer, playerPos.position, playerRot);  			//spawn in correct player
			enemyTeam = "union";																		//enemy team is union
			
			
			//initialise infantry
			officer = unionOfficer;
			flagOfficer = unionFlagOfficer;
			squadMember = unionSquadMember;
			boat = unionBoat;
			boatGuy = unionBoatGuy;
			enemyCannon = unionEnemyCannon;
			sharkBoat = unionSharkBoat;
			sharkBoatGuy = unionSharkBoatGuy;
			
			//place player team flag
			tempFlg = (GameObject)Instantiate(unionFlag, flagPos.position, flagPos.rotation);
			 
			
		}
		else if (PlayerPrefs.GetString("team") == "union")
		{	
			player = (GameObject)Instantiate(unionPlayer, playerPos.position, playerRot);				//spawn in correct player
			enemyTeam = "confed";																		//enemy team is confed
			
			//initialise infantry
			officer = confedOfficer;
			flagOfficer = confedFlagOfficer;
			squadMember = confedSquadMember;
			boat = confedBoat;
			boatGuy = confedBoatGuy;
			enemyCannon = confedEnemyCannon;
			sharkBoat = confedSharkBoat;
			sharkBoatGuy = confedSharkBoatGuy;
			
			//place player team flag
			tempFlg = (GameObject)Instantiate(confedFlag, flagPos.position, flagPos.rotation);
			
		}
		else //in case of game starts without menus
		{
			// With no team stored, the level runs as union and writes that choice to PlayerPrefs
			// so later reads agree.
			player = (GameObject)Instantiate(unionPlayer, playerPos.position, playerRot);				//spawn in correct player
			enemyTeam = "confed";																		//enemy team is confed
			
			//initialise infantry
			officer = confedOfficer;
			flagOfficer = confedFlagOfficer;
			squadMember = confedSquadMember;
			boat = confedBoat;
			boatGuy = confedBoatGuy;
			enemyCannon = confedEnemyCannon;
			sharkBoat = confedSharkBoat;
			sharkBoatGuy = confedSharkBoatGuy;
			
			//place player team flag
			tempFlg = (GameObject)Instantiate(confedFlag, flagPos.position, flagPos.rotation);
			
			PlayerPrefs.SetString("team", "union");
		}
		
		// Doubles the spawned flag's scale on every axis.
		tempFlg.transform.localScale = new Vector3(2,2,2);
		
		//find player camera
		playerCamera = GameObject.Find ("Camera");
		
		//set cameras
		cameraWin.enabled =false;
		cameraLoose.enabled = false;
		
		//set variables
		isDisabled = false;
		
		//initialize player stuff
		player.GetComponent<PlayerGun>().SetAmmo(startingAmmo);
		player.GetComponent<PlayerDamageReceiver>().SetHealth(playerHealth);
		
		//gamemode
		if (PlayerPrefs.GetInt("gamemode") ==1) gameMode = 1;
		else gameMode = 0;
		
		// Any stored gamemode other than 1, including none, gives mode 0, the fixed wave list;
		// mode 1 is freeplay with growing waves.
		player.GetComponent<PlayerGun>().SetMode(gameMode);

	}
	
	// Use this for initialization
	public void  Start () {
		
		// Start runs after Awake, so sharkBoat already holds the enemy-side prefab; the four
		// opening boats count toward wave 1's killTarget, so wave 1 cannot complete until they are
		// killed too.
		if (level == "shark")
		{
			//instantiate a shark boat at each initial spawn point
			Instantiate(sharkBoat, initBoat1.position, Quaternion.identity);
			Instantiate(sharkBoat, initBoat2.position, Quaternion.identity);
			Instantiate(sharkBoat, initBoat3.position, Quaternion.identity);
			Instantiate(sharkBoat, initBoat4.position, Quaternion.identity);
			killTarget+=4;
		}
	}
	
	//return gamemode
	public int GetMode()
	{
		return gameMode;
	}
	
	//pause
	public void Pause()
	{
		isPaused = true;
	}
	//unpause
	public void UnPause()
	{
		isPaused = false;
	}
	public bool GetPause()
	{
		return isPaused;
	}
	
	//get the player
	public GameObject GetPlayerObject()
	{
		return player;
	}
	
	/// <summary>
	/// Returns isDisabled, which only the LEVELWON case sets to true.
	/// </summary>
	public bool CheckState()
	{
		return isDisabled;
	}
	
	//give up
	public void Surrender()
	{
		// Update acts on this state on its next run, playing the loss sequence and detonating the
		// player.
		gameState = "SURRENDER";
	}
	
	//is game over
	public bool GetState()
	{
		return isGameOver;
	}
	
	// Update is called once per frame
	public void Update () {
		
		//timer for gui
		if (startWaveTimeout || endWaveTimeout) guiTime -= Time.deltaTime;
		
		//hide message at the start of level
		if (startWaveTimeout && guiTime < 0 && gameState != "STARTINGWAVES")
		{
			//hide "level state" messages
			playerCamera.GetComponent<GuiScript>().HideMessage();
			// Clearing the flag keeps the hide from repeating, and guiTime is refilled for the
			// next stage; the STARTINGWAVES check above keeps this hide from using up the first
			// countdown before wave 1 is announced.
			startWaveTimeout = false;
			guiTime = guiTimeOut;
		}
		
		// Each case makes at most one transition per frame: STARTINGWAVES, then WAVES and
		// FINISHINGWAVE alternating with WAITFORNEXTWAVE, then an end state, then END.
		switch (gameState)
		{
			case "STARTINGWAVES":				//level start, fights will occur now
				// Example with guiTimeOut 3: the wave 1 message appears about 3 seconds into the
				// level and is hidden about 3 seconds later by the check above.
				if (endWaveTimeout && guiTime < 0) 
				{
					// Mode 0 shows the first entry of noInWaves; mode 1 shows the current freeplay
					// count.
					if (gameMode == 0)
					{
						//display the battle message
						if (level == "shark")
							playerCamera.GetComponent<GuiScript>().SetMessage("Wave 1 incoming!\n" + " Defeat " + noInWaves[currentWave] + " ships");
						else
							playerCamera.GetComponent<GuiScript>().SetMessage("Wave 1 incoming!\n" + " Defeat " + noInWaves[currentWave] + " groups");
						playerCamera.GetComponent<GuiScript>().ShowMessage();
					}
					else if (gameMode  == 1) //freeplay mode
					{
						//display the battle message
						if (level ==  "shark")
							playerCamera.GetComponent<GuiScript>().SetMessage("Wave 1 incoming!\n" + " Defeat " + sharkGroupNumber + " ships");
						else
							playerCamera.GetComponent<GuiScript>().SetMessage("Wave 1 incoming!\n" + " Defeat " + skirmishGroupNumber + " groups");
						playerCamera.GetComponent<GuiScript>().ShowMessage();
					}
					
					// Turning endWaveTimeout off and startWaveTimeout on makes the timer count
					// toward hiding this message instead.
					endWaveTimeout = false;
					gameState = "WAVES";
					guiTime = guiTimeOut;
					startWaveTimeout = true;
				}
				break;
				
			case "WAVES":						//in the middle of fights
				// Each spawn resets the countdown rather than adding to it; with waveTimes[0] = 5
				// groups arrive at about 1, 6 and 11 seconds into the wave.
				spawnTime -= Time.deltaTime;
				if (spawnTime < 0)
				{	
					if (gameMode == 0) spawnTime = waveTimes[currentWave];
					else if (gameMode == 1)spawnTime = skirmishFreqNumber;
					// SpawnWave may switch gameState to FINISHINGWAVE, which stops any further
					// spawns for this wave.
					SpawnWave();
				}
				break;
				
			case "FINISHINGWAVE":				//fight is over, show end message
				// Waits until every enemy counted into killTarget, including any added through the
				// public spawn methods, has been reported killed.
				if (killAmount >= killTarget)
				{
					if (gameMode == 0)
					{
						playerCamera.GetComponent<GuiScript>().SetMessage("Wave " + (currentWave+1) + "\ncomplete");
						playerCamera.GetComponent<GuiScript>().ShowMessage();
						
					}
					else if (gameMode == 1)
					{
						playerCamera.GetComponent<GuiScript>().SetMessage("Wave " + (skirmishWaveCount) + "\ncomplete");
						playerCamera.GetComponent<GuiScript>().ShowMessage();
					}
					
					//reset variables
					currentWave++;
					// Restarting the timer with endWaveTimeout makes WAITFORNEXTWAVE pause for
					// guiTimeOut before the next wave.
					endWaveTimeout = true;
					spawnTime = 1;
					guiTime = guiTimeOut;
					waveCount = 0;
					killTarget = 0;
					// Next state in mode 0: with noInWaves = {3, 5}, noInWavesSize is 1; after the
					// second wave currentWave becomes 2, which exceeds 1, so the level is won
					// instead of waiting for a third wave.
					killAmount = 0;
					
					//change to next state
					if (gameMode == 0)
						if (currentWave > noInWavesSize) gameState = "LEVELWON";
						else gameState = "WAITFORNEXTWAVE";
					else if (gameMode == 1)
					{
						gameState = "WAITFORNEXTWAVE";
						
						//raise difficulty
						skirmishWaveCount ++;
						// Shark freeplay from the default 2: the count climbs by 2 to 10 at the
						// inspector interval, then by 5 to 15 and 20 with a 15 second interval,
						// then stays at 20 with a 10 second interval.
						if (level == "shark")
						{
							if (sharkGroupNumber >= 10 && sharkGroupNumber < 20)
							{
								skirmishFreqNumber = 15;
								sharkGroupNumber += 5;
							}
							else if (sharkGroupNumber >= 20 && sharkGroupNumber < 30)
							{
								skirmishFreqNumber = 10;
								sharkGroupNumber = 20;	
							}
							else
								sharkGroupNumber += 2;
						}
						else
						{
							// Other levels from the default 10: the count climbs by 5 to 15 and 20
							// at the inspector interval, to 25 and 30 with a 4 second interval,
							// then stays at 30 with a 2 second interval; counts below 20 or from
							// 40 up take the plus-5 branch.
							if (skirmishGroupNumber >= 20 && skirmishGroupNumber < 30) 
							{
								skirmishFreqNumber = 4;
								skirmishGroupNumber += 5;
								
							}
							else if (skirmishGroupNumber >= 30 && skirmishGroupNumber < 40) 
							{
								skirmishFreqNumber = 2;
								skirmishGroupNumber = 30;	
							}
							else
								skirmishGroupNumber += 5;
						}
					}
					
				
				}
				
				break;
				
			case "WAITFORNEXTWAVE":				//waiting for next fights 
				// Runs once guiTime drops below zero after the completion message; only the text
				// changes here, since ShowMessage was last called when the wave completed.
				if (endWaveTimeout && guiTime < 0)
				{
					//play sound
					audio.PlayOneShot(nextWaveTune);
					
					if (gameMode == 0)
					{
						if (level == "shark")
							playerCamera.GetComponent<GuiScript>().SetMessage("Wave " + (currentWave+1) + " incoming!\n" + " Defeat " + noInWaves[currentWave] + " ships");
						else
							playerCamera.GetComponent<GuiScript>().SetMessage("Wave " + (currentWave+1) + " incoming!\n" + " Defeat " + noInWaves[currentWave] + " groups");
						// Each new wave adds ammoFillUP ammo and shows a plusAmmo pop-up at the
						// player that is destroyed after 5 seconds.
						player.GetComponent<PlayerGun>().UpAmmoCount(ammoFillUP);
						GameObject msg = (GameObject)Instantiate(plusAmmo, player.transform.position, Quaternion.identity);
						Destroy(msg, 5);
					}
					else if (gameMode == 1)
					{
						if (level == "shark")
							playerCamera.GetComponent<GuiScript>().SetMessage("Wave " + (skirmishWaveCount) + " incoming!\n" + " Defeat " + sharkGroupNumber + " ships");
						else
							playerCamera.GetComponent<GuiScript>().SetMessage("Wave " + (skirmishWaveCount) + " incoming!\n" + " Defeat " + skirmishGroupNumber + " groups");
					
						player.GetComponent<PlayerGun>().UpAmmoCount(ammoFillUP);
						GameObject msg = (GameObject)Instantiate(plusAmmo, player.transform.position, Quaternion.identity);
						Destroy(msg, 5);
					}
					// Back to WAVES with spawnTime left at 1 by FINISHINGWAVE, so the first group
					// arrives about a second after the announcement; startWaveTimeout hides the
					// message after another guiTimeOut.
					endWaveTimeout = false;
					startWaveTimeout = true;
					gameState = "WAVES";
					
					guiTime = guiTimeOut;
				}
				break;
				
			case "LEVELWON":					//level over, win message
				// This case runs a single time, because it ends by setting END.
				isGameOver = true;
				
				//play win sound
				if (enemyTeam == "union")
					audio.PlayOneShot(confederateWinTune);	
				else 
					audio.PlayOneShot(unionWinTune);	
				//switch cameras
				mainCamera.enabled = false;
				cameraWin.enabled = true;
				cameraLoose.enabled = false;
				// Looks up the object named Camera, the same name playerCamera was found by in
				// Awake.
				GameObject.Find("Camera").GetComponent<GuiScript>().ShowWinScreen();
					
					
				//display message
				playerCamera.GetComponent<GuiScript>().SetMessage("victory!");
				playerCamera.GetComponent<GuiScript>().ShowMessage();
				
				//unlock function
				string levelName = level + "normalhighscore";
				// PlayerPrefs.GetInt returns 0 for a missing key, so any positive score sets the
				// first normal high score for this level.
				int highscore = PlayerPrefs.GetInt(levelName);
				if (score > highscore)
				{
					PlayerPrefs.SetInt(levelName, score);
					//show new highscore
					playerCamera.GetComponent<GuiScript>().ShowHighScore(); 
					Debug.Log("NEW HIGHSCORE");
					PlayerPrefs.Save();
				}
				
				//gui settings
				Screen.showCursor = true;
				Screen.lockCursor = false;
				//mouselook disabled
				isDisabled = true;
				
				// dip unlocks chinalock and valley unlocks harblock; sharklock is set by whichever
				// of harbour and china is won second, since each checks the other's done flag.
				switch (level)
				{
					case "dip":
						PlayerPrefs.SetInt("chinalock", 1);
						break;
					case "valley":
						PlayerPrefs.SetInt("harblock", 1);
						break;
					case "harbour":
						PlayerPrefs.SetInt("harbdone", 1);
						if (PlayerPrefs.GetInt("chinadone") == 1)
							PlayerPrefs.SetInt("sharklock", 1);
						break;
					case "china":
						PlayerPrefs.SetInt("chinadone", 1);
						if (PlayerPrefs.GetInt("harbdone") == 1)
							PlayerPrefs.SetInt("sharklock", 1);
						break;
				}
				
				gameState = "END";
				
				break;
				
			case "LEVELLOST":					//level lost, loose message
				// Entered through PlayerDead; it runs a single time before END.
				isGameOver = true;
				
				//play loose sound
				if (enemyTeam == "union")
					audio.PlayOneShot(confederateLooseTune);	
				else 
					audio.PlayOneShot(unionLooseTune);	
					
				//switch cameras
				mainCamera.enabled = false;
				cameraWin.enabled = false;
				cameraLoose.enabled = true;
				GameObject.Find("Camera").GetComponent<GuiScript>().ShowLooseScreen();
				
				//gui settings
				Screen.showCursor = true;
				Screen.lockCursor = false;
				
				// Mode 0 shows a plain defeat; mode 1 reports waves survived, counting the wave in
				// progress, and keeps a separate high score.
				if (gameMode == 0)
				{
					//display message
					playerCamera.GetComponent<GuiScript>().SetMessage("defeat!");
					playerCamera.GetComponent<GuiScript>().ShowMessage();
				}
				else if (gameMode == 1)
				{
					playerCamera.GetComponent<GuiScript>().SetMessage("you survived " + skirmishWaveCount + " waves");
					playerCamera.GetComponent<GuiScript>().ShowMessage();
					
					//show high score
					string lvlName = level + "skirmhighscore";
					// The key is the level name plus skirmhighscore, separate from the normal key
					// written in LEVELWON.
					int oldHighScore = PlayerPrefs.GetInt(lvlName);
					Debug.Log("currenthighscore : " + oldHighScore + "newscore: " + score);
					if (score > oldHighScore)
					{
						PlayerPrefs.SetInt(lvlName, score);
						//show new highscore
						playerCamera.GetComponent<GuiScript>().ShowHighScore(); 
						Debug.Log("NEW HIGHSCORE");
						PlayerPrefs.Save();
					}
				}
				
				isDisabled = false;
				
				gameState = "END";
				break;
				
			case "SURRENDER":					//player surrenders, loose message
				// Same loss sequence as LEVELLOST, with an out-of-ammo message in mode 0 and none
				// in mode 1.
				isGameOver = true;
				
				//play loose sound
				if (enemyTeam == "union")
					audio.PlayOneShot(confederateLooseTune);	
				else 
					audio.PlayOneShot(unionLooseTune);	
					
				//switch cameras
				mainCamera.enabled = false;
				cameraWin.enabled = false;
				cameraLoose.enabled = true;
				GameObject.Find("Camera").GetComponent<GuiScript>().ShowLooseScreen();
				
				//gui settings
				Screen.showCursor = true;
				Screen.lockCursor = false;
				
				if (gameMode == 0)
				{
					//display message
					playerCamera.GetComponent<GuiScript>().SetMessage("Surrended!\nOut Of Ammo");
					playerCamera.GetComponent<GuiScript>().ShowMessage();
				}
				else if (gameMode == 1)
				{
				
				}
				
				isDisabled = false;
				
				// Detonate runs while gameState is still SURRENDER; END is set only after it
				// returns.
				player.GetComponent<PlayerDamageReceiver>().Detonate();
			
				
				gameState = "END";
			
				break;
		}
	}
	
	//combo display called every frame
	public void LateUpdate() {
		
		// LateUpdate runs after every Update in the frame, so comboDelta is the number of
		// IncreaseScore and JustScore calls made this frame; three kills from one shot give 3, a
		// triple-kill pop-up at lastImpactPoint and 300 bonus points.
		int comboDelta = comboKillCount - previousComboKillCount;
		
		// 0 and 1 give nothing; 2, 3 and 4 give 200, 300 and 400; 5 to 8 give 500; 9 and up fall
		// through the switch to the 1000-point check below.
		switch (comboDelta)
		{
			case 0:
			case 1:
				break;
			case 2:
				//spawn
				GameObject combo1 = (GameObject)Instantiate(doubleKillCombo, lastImpactPoint, Quaternion.identity);
				Destroy(combo1, 3);
				score += 200;
				break;
			case 3:
				GameObject combo2 = (GameObject)Instantiate(tripleKillCombo, lastImpactPoint, Quaternion.identity);
				Destroy(combo2, 3);
				score += 300;
				break;
			case 4:
				GameObject combo3 = (GameObject)Instantiate(quadKillCombo, lastImpactPoint, Quaternion.identity);
				Destroy(combo3, 3);
				score += 400;
				break;
			case 5:
			case 6:
			case 7:
			case 8:
				GameObject combo4 = (GameObject)Instantiate(epicKillCombo, lastImpactPoint, Quaternion.identity);
				Destroy(combo4, 3);
				score += 500;
				break;
			
		}
		if (comboDelta >= 9)
		{
			GameObject combo5 = (GameObject)Instantiate(legKillCombo, lastImpactPoint, Quaternion.identity);
			Destroy(combo5, 3);
			score += 1000;
		}
		//remember the kill count for the next frame
		previousComboKillCount = comboKillCount;
	}
	
	//Main Functions

	public void  SpawnWave() {
		//dip level waves
		switch (level)
		{
			// dip and china spawn one squad per call, plus a cannon if none is out; the call that
			// reaches the wave's count ends spawning and clears isCannon, so the next wave can
			// field a new cannon.
			case "dip":
			case "china":
				waveCount +=1;
				SpawnCannon();
				SpawnSquad();

				if (gameMode == 0)
				{
					if (waveCount >= noInWaves[currentWave])
					{
						gameState = "FINISHINGWAVE";
						isCannon = false;
					}
				}
				else if (gameMode == 1)
					if (waveCount >= skirmishGroupNumber)
					{
						gameState = "FINISHINGWAVE";
						isCannon = false;
					}
				break;
			
			
			// valley clears isCannon after every call, so each squad comes with a fresh cannon.
			case "valley":
			
			
				waveCount +=1;
				Debug.Log("waves: " + waveCount + "    " + skirmishGroupNumber);
				SpawnCannon();
				SpawnSquad();
				isCannon = false;
				
				if (gameMode == 0)
				{
					if (waveCount >= noInWaves[currentWave])
						gameState = "FINISHINGWAVE";
				}
				else if (gameMode == 1)
				{
					if (waveCount >= skirmishGroupNumber)
					{
						gameState= "FINISHINGWAVE";
						Debug.Log("waves ending");
					}
				}
				break;
				
			// harbour pairs each squad with the single ship, and isShip is cleared only when the
			// wave's count is reached.
			case "harbour":
				waveCount +=1;
				SpawnShip();
				SpawnSquad();

				Debug.Log("Kill target: " + killTarget);
				if (gameMode == 0)
				{
					if (waveCount >= noInWaves[currentWave])
					{
						gameState = "FINISHINGWAVE";
						isShip = false;
					}
				}
				else if (gameMode == 1)
					if (waveCount >= skirmishGroupNumber)
					{
						gameState = "FINISHINGWAVE";
						isShip = false;
					}
				break;
			
			// shark spawns one ship per call; mode 1 uses sharkGroupNumber as the count, and any
			// level name not listed spawns nothing and stays in WAVES.
			case "shark":
				waveCount += 1;
				SpawnSharkShip();
				Debug.Log("Kill target: " + killTarget);
				
				//check next state
				if (gameMode == 0)
				{
					if (waveCount >= noInWaves[currentWave]) gameState = "FINISHINGWAVE";
				}
				else if (gameMode == 1)
					if (waveCount >= sharkGroupNumber) gameState = "FINISHINGWAVE";
				
				break;
		}
	}

	/// <summary>
	/// Spawns an officer at the start of a random squad route and seven squad members at named
	/// child points of the officer, adding 8 to killTarget.
	/// </summary>
	public void  SpawnSquad() {
		
		//get the waypoints that the officer will travel to
		GrabSquadWaypoints();
		
		//spawn officer on selected route
		GameObject Officer = null;
		GameObject convoy = null;
		// A float Random.Range can return 2, and Mathf.Round sends 0.5 to 0 and 1.5 to 2, so the
		// flag officer comes about a quarter of the time and the plain officer about three
		// quarters.
		float index = Mathf.Round(Random.Range(0, 2f));
		
		// Reseeds from the whole seconds of Time.time after the draw, which sets the next Random
		// call's sequence.
		Random.seed = (int)Time.time;
		
		switch ((int)index)
		{
			//flag bearer
			case 0:
				Officer = (GameObject)Instantiate(flagOfficer, squadWaypointPos.transform.position, Quaternion.identity);
				break;
			//normal Infantrymen
			case 1:
			case 2:
				Officer = (GameObject)Instantiate(officer, squadWaypointPos.transform.position, Quaternion.identity);
				break;
		}
		
		// The officer prefab needs SeekerLoopingOfficer and the seven cloneSpace child transforms
		// found by name below.
		Officer.GetComponent<SeekerLoopingOfficer>().SetWaypoint(squadWaypoints);
		// Turns the officer 180 degrees about the vertical axis.
		Officer.transform.Rotate(0,180,0);
		
		//assign squadmembers
		float range = Random.Range(minRange, maxRange);
		
		Random.seed = (int)Time.time;
		
		// Each member starts at its own named child slot of the officer, is given that slot to
		// follow, and is handed the officer and range.
		convoy = (GameObject)Instantiate(squadMember, Officer.transform.Find("cloneSpaceMid").position, Quaternion.identity);
		convoy.GetComponent<SeekerLoopingClone>().SetWaypointClone(Officer.transform.Find("cloneSpaceMid") as Object);
		convoy.GetComponent<SeekerLoopingClone>().SetOfficer(Officer, range);
		
		convoy = (GameObject)Instantiate(squadMember, Officer.transform.Find("cloneSpaceRight_01").position, Quaternion.identity);
		convoy.GetComponent<SeekerLoopingClone>().SetWaypointClone(Officer.transform.Find("cloneSpaceRight_01") as Object);
		convoy.GetComponent<SeekerLoopingClone>().SetOfficer(Officer, range);
		
		convoy = (GameObject)Instantiate(squadMember, Officer.transform.Find("cloneSpaceRight_02").position, Quaternion.identity);
		convoy.GetComponent<SeekerLoopingClone>().SetWaypointClone(Officer.transform.Find("cloneSpaceRight_02") as Object);
		convoy.GetComponent<SeekerLoopingClone>().SetOfficer(Officer, range);
		
		convoy = (GameObject)Instantiate(squadMember, Officer.transform.Find("cloneSpaceRight_03").position, Quaternion.identity);
		convoy.GetComponent<SeekerLoopingClone>().SetWaypointClone(Officer.transform.Find("cloneSpaceRight_03") as Object);
		convoy.GetComponent<SeekerLoopingClone>().SetOfficer(Officer, range);
		
		convoy = (GameObject)Instantiate(squadMember, Officer.transform.Find("cloneSpaceLeft_01").position, Quaternion.identity);
		convoy.GetComponent<SeekerLoopingClone>().SetWaypointClone(Officer.transform.Find("cloneSpaceLeft_01") as Object);
		convoy.GetComponent<SeekerLoopingClone>().SetOfficer(Officer, range);
		
		convoy = (GameObject)Instantiate(squadMember, Officer.transform.Find("cloneSpaceLeft_02").position, Quaternion.identity);
		convoy.GetComponent<SeekerLoopingClone>().SetWaypointClone(Officer.transform.Find("cloneSpaceLeft_02") as Object);
		convoy.GetComponent<SeekerLoopingClone>().SetOfficer(Officer, range);
		
		convoy = (GameObject)Instantiate(squadMember, Officer.transform.Find("cloneSpaceLeft_03").position, Quaternion.identity);
		convoy.GetComponent<SeekerLoopingClone>().SetWaypointClone(Officer.transform.Find("cloneSpaceLeft_03") as Object);
		convoy.GetComponent<SeekerLoopingClone>().SetOfficer(Officer, range);
		
		// One officer plus seven members.
		killTarget += 8;
	}

	/// <summary>
	/// At most one cannon is out at a time; isCannon stays set until SpawnWave clears it, and an
	/// unassigned enemyCannon prefab means no cannons at all.
	/// </summary>
	public void  SpawnCannon() {
		
		//don't spawn a cannon if one is already out or there is no cannon in this level
		if (!isCannon && enemyCannon!= null)
		{
			//get the waypoints that the cannon will travel to
			GrabCannonWayPoints();
			
			//spawn cannon on selected route
			GameObject cannon = (GameObject)Instantiate (enemyCannon, cannonWayPointPos.transform.position, Quaternion.identity);
			cannon.GetComponent<SeekerLoopingCannon>().SetWaypoint(cannonWayPoints);
			isCannon = true;
			
			killTarget += 1;
			
		}
	}

	/// <summary>
	/// The ship route is fixed: shipwaypoint1, then shipwaypoint11 to 14, with the ship starting at
	/// the first; isShip blocks a second ship until SpawnWave clears it.
	/// </summary>
	public void  SpawnShip() {
		
		//only one ship at a time
		if (!isShip)
		{
			//setup waypoints
			GameObject[] WayPoints = new GameObject[5];
			
			//initialise waypoints
			GameObject wayPointPos = GameObject.Find("shipwaypoint1");
			WayPoints[0] = wayPointPos;
			WayPoints[1] = GameObject.Find("shipwaypoint11");
			WayPoints[2] = GameObject.Find("shipwaypoint12");
			WayPoints[3] = GameObject.Find("shipwaypoint13");
			WayPoints[4] = GameObject.Find("shipwaypoint14");
			
			//spawn cruise ship
			GameObject CruiseShip = (GameObject)Instantiate(ship, wayPointPos.transform.position, Quaternion.identity);
			CruiseShip.GetComponent<SeekerLoopingShip>().SetWaypoint(WayPoints);
			
			killTarget += 1;
			isShip = true;
			
		}
	}
	
	/// <summary>
	/// Spawns one shark ship: Range(0, 1f) rounded gives 0 for values up to 0.5 and 1 above, so
	/// each ship and position pair comes about half the time; adds 1 to killTarget.
	/// </summary>
	public void  SpawnSharkShip() {
		
		//random spawn position
		switch ((int)Mathf.Round(Random.Range(0, 1f)))
		{
			case 0:
				Instantiate(sharkShip, sharkShipSpawnPos.position, Quaternion.identity);
				break;
			case 1:
				Instantiate(sharkShip2, sharkShipSpawnPos2.position, Quaternion.identity);
				break;
		}
		
		killTarget+=1;
		
	}
	
	/// <summary>
	/// Picks one random route for both the boat and its crew through GrabBoatWaypoints and passes
	/// both arrays to SeekerLoopingBoat; adds 1 to killTarget.
	/// </summary>
	public void  SpawnBoat() {

		//get waypoints
		GrabBoatWaypoints();
		
		//spawn boat
		GameObject Boat = (GameObject)Instantiate(boat, boatWayPointPos.transform.position, Quaternion.identity);
		Boat.GetComponent<SeekerLoopingBoat>().SetWaypoint(boatWayPoints, boatguyWayPoints);
		killTarget+=1;
		Debug.Log("new Boat");
	}
	
	/// <summary>
	/// Adds 1 to killTarget, so a boat spawned mid-wave must also be killed before FINISHINGWAVE
	/// can complete.
	/// </summary>
	public void  SpawnSharkBoat(Transform sharkPoint) {
		Instantiate(sharkBoat, sharkPoint.position, Quaternion.identity);
		killTarget+=1;
	}

	/// <summary>
	/// The guy starts at points[0], so points needs at least one entry; adds 1 to killTarget.
	/// </summary>
	public void  SpawnBoatGuy(Transform[] points) {

		//spawn boat guy
		GameObject BoatGuy = (GameObject)Instantiate(boatGuy, points[0].transform.position, Quaternion.identity);
		BoatGuy.GetComponent<SeekerLoopingBoatGuy>().SetWaypoint(points);
		killTarget+=1;
	}
	
	/// <summary>
	/// Spawns a shark boat guy at pos with no route and adds 1 to killTarget.
	/// </summary>
	public void  SpawnSharkBoatGuy(Vector3 pos) {
		
		//spawn boat guy
		Instantiate(sharkBoatGuy, pos, Quaternion.identity);
		
		killTarget+=1;
	}

	/// <summary>
	/// Fills cannonWayPoints with a route: the start object in entries 0 and 1, then four numbered
	/// points; route 2, for example, is cannonWaypoint2 twice, then cannonWaypoint21 to 24. valley
	/// picks among six routes, other levels among three.
	/// </summary>
	public void  GrabCannonWayPoints() {
		
		float index = 0;
		if (level == "valley")
		{
			// Rounding Range(0, 5f) makes routes 1 and 6 half as likely as routes 2 to 5, about
			// 1/10 against 1/5.
			index = Mathf.Round(Random.Range(0, 5f));
			
			//reseed the random generator
			Random.seed = (int)Time.time;
			
			switch ((int)index)
			{
				//routes 1
				case 0:
					cannonWayPointPos = GameObject.Find("cannonWaypoint1");
					cannonWayPoints[0] = cannonWayPointPos;
					cannonWayPoints[1] = cannonWayPointPos;
					cannonWayPoints[2] = GameObject.Find("cannonWaypoint11");
					cannonWayPoints[3] = GameObject.Find("cannonWaypoint12");
					cannonWayPoints[4] = GameObject.Find("cannonWaypoint13");
					cannonWayPoints[5] = GameObject.Find("cannonWaypoint14");
					break;
				//routes 2
				case 1:
					cannonWayPointPos = GameObject.Find("cannonWaypoint2");
					cannonWayPoints[0] = cannonWayPointPos;
					cannonWayPoints[1] = cannonWayPointPos;
					cannonWayPoints[2] = GameObject.Find("cannonWaypoint21");
					cannonWayPoints[3] = GameObject.Find("cannonWaypoint22");
					cannonWayPoints[4] = GameObject.Find("cannonWaypoint23");
					cannonWayPoints[5] = GameObject.Find("cannonWaypoint24");
					break;
				//routes 3
				case 2:
					cannonWayPointPos = GameObject.Find("cannonWaypoint3");
					cannonWayPoints[0] = cannonWayPointPos;
					cannonWayPoints[1] = cannonWayPointPos;
					cannonWayPoints[2] = GameObject.Find("cannonWaypoint31");
					cannonWayPoints[3] = GameObject.Find("cannonWaypoint32");
					cannonWayPoints[4] = GameObject.Find("cannonWaypoint33");
					cannonWayPoints[5] = GameObject.Find("cannonWaypoint34");
					break;
				//routes 4
				case 3:
					cannonWayPointPos = GameObject.Find("cannonWaypoint4");
					cannonWayPoints[0] = cannonWayPointPos;
					cannonWayPoints[1] = cannonWayPointPos;
					cannonWayPoints[2] = GameObject.Find("cannonWaypoint41");
					cannonWayPoints[3] = GameObject.Find("cannonWaypoint42");
					cannonWayPoints[4] = GameObject.Find("cannonWaypoint43");
					cannonWayPoints[5] = GameObject.Find("cannonWaypoint44");
					break;
				//routes 5
				case 4:
					cannonWayPointPos = GameObject.Find("cannonWaypoint5");
					cannonWayPoints[0] = cannonWayPointPos;
					cannonWayPoints[1] = cannonWayPointPos;
					cannonWayPoints[2] = GameObject.Find("cannonWaypoint51");
					cannonWayPoints[3] = GameObject.Find("cannonWaypoint52");
					cannonWayPoints[4] = GameObject.Find("cannonWaypoint53");
					cannonWayPoints[5] = GameObject.Find("cannonWaypoint54");
					break;
				//routes 6
				case 5:
					cannonWayPointPos = GameObject.Find("cannonWaypoint6");
					cannonWayPoints[0] = cannonWayPointPos;
					cannonWayPoints[1] = cannonWayPointPos;
					cannonWayPoints[2] = GameObject.Find("cannonWaypoint61");
					cannonWayPoints[3] = GameObject.Find("cannonWaypoint62");
					cannonWayPoints[4] = GameObject.Find("cannonWaypoint63");
					cannonWayPoints[5] = GameObject.Find("cannonWaypoint64");
					break;
			}
			
			
		}
		else
		{
			// Range(0, 2f) rounded gives routes 1 and 3 about 1/4 each and route 2 about 1/2.
			index = Mathf.Round(Random.Range(0, 2f));
	
			//reseed the random generator
			Random.seed = (int)Time.time;
			
			switch ((int)index)
			{
				//routes 1
				case 0:
					cannonWayPointPos = GameObject.Find("cannonWaypoint1");
					cannonWayPoints[0] = cannonWayPointPos;
					cannonWayPoints[1] = cannonWayPointPos;
					cannonWayPoints[2] = GameObject.Find("cannonWaypoint11");
					cannonWayPoints[3] = GameObject.Find("cannonWaypoint12");
					cannonWayPoints[4] = GameObject.Find("cannonWaypoint13");
					cannonWayPoints[5] = GameObject.Find("cannonWaypoint14");
					break;
				//routes 2
				case 1:
					cannonWayPointPos = GameObject.Find("cannonWaypoint2");
					cannonWayPoints[0] = cannonWayPointPos;
					cannonWayPoints[1] = cannonWayPointPos;
					cannonWayPoints[2] = GameObject.Find("cannonWaypoint21");
					cannonWayPoints[3] = GameObject.Find("cannonWaypoint22");
					cannonWayPoints[4] = GameObject.Find("cannonWaypoint23");
					cannonWayPoints[5] = GameObject.Find("cannonWaypoint24");
					break;
				//routes 3
				case 2:
					cannonWayPointPos = GameObject.Find("cannonWaypoint3");
					cannonWayPoints[0] = cannonWayPointPos;
					cannonWayPoints[1] = cannonWayPointPos;
					cannonWayPoints[2] = GameObject.Find("cannonWaypoint31");
					cannonWayPoints[3] = GameObject.Find("cannonWaypoint32");
					cannonWayPoints[4] = GameObject.Find("cannonWaypoint33");
					cannonWayPoints[5] = GameObject.Find("cannonWaypoint34");
					break;
				
			}
		}
	}
	
	//select random way point
	public void  GrabBoatWaypoints() {
		// The boat and boat guy routes share one index, so boat route N always pairs with boat guy
		// route N; odds are about 1/4, 1/2 and 1/4.
		float index = Mathf.Round(Random.Range(0, 2f));
		
		//reseed the random generator
		Random.seed = (int)Time.time;
		
		switch ((int)index)
		{
			//routes 1
			case 0:
				boatWayPointPos = GameObject.Find("boatwaypoint1");
				boatWayPoints[0] = boatWayPointPos;
				boatWayPoints[1] = boatWayPointPos;
				boatWayPoints[2] = GameObject.Find("boatwaypoint11");
				boatWayPoints[3] = GameObject.Find("boatwaypoint12");
				boatWayPoints[4] = GameObject.Find("boatwaypoint13");
				boatWayPoints[5] = GameObject.Find("boatwaypoint14");
				
				boatguyWayPointPos = GameObject.Find("boatguywaypoint1");
				boatguyWayPoints[0] = boatguyWayPointPos;
				boatguyWayPoints[1] = boatguyWayPointPos;
				boatguyWayPoints[2] = GameObject.Find("boatguywaypoint11");
				boatguyWayPoints[3] = GameObject.Find("boatguywaypoint12");
				boatguyWayPoints[4] = GameObject.Find("boatguywaypoint13");
				boatguyWayPoints[5] = GameObject.Find("boatguywaypoint14");
				break;
			
			//routes 2
			case 1:
				boatWayPointPos = GameObject.Find("boatwaypoint2");
				boatWayPoints[0] = boatWayPointPos;
				boatWayPoints[1] = boatWayPointPos;
				boatWayPoints[2] = GameObject.Find("boatwaypoint21");
				boatWayPoints[3] = GameObject.Find("boatwaypoint22");
				boatWayPoints[4] = GameObject.Find("boatwaypoint23");
				boatWayPoints[5] = GameObject.Find("boatwaypoint24");
				
				boatguyWayPointPos = GameObject.Find("boatguywaypoint2");
				boatguyWayPoints[0] = boatguyWayPointPos;
				boatguyWayPoints[1] = boatguyWayPointPos;
				boatguyWayPoints[2] = GameObject.Find("boatguywaypoint21");
				boatguyWayPoints[3] = GameObject.Find("boatguywaypoint22");
				boatguyWayPoints[4] = GameObject.Find("boatguywaypoint23");
				boatguyWayPoints[5] = GameObject.Find("boatguywaypoint24");
				break;
			
			//routes 3
			case 2:
				boatWayPointPos = GameObject.Find("boatwaypoint3");
				boatWayPoints[0] = boatWayPointPos;
				boatWayPoints[1] = boatWayPointPos;
				boatWayPoints[2] = GameObject.Find("boatwaypoint31");
				boatWayPoints[3] = GameObject.Find("boatwaypoint32");
				boatWayPoints[4] = GameObject.Find("boatwaypoint33");
				boatWayPoints[5] = GameObject.Find("boatwaypoint34");
				
				boatguyWayPointPos = GameObject.Find("boatguywaypoint3");
				boatguyWayPoints[0] = boatguyWayPointPos;
				boatguyWayPoints[1] = boatguyWayPointPos;
				boatguyWayPoints[2] = GameObject.Find("boatguywaypoint31");
				boatguyWayPoints[3] = GameObject.Find("boatguywaypoint32");
				boatguyWayPoints[4] = GameObject.Find("boatguywaypoint33");
				boatguyWayPoints[5] = GameObject.Find("boatguywaypoint34");
				break;
		}
	}

	//select random squad member waypoint
	public void  GrabSquadWaypoints() {
		// Range(0, 3f) rounded gives routes 1 to 4 with about 1/6, 1/3, 1/3 and 1/6 probability;
		// each route holds the start in entries 0 and 1, and the squad spawns at that start.
		float index = Mathf.Round(Random.Range(0, 3f));
		
		//reseed the random generator
		Random.seed = (int)Time.time;
		
		switch ((int)index)
		{
			//routes 1
			case 0:
				squadWaypointPos = GameObject.Find("waypoint1");
				squadWaypoints[0] = squadWaypointPos;
				squadWaypoints[1] = squadWaypointPos;
				squadWaypoints[2] = GameObject.Find("waypoint11");
				squadWaypoints[3] = GameObject.Find("waypoint12");
				squadWaypoints[4] = GameObject.Find("waypoint13");
				squadWaypoints[5] = GameObject.Find("waypoint14");
				break;
			//routes 2
			case 1:
				squadWaypointPos = GameObject.Find("waypoint2");
				squadWaypoints[0] = squadWaypointPos;
				squadWaypoints[1] = squadWaypointPos;
				squadWaypoints[2] = GameObject.Find("waypoint21");
				squadWaypoints[3] = GameObject.Find("waypoint22");
				squadWaypoints[4] = GameObject.Find("waypoint23");
				squadWaypoints[5] = GameObject.Find("waypoint24");
				break;
			//routes 3
			case 2:
				squadWaypointPos = GameObject.Find("waypoint3");
				squadWaypoints[0] = squadWaypointPos;
				squadWaypoints[1] = squadWaypointPos;
				squadWaypoints[2] = GameObject.Find("waypoint31");
				squadWaypoints[3] = GameObject.Find("waypoint32");
				squadWaypoints[4] = GameObject.Find("waypoint33");
				squadWaypoints[5] = GameObject.Find("waypoint34");
				break;
			//routes 4
			case 3:
				squadWaypointPos = GameObject.Find("waypoint4");
				squadWaypoints[0] = squadWaypointPos;
				squadWaypoints[1] = squadWaypointPos;
				squadWaypoints[2] = GameObject.Find("waypoint41");
				squadWaypoints[3] = GameObject.Find("waypoint42");
				squadWaypoints[4] = GameObject.Find("waypoint43");
				squadWaypoints[5] = GameObject.Find("waypoint44");
				break;
			
			default:
				squadWaypointPos = GameObject.Find("waypoint1");
				squadWaypoints[0] = squadWaypointPos;
				squadWaypoints[1] = squadWaypointPos;
				squadWaypoints[2] = GameObject.Find("waypoint11");
				squadWaypoints[3] = GameObject.Find("waypoint12");
				squadWaypoints[4] = GameObject.Find("waypoint13");
				squadWaypoints[5] = GameObject.Find("waypoint14");
				break;
			
		}
	}
	
	//called from player damage receiver script
	public void  PlayerDead() {
		// isPlayer feeds CheckPlayer; the END check keeps a death after the level has ended from
		// rerunning the loss sequence.
		isPlayer = false;
		
		if (gameState != "END") gameState = "LEVELLOST";
	
	}
	
	//is the player alive
	public bool CheckPlayer()
	{
		return isPlayer;
	}
	
	//increase score and combo counters
	public void IncreaseScore(int amount)
	{
		// Counts toward the wave's kills, the score and the combo.
		score += amount;
		killAmount +=1;
		comboKillCount+=1;
	}
	
	//increase score and combo counter without counting a kill
	public void JustScore(int amount)
	{
		// Adds score and combo count but not killAmount, so wave progress is unchanged.
		score += amount;
		comboKillCount+=1;
	}
	
	public void UpKillAmount()
	{
		// Counts toward the wave's kills without adding score or combo count.
		killAmount +=1;
	}
	
	//return score
	public int  GetScore() {
		return score;
	}
	
	//set the impact point to show combo gui when combo kill occur
	public void SetLastImpactPoint(Vector3 point)
	{
		lastImpactPoint = point;
	}

}
