// The host's part: builds in code the scenes that the engine would load, with the prefabs for both
// sides and the named objects that the scripts look up. Art is blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a scene in code from its index. Index 0 only raises MenuOpened, and the "end" scene gets
/// a GameEndScreen. Every other index builds a level, and the level name read from levelOfScene
/// picks its waypoint routes, sea trigger and shark extras. A level is built in a fixed order: the
/// camera and HUD, the named waypoint objects, one Shared bundle of prefabs handed to every unit,
/// the landing points for the shark level, and then one SpawnPoint that receives both sides'
/// prefabs, the ship and, in the shark level, the shark ships. The helpers stack, Make under Body
/// under Unit, so every unit is a grounded box with animation, audio and a smoke child, and each
/// unit builder passes its finished object to Engine.Prefab.
/// </summary>
public static class Scenes
{
	/// <summary>Set when scene 0, the menu (not part of this code), is opened.</summary>
	public static bool MenuOpened;

	/// <summary>
	/// The index is the scene number. Indices 3 to 6 and 8 to 11 both list valley, china, harbour
	/// and shark, with dip at 7 between them, and indices 1 and 2 hold no level name.
	/// </summary>
	static readonly string[] levelOfScene = { "menu", null, null, "valley", "china", "harbour", "shark", "dip", "valley", "china", "harbour", "shark", "end" };

	public static int SceneOf(string level)
	{
		// LastIndexOf returns the later of two scenes with the same level, so "valley" gives 8
		// rather than 3. A name not in the table gives -1, and null gives 2, the last empty entry.
		return Array.LastIndexOf(levelOfScene, level);
	}

	public static void Build(int scene)
	{
		// A scene outside 0 to 12 throws here before anything is logged. Scenes 1 and 2 read null,
		// which is neither 0 nor "end", so they reach Level with a null name and get every default
		// choice there.
		string level = levelOfScene[scene];
		Engine.Log("scene " + scene + " loaded: " + level);
		if (scene == 0)
			MenuOpened = true;
		else if (level == "end")
		{
			// This scene gets only the end screen object at the origin, with its skin and a 1280
			// by 720 background placeholder. No camera or level objects are made.
			GameEndScreen end = Make("EndScreen", 0, 0, 0).AddComponent<GameEndScreen>();
			end.customGuiSkin = new GUISkin { name = "EndSkin" };
			end.SkirmishBackground = Tex("SkirmishBackground", 1280, 720);
		}
		else
			Level(level);
	}

	static GameObject Make(string name, float x, float y, float z, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, so x, y and z end up relative to the parent. With
		// no parent they are world coordinates.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static Texture Tex(string name, int width, int height)
	{
		// Only the name and size are set, so the texture carries no pixels.
		return new Texture { name = name, width = width, height = height };
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	// A body that moves by its velocity, with a box from the ground up.
	static GameObject Body(string name, float width, float height, float length, bool gravity = true)
	{
		GameObject go = Make(name, 0, 0, 0);
		// Ships and boats pass false, so only land units fall.
		go.AddComponent<Rigidbody>().useGravity = gravity;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, length);
		// Raising the center by half the height puts the box's bottom face at the object's origin,
		// so a body placed at y 0 stands on the ground. A unit 2 high spans y 0 to 2.
		box.center = new Vector3(0, height / 2, 0);
		return go;
	}

	// A unit that dies in smoke and sounds and animates.
	static GameObject Unit(string name, float width, float height, float length, bool gravity = true)
	{
		GameObject go = Body(name, width, height, length, gravity);
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		// The smoke emitter is a child at the top of the box, so it moves with the unit: at height
		// 2 for soldiers and 4 for ships.
		Make("smoke", 0, height, 0, go.transform).AddComponent<ParticleEmitter>();
		return go;
	}

	static GameObject Timed(GameObject go, float timeOut)
	{
		// Returns the same object so the call can be nested inside Engine.Prefab, as SharedPrefabs
		// does for scream, musket and wheel.
		go.AddComponent<TimedObjectDestructor>().timeOut = timeOut;
		return go;
	}

	static GameObject Popup(string name)
	{
		GameObject go = Make(name, 0, 0, 0);
		go.AddComponent<rotater>();
		return Engine.Prefab(go);
	}

	static Transform[] Points(string prefix, params Vector3[] at)
	{
		Transform[] points = new Transform[at.Length];
		for (int i = 0; i < at.Length; i++)
		{
			// Names count from 1, so the four shark landings are boatLanding1 to boatLanding4. No
			// parent is given, so the vectors are world positions.
			points[i] = Make(prefix + (i + 1), at[i].x, at[i].y, at[i].z).transform;
			points[i].gameObject.AddComponent<purpleWayPointGizmos>();
		}
		return points;
	}

	// Routes prefix1..prefixN, each a start point and four points on to its end, marked with a gizmo.
	static void Routes<T>(string prefix, int count, Func<int, Vector3> start, Func<int, Vector3> end) where T : Component
	{
		// Each name is the prefix, the route number and the step, with the start left unnumbered:
		// route 2 gives waypoint2 and then waypoint21 to waypoint24. A count of 11 or more would
		// clash, because route 11's start, waypoint11, is also step 1 of route 1. Counts here go
		// up to 6.
		for (int r = 1; r <= count; r++)
			for (int k = 0; k <= 4; k++)
			{
				// Step k lies k quarters of the way from start to end. For waypoint route 2, the
				// start is (-10, 0, 80) and the end is (-2, 0, 20), so step 2 is (-6, 0, 50).
				Vector3 p = start(r) + (end(r) - start(r)) * (k / 4f);
				// The height is forced to 0 whatever the two functions return.
				Make(prefix + r + (k == 0 ? "" : k.ToString()), p.x, 0, p.z).AddComponent<T>();
			}
	}

	/// <summary>
	/// Prefabs made once per level by SharedPrefabs and referenced by both sides' units and by the
	/// ships. In this file boatLandings and crewLandings are filled only for the shark level and
	/// stay null elsewhere.
	/// </summary>
	class Shared
	{
		public GameObject explosion, body, musket, musketSmoke, fireEffect, points, wreck, wheel, ruin;
		public Rigidbody cannonBall, enemyBall, shipBall;
		public Transform[] boatLandings, crewLandings;
	}

	static void Level(string level)
	{
		// Only harbour and shark get the sea trigger.
		bool water = level == "harbour" || level == "shark";
		Make("Terrain", 0, 0, 0).AddComponent<Terrain>();
		Transform playerPos = Make("PlayerPos", 0, 0, 0).transform;

		GameObject cameraObject = Make("Camera", 0, 3, -10);
		Camera mainCamera = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<AudioListener>();
		MouseOrbit orbit = cameraObject.AddComponent<MouseOrbit>();
		orbit.heightOffset = 3;
		orbit.xMinLimit = -60;
		orbit.xMaxLimit = 60;
		GuiScript gui = cameraObject.AddComponent<GuiScript>();
		gui.guiSkin = new GUISkin { name = "HudSkin" };
		gui.Crest = Tex("Crest", 128, 128);
		gui.Swirl = Tex("Swirl", 60, 30);
		gui.SmallSwirl = Tex("SmallSwirl", 64, 32);
		gui.Line = Tex("Line", 200, 1);
		gui.RedLine = Tex("RedLine", 200, 1);
		gui.Soldier = Tex("Soldier", 50, 40);
		gui.ammoBox = Tex("ammoBox", 40, 40);
		gui.highScoreText = Tex("highScoreText", 600, 71);
		// The pivot is a child at the camera's own origin, so it moves with the camera.
		Make("PivotPoint", 0, 0, 0, cameraObject.transform).AddComponent<CannonPivot>();
		GameObject winCamera = Make("WinCamera", 0, 8, -15);
		winCamera.AddComponent<MouseOrbitNoXRot>().heightOffset = 3;
		GameObject loseCamera = Make("LoseCamera", 10, 8, -15);
		// The win and lose cameras get their Camera components further down, when the SpawnPoint
		// fields are set.
		loseCamera.AddComponent<rotater>().manual = true;

		// Four infantry routes run in from z 80 to z 20. Their starts are 20 apart and their ends
		// 4 apart, so route 1 runs from (-30, 0, 80) to (-6, 0, 20).
		Routes<blueWayPointGizmos>("waypoint", 4, r => new Vector3(-30 + 20 * (r - 1), 0, 80), r => new Vector3(-6 + 4 * (r - 1), 0, 20));
		// The valley gets six cannon routes and other levels three. Route r runs from x = -25 +
		// 10(r-1) at z 75 to x = -12 + 5(r-1) at z 35.
		Routes<redWayPointGizmos>("cannonWaypoint", level == "valley" ? 6 : 3, r => new Vector3(-25 + 10 * (r - 1), 0, 75), r => new Vector3(-12 + 5 * (r - 1), 0, 35));
		if (level == "harbour")
		{
			// Harbour alone gets boat, boat crew, ship-arrival and ship-leave routes. Each ship
			// route is a single route of five points.
			Routes<greenWayPointGizmos>("boatwaypoint", 3, r => new Vector3(45, 0, 35 + 10 * r), r => new Vector3(32, 0, 10 + 10 * r));
			Routes<yellowWayPointGizmos>("boatguywaypoint", 3, r => new Vector3(30, 0, 10 + 10 * r), r => new Vector3(8, 0, 6 + 2 * r));
			Routes<orangeWayPointGizmos>("shipwaypoint", 1, r => new Vector3(80, 0, 100), r => new Vector3(40, 0, 45));
			Routes<orangeWayPointGizmos>("shipleavewaypoint", 1, r => new Vector3(45, 0, 60), r => new Vector3(100, 0, 140));
		}
		if (water)
		{
			// The harbour's trigger is centered at (70, -2, 60) with size 80 by 6 by 120. The
			// shark level's is centered at (0, -2, 80) with size 200 by 6 by 116.
			GameObject waterCollision = Make("waterCollision", level == "harbour" ? 70 : 0, -2, level == "harbour" ? 60 : 80);
			BoxCollider sea = waterCollision.AddComponent<BoxCollider>();
			sea.isTrigger = true;
			sea.size = level == "harbour" ? new Vector3(80, 6, 120) : new Vector3(200, 6, 116);
		}

		// Shared must exist before the landing points are stored in it and before Side and the
		// ship builders read its prefabs.
		Shared shared = SharedPrefabs();
		if (level == "shark")
		{
			// These are set before Side runs, because SharkBoat and SharkBoatGuy copy these array
			// references into their components when they are built.
			shared.boatLandings = Points("boatLanding", new Vector3(-30, 0, 24), new Vector3(-10, 0, 24), new Vector3(10, 0, 24), new Vector3(30, 0, 24));
			shared.crewLandings = Points("landingPoint", new Vector3(-8, 0, 10), new Vector3(-3, 0, 12), new Vector3(3, 0, 12), new Vector3(8, 0, 10));
		}

		GameObject spawnObject = Make("SpawnPoint", 0, 0, 0);
		spawnObject.AddComponent<AudioSource>();
		SpawnPoint spawn = spawnObject.AddComponent<SpawnPoint>();
		spawn.level = level;
		// The shark level lists two entries in noInWaves and the other levels three. waveTimes
		// always lists three.
		spawn.noInWaves = level == "shark" ? new[] { 2, 3 } : new[] { 2, 3, 4 };
		spawn.waveTimes = new[] { 12, 10, 8 };
		spawn.guiTimeOut = 3;
		spawn.startingAmmo = 40;
		spawn.ammoFillUP = 15;
		spawn.playerHealth = 1500;
		spawn.playerPos = playerPos;
		spawn.playerRot = Quaternion.identity;
		spawn.flagPos = Make("FlagPos", 4, 0, -3).transform;
		spawn.mainCamera = mainCamera;
		// Each Camera component is created here, at the moment it is assigned.
		spawn.cameraWin = winCamera.AddComponent<Camera>();
		spawn.cameraLoose = loseCamera.AddComponent<Camera>();
		spawn.confederateWinTune = Clip("confederateWinTune");
		spawn.confederateLooseTune = Clip("confederateLooseTune");
		spawn.unionWinTune = Clip("unionWinTune");
		spawn.unionLooseTune = Clip("unionLooseTune");
		spawn.nextWaveTune = Clip("nextWaveTune");
		spawn.doubleKillCombo = Popup("doubleKill");
		spawn.tripleKillCombo = Popup("tripleKill");
		spawn.quadKillCombo = Popup("quadKill");
		spawn.epicKillCombo = Popup("epicKill");
		spawn.legKillCombo = Popup("legendaryKill");
		spawn.plusAmmo = Popup("plusAmmo");
		// Union is built before confed, and each call fills only that side's fields of spawn.
		foreach (string side in new[] { "union", "confed" })
			Side(spawn, side, shared);
		// A ship is built in every level, including levels with no water.
		spawn.ship = Ship("ship", shared);
		if (level == "shark")
		{
			Transform[] route = Points("sharkwaypoint", new Vector3(-50, 0, 70), new Vector3(-20, 0, 55), new Vector3(20, 0, 55), new Vector3(50, 0, 70));
			spawn.sharkShip = SharkShip("sharkShip", route, shared);
			// The second shark ship gets a new array holding the same four transforms in reverse,
			// so its list runs from sharkwaypoint4 back to sharkwaypoint1.
			spawn.sharkShip2 = SharkShip("sharkShip2", new[] { route[3], route[2], route[1], route[0] }, shared);
			spawn.sharkShipSpawnPos = Make("sharkShipSpawnPos", -70, 0, 90).transform;
			spawn.sharkShipSpawnPos2 = Make("sharkShipSpawnPos2", 70, 0, 90).transform;
			Transform[] initial = Points("initBoat", new Vector3(-40, 0, 60), new Vector3(-15, 0, 65), new Vector3(15, 0, 65), new Vector3(40, 0, 60));
			spawn.initBoat1 = initial[0];
			spawn.initBoat2 = initial[1];
			spawn.initBoat3 = initial[2];
			spawn.initBoat4 = initial[3];
		}
	}

	static Shared SharedPrefabs()
	{
		Shared shared = new Shared();
		// The scream has a timeout of 2 and is made before the body, so the body's DeadBody can
		// point at it.
		GameObject scream = Engine.Prefab(Timed(Make("scream", 0, 0, 0), 2));
		shared.body = Body("body", 0.5f, 0.5f, 1.8f);
		shared.body.AddComponent<DeadBody>().scream = scream;
		Engine.Prefab(shared.body);
		// Musket and wheel are bodies with gravity and a timeout of 10. The wheel's box is 0.2
		// wide and 1.2 high and long.
		shared.musket = Engine.Prefab(Timed(Body("musket", 0.1f, 0.1f, 1.5f), 10));
		shared.wheel = Engine.Prefab(Timed(Body("wheel", 0.2f, 1.2f, 1.2f), 10));
		// The ruin is made first so that the wreck's DamagedReplace can point at it.
		shared.ruin = Engine.Prefab(Make("ruin", 0, 0, 0));
		shared.wreck = Make("wreck", 0, 0, 0);
		shared.wreck.AddComponent<DamagedReplace>().deadReplacement = shared.ruin;
		Engine.Prefab(shared.wreck);
		shared.points = Popup("points");
		shared.musketSmoke = Make("musketSmoke", 0, 0, 0);
		shared.musketSmoke.AddComponent<ParticleEmitter>().emit = true;
		Engine.Prefab(shared.musketSmoke);

		// The spark is made before fireEffect so that fireEffect's findcollideparticles can hold
		// its transform.
		GameObject spark = Engine.Prefab(Timed(Make("spark", 0, 0, 0), 0.5f));
		shared.fireEffect = Make("fireEffect", 0, 0, 0);
		ParticleEmitter flash = shared.fireEffect.AddComponent<ParticleEmitter>();
		flash.emit = true;
		// Three preset particles, with the middle one placed one unit ahead on z.
		flash.particles = new[] { new Particle { energy = 4 }, new Particle { energy = 15, position = new Vector3(0, 0, 1) }, new Particle { energy = 6 } };
		shared.fireEffect.AddComponent<findcollideparticles>().explosionObject = spark.transform;
		Engine.Prefab(shared.fireEffect);

		shared.explosion = Make("explosion", 0, 0, 0);
		shared.explosion.AddComponent<ParticleEmitter>();
		shared.explosion.AddComponent<explosion>().sound = Clip("explosionSound");
		Engine.Prefab(shared.explosion);

		// Each ball is made by Ball and then gets its own script. All three share the explosion
		// prefab and a timeout of 6.
		shared.cannonBall = Ball("cannonBall").rigidbody;
		CannonBall cannonBall = shared.cannonBall.gameObject.AddComponent<CannonBall>();
		cannonBall.explosion = shared.explosion;
		cannonBall.timeOut = 6;
		GameObject splash = Make("splash", 0, 0, 0);
		splash.AddComponent<ParticleEmitter>().emit = true;
		// Only the player's ball gets the splash, which has a timeout of 2.
		cannonBall.waterExplosion = Engine.Prefab(Timed(splash, 2));
		shared.enemyBall = Ball("enemyBall").rigidbody;
		EnemyCannonBall enemyBall = shared.enemyBall.gameObject.AddComponent<EnemyCannonBall>();
		enemyBall.explosion = shared.explosion;
		// The enemy ball and the ship ball each get their own placeholder clip, both named
		// ballLands.
		enemyBall.fireSound = Clip("ballLands");
		enemyBall.timeOut = 6;
		shared.shipBall = Ball("shipBall").rigidbody;
		EnemyCannonBallShip shipBall = shared.shipBall.gameObject.AddComponent<EnemyCannonBallShip>();
		shipBall.explosion = shared.explosion;
		shipBall.fireSound = Clip("ballLands");
		shipBall.timeOut = 6;
		return shared;
	}

	static GameObject Ball(string name)
	{
		GameObject ball = Make(name, 0, 0, 0);
		ball.AddComponent<Rigidbody>();
		// Each ball has a sphere of radius 0.3, an AudioSource and a trail emitter child at its
		// center.
		ball.AddComponent<SphereCollider>().radius = 0.3f;
		ball.AddComponent<AudioSource>();
		Make("trail", 0, 0, 0, ball.transform).AddComponent<ParticleEmitter>().emit = true;
		return Engine.Prefab(ball);
	}

	static void Side(SpawnPoint spawn, string side, Shared shared)
	{
		bool union = side == "union";
		// The player cannon takes the team name "confederate" rather than "confed", so its objects
		// are unionCannon and confederateCannon. Every other prefab uses the side string as its
		// prefix, such as confedSoldier.
		GameObject player = PlayerCannon(union ? "union" : "confederate", shared);
		GameObject flag = Engine.Prefab(Make(side + "Flag", 0, 0, 0));
		GameObject officer = Officer(side + "Officer", false, shared);
		GameObject flagOfficer = Officer(side + "FlagOfficer", true, shared);
		GameObject soldier = Soldier(side + "Soldier", shared);
		GameObject cannon = EnemyCannon(side + "EnemyCannon", shared);
		GameObject boatGuy = BoatGuy(side + "BoatGuy", shared);
		GameObject boat = Boat(side + "Boat", shared);
		GameObject sharkBoatGuy = SharkBoatGuy(side + "SharkBoatGuy", shared);
		GameObject sharkBoatPrefab = SharkBoat(side + "SharkBoat", shared);
		// Any side string other than "union" fills the confed fields.
		if (union)
		{
			spawn.unionPlayer = player; spawn.unionFlag = flag; spawn.unionOfficer = officer; spawn.unionFlagOfficer = flagOfficer;
			spawn.unionSquadMember = soldier; spawn.unionEnemyCannon = cannon; spawn.unionBoat = boat; spawn.unionBoatGuy = boatGuy;
			spawn.unionSharkBoat = sharkBoatPrefab; spawn.unionSharkBoatGuy = sharkBoatGuy;
		}
		else
		{
			spawn.confedPlayer = player; spawn.confedFlag = flag; spawn.confedOfficer = officer; spawn.confedFlagOfficer = flagOfficer;
			spawn.confedSquadMember = soldier; spawn.confedEnemyCannon = cannon; spawn.confedBoat = boat; spawn.confedBoatGuy = boatGuy;
			spawn.confedSharkBoat = sharkBoatPrefab; spawn.confedSharkBoatGuy = sharkBoatGuy;
		}
	}

	static GameObject PlayerCannon(string team, Shared shared)
	{
		GameObject cannon = Unit(team + "Cannon", 2, 2, 3);
		// The gun sits 1.5 along the barrel, and the barrel sits 1.2 up and 0.5 forward, so at
		// rest the gun point is at (0, 1.2, 2) in the cannon's space.
		Transform barrel = Make(team + "_barrel", 0, 1.2f, 0.5f, cannon.transform).transform;
		Transform gun = Make("gun", 0, 0, 1.5f, barrel).transform;

		PlayerGun playerGun = cannon.AddComponent<PlayerGun>();
		playerGun.projectile = shared.cannonBall;
		playerGun.fireEffect = shared.fireEffect;
		playerGun.cannonFire = Clip("cannonFire");
		// PlayerGun and PlayerAnim are given the same AudioSource, the one Unit added.
		playerGun.audioSrc = cannon.audio;
		cannon.AddComponent<PlayerFire>();
		PlayerDamageReceiver receiver = cannon.AddComponent<PlayerDamageReceiver>();
		// Both dead replacements point at the same wheel prefab.
		receiver.deadReplacement = shared.wheel.rigidbody;
		receiver.deadReplacementTwo = shared.wheel.rigidbody;
		receiver.cannonReplacement = shared.wreck;
		PlayerAnim anim = cannon.AddComponent<PlayerAnim>();
		anim.wheels = Clip("wheels");
		anim.audioSrc = cannon.audio;
		return Engine.Prefab(cannon);
	}

	static GameObject Officer(string name, bool flagMan, Shared shared)
	{
		GameObject officer = Unit(name, 1, 2, 1);
		SeekerLoopingOfficer seeker = officer.AddComponent<SeekerLoopingOfficer>();
		seeker.speed = 4;
		seeker.loop = false;
		// Each side gets two officer prefabs that differ only in this flag and in name.
		seeker.isFlagMan = flagMan;
		seeker.musketFire = shared.musketSmoke;
		seeker.musketPos = Make("musketPos", 0.3f, 1.5f, 0.8f, officer.transform).transform;
		seeker.gunFire = Clip("musket");
		// Seven slots sit 3 behind the officer: one in the middle and three on each side at 2.5, 5
		// and 7.5 across, named cloneSpaceRight_01 to _03 and cloneSpaceLeft_01 to _03.
		Make("cloneSpaceMid", 0, 0, -3, officer.transform);
		for (int i = 1; i <= 3; i++)
		{
			Make("cloneSpaceRight_0" + i, 2.5f * i, 0, -3, officer.transform);
			Make("cloneSpaceLeft_0" + i, -2.5f * i, 0, -3, officer.transform);
		}
		OfficerDamageReceiver receiver = officer.AddComponent<OfficerDamageReceiver>();
		receiver.hitPoints = 20;
		receiver.deadReplacement = shared.body.rigidbody;
		receiver.weaponReplace = shared.musket;
		receiver.pointsCombo = shared.points;
		receiver.detonationDelay = 0.2f;
		return Engine.Prefab(officer);
	}

	static GameObject Soldier(string name, Shared shared)
	{
		GameObject soldier = Unit(name, 1, 2, 1);
		SeekerLoopingClone seeker = soldier.AddComponent<SeekerLoopingClone>();
		seeker.speed = 5;
		seeker.musketFire = shared.musketSmoke;
		seeker.musketPos = Make("musketPos", 0.3f, 1.5f, 0.8f, soldier.transform).transform;
		seeker.musketFireSnd = Clip("musket");
		// This uses the same numbers as the officer, but the musket goes to musketReplace here and
		// to weaponReplace there.
		DamageReceiver receiver = soldier.AddComponent<DamageReceiver>();
		receiver.hitPoints = 20;
		receiver.deadReplacement = shared.body.rigidbody;
		receiver.musketReplace = shared.musket;
		receiver.pointsCombo = shared.points;
		receiver.detonationDelay = 0.2f;
		return Engine.Prefab(soldier);
	}

	static GameObject EnemyCannon(string name, Shared shared)
	{
		GameObject cannon = Unit(name, 2, 2, 3);
		SeekerLoopingCannon seeker = cannon.AddComponent<SeekerLoopingCannon>();
		seeker.speed = 4;
		seeker.loop = false;
		seeker.reloadTime = 4;
		EnemyCannonLauncher launcher = cannon.AddComponent<EnemyCannonLauncher>();
		launcher.projectile = shared.enemyBall;
		launcher.fireEffect = shared.fireEffect;
		launcher.fireSound = Clip("enemyCannonFire");
		// The muzzle is 1.2 up and 2 forward, the same point as the player's gun.
		launcher.gun = Make("muzzle", 0, 1.2f, 2, cannon.transform).transform;
		CannonDamageReceiver receiver = cannon.AddComponent<CannonDamageReceiver>();
		// Enemy cannons take 50 hit points, against 20 for infantry and 300 for ships.
		receiver.hitPoints = 50;
		receiver.deadReplacement = shared.wheel.rigidbody;
		receiver.deadReplacement2 = shared.wheel.rigidbody;
		receiver.deadCannon = shared.wreck;
		receiver.pointsCombo = shared.points;
		receiver.detonationDelay = 0.2f;
		return Engine.Prefab(cannon);
	}

	static GameObject Ship(string name, Shared shared)
	{
		// Ships are 6 by 4 by 16 and have no gravity.
		GameObject ship = Unit(name, 6, 4, 16, false);
		SeekerLoopingShip seeker = ship.AddComponent<SeekerLoopingShip>();
		seeker.speed = 6;
		seeker.loop = false;
		seeker.numberOfBoats = 2;
		seeker.reloadTime = 4;
		seeker.smooth = 2;
		Launcher(ship, shared);
		// ShipReceiver returns the ship without passing it to Engine.Prefab, so that call happens
		// here, as it does for SharkShip.
		return Engine.Prefab(ShipReceiver(ship, shared));
	}

	static GameObject SharkShip(string name, Transform[] route, Shared shared)
	{
		GameObject ship = Unit(name, 6, 4, 16, false);
		SharkShip seeker = ship.AddComponent<SharkShip>();
		seeker.speed = 6;
		// The route array is stored directly, not copied.
		seeker.waypoint = route;
		seeker.reloadTime = 4;
		// The boat spawn point sits 5 to the ship's side, at water level.
		seeker.boatSpawnPoint = Make("boatSpawnPoint", 5, 0, 0, ship.transform).transform;
		Launcher(ship, shared);
		return Engine.Prefab(ShipReceiver(ship, shared));
	}

	static void Launcher(GameObject ship, Shared shared)
	{
		EnemyShipLauncher launcher = ship.AddComponent<EnemyShipLauncher>();
		launcher.projectile = shared.shipBall;
		launcher.fireEffect = shared.fireEffect;
		launcher.fireSound = Clip("shipCannonFire");
		// The muzzle is 4 up and 4 forward, at the top of the 4-high box.
		launcher.gun = Make("muzzle", 0, 4, 4, ship.transform).transform;
	}

	static GameObject ShipReceiver(GameObject ship, Shared shared)
	{
		ShipDamageReceiver receiver = ship.AddComponent<ShipDamageReceiver>();
		receiver.hitPoints = 300;
		// Each ship gets its own wreck prefab named after it, such as shipWreck or
		// sharkShip2Wreck, unlike the one shared wreck used by cannons.
		receiver.deadReplacement = Wreck(ship.name + "Wreck");
		receiver.pointsCombo = shared.points;
		receiver.detonationDelay = 0.5f;
		return ship;
	}

	static Rigidbody Wreck(string name)
	{
		GameObject wreck = Make(name, 0, 0, 0);
		// Wrecks have no gravity and a destroyTime of 10. Boats use them as well as ships.
		wreck.AddComponent<Rigidbody>().useGravity = false;
		wreck.AddComponent<DeadShip>().destroyTime = 10;
		return Engine.Prefab(wreck).rigidbody;
	}

	static GameObject Boat(string name, Shared shared)
	{
		GameObject boat = Unit(name, 2, 1, 4, false);
		SeekerLoopingBoat seeker = boat.AddComponent<SeekerLoopingBoat>();
		seeker.speed = 6;
		seeker.loop = false;
		// The four crew points sit at the boat's corners: x ±0.5, y 1, z ±1.
		seeker.manOne = Make("man1", -0.5f, 1, 1, boat.transform);
		seeker.manTwo = Make("man2", 0.5f, 1, 1, boat.transform);
		seeker.manThree = Make("man3", -0.5f, 1, -1, boat.transform);
		seeker.manFour = Make("man4", 0.5f, 1, -1, boat.transform);
		BoatDamageReceiver receiver = boat.AddComponent<BoatDamageReceiver>();
		// The shared body prefab serves as halfMan.
		receiver.halfMan = shared.body;
		receiver.deadReplacement = Wreck(name + "Wreck");
		receiver.pointsCombo = shared.points;
		receiver.detonationDelay = 0.2f;
		return Engine.Prefab(boat);
	}

	static GameObject BoatGuy(string name, Shared shared)
	{
		GameObject guy = Unit(name, 1, 2, 1);
		guy.AddComponent<SeekerLoopingBoatGuy>().speed = 4;
		// Boat guys and shark boat guys get identical receivers through GuyReceiver.
		return Engine.Prefab(GuyReceiver(guy, shared));
	}

	static GameObject GuyReceiver(GameObject guy, Shared shared)
	{
		DamageReceiverBoatGuy receiver = guy.AddComponent<DamageReceiverBoatGuy>();
		receiver.hitPoints = 20;
		receiver.deadReplacement = shared.body.rigidbody;
		receiver.musketReplace = shared.musket;
		receiver.pointsCombo = shared.points;
		receiver.detonationDelay = 0.2f;
		return guy;
	}

	static GameObject SharkBoat(string name, Shared shared)
	{
		GameObject boat = Unit(name, 2, 1, 4, false);
		sharkBoat seeker = boat.AddComponent<sharkBoat>();
		// Outside the shark level this reference is null, because boatLandings is never filled
		// there.
		seeker.landingPoints = shared.boatLandings;
		SharkBoatDamageReceiver receiver = boat.AddComponent<SharkBoatDamageReceiver>();
		receiver.halfMan = shared.body;
		receiver.deadReplacement = Wreck(name + "Wreck");
		receiver.pointsCombo = shared.points;
		receiver.detonationDelay = 0.2f;
		return Engine.Prefab(boat);
	}

	static GameObject SharkBoatGuy(string name, Shared shared)
	{
		GameObject guy = Unit(name, 1, 2, 1);
		SharkBoatGuy seeker = guy.AddComponent<SharkBoatGuy>();
		seeker.speed = 5;
		// This is null outside the shark level, in the same way as boatLandings.
		seeker.landingPoints = shared.crewLandings;
		return Engine.Prefab(GuyReceiver(guy, shared));
	}
}
