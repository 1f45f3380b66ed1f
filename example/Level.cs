/*
 * Builds the battle level in code. Build makes each prefab before any object whose fields point at
 * it, then wires up the live objects (controller, player, camera, GUI, tutorial, upgrades,
 * artillery) through direct field references. The Timed, Enemy and Ally helpers create a
 * GameObject, add and fill its components, and pass it to Engine.Prefab, which takes it and its
 * children out of the live list so it never updates. Copies made later with Instantiate are live,
 * because each new GameObject adds itself to that list. Textures and clips are bare named objects,
 * so only their names appear in the host's output.
 */
using UnityEngine;

/// <summary>
/// The battle level's objects, built in code as the level would hold them, each script on its object
/// with its inspector fields set. Art and sound are blank named placeholders.
/// </summary>
public static class Level
{
	/// <summary>
	/// One set of clips is shared by every character. Engine.Copy remaps only references that point
	/// inside the copied hierarchy, so instantiated copies keep pointing at these same clips.
	/// </summary>
	static AnimationClip idle = new AnimationClip { name = "idle" }, walk = new AnimationClip { name = "walk" },
		run = new AnimationClip { name = "run" }, jump = new AnimationClip { name = "jump" }, shoot = new AnimationClip { name = "shoot" },
		die = new AnimationClip { name = "die" }, die2 = new AnimationClip { name = "die2" };
	
	/// <summary>
	/// Texture2D is not a GameObject, so it never joins the live list. GUI.Draw records only its
	/// name, which the host prints in brackets.
	/// </summary>
	static Texture2D Art( string name )
	{
		return new Texture2D { name = name };
	}
	
	/// <summary>
	/// A live marker on the ground plane y = 0; it is not a prefab, so it stays in the level.
	/// </summary>
	static GameObject Place( string name, float x, float z )
	{
		var g = new GameObject( name );
		g.transform.position = new Vector3( x, 0, z );
		return g;
	}
	
	/// <summary>
	/// A prefab that removes itself: explosions and health particles after life seconds, casings and
	/// bodies after five.
	/// </summary>
	static GameObject Timed( string name, float life )
	{
		var g = new GameObject( name );
		// A positive life gives the object a SuicideScript with that life; zero or less gives it a
		// SelfDestructScript instead.
		if( life > 0 )
			g.AddComponent<SuicideScript>().life = life;
		else
			g.AddComponent<SelfDestructScript>();
		return Engine.Prefab( g );
	}
	
	static GameObject Enemy( string name, bool suicidal, GameObject explosion, GameObject casing, GameObject coin, GameObject body )
	{
		var g = new GameObject( name );
		g.AddComponent<Animation>();
		var e = g.AddComponent<EnemyScript>();
		// A suicidal enemy gets range 1 and speed 2.5; any other enemy gets range 6 and speed 1.5.
		e.range = suicidal ? 1 : 6;
		e.moveSpeed = suicidal ? 2.5f : 1.5f;
		e.fireSpeed = 1.5f;
		e.shootAnimationSpeed = 1;
		e.idleAnimation = idle;
		e.walkAnimation = walk;
		e.runAnimation = run;
		e.jumpPoseAnimation = jump;
		e.shootAnimation = shoot;
		e.dieAnimation = die;
		e.dieAnimation2 = die2;
		e.explosion = explosion;
		e.suicidal = suicidal;
		e.coinPrefab = coin;
		// The ragdoll, blood emitter, muzzle flash and both audio sources all sit on the enemy's
		// own object. When the prefab is copied, these fields are remapped to the copy's own
		// components, so each copy's gunshotAudio and deathSound stay two separate sources.
		e.ragdoll = g.AddComponent<RagdollInstantiator>();
		e.ragdoll.ragdoll = body;
		e.bloodParticle = g.AddComponent<ParticleEmitter>();
		e.muzzleflash = g.AddComponent<Renderer>();
		e.casingspawn = g.transform;
		e.casingprefab = casing;
		e.gunshotAudio = g.AddComponent<AudioSource>();
		e.deathSound = g.AddComponent<AudioSource>();
		// These match waves.startHealth and startDamage below.
		e.health = 40;
		e.damage = 4;
		return Engine.Prefab( g );
	}
	
	/// <summary>
	/// Same wiring as Enemy, but without health, damage, explosion, blood or coin.
	/// </summary>
	static GameObject Ally( string name, float range, float moveSpeed, float fireSpeed, bool medic, GameObject casing )
	{
		var g = new GameObject( name );
		g.AddComponent<Animation>();
		var a = g.AddComponent<AllyScript>();
		a.range = range;
		a.moveSpeed = moveSpeed;
		a.fireSpeed = fireSpeed;
		a.isMedic = medic;
		a.shootAnimationSpeed = 1;
		a.idleAnimation = idle;
		a.walkAnimation = walk;
		a.runAnimation = run;
		a.jumpPoseAnimation = jump;
		a.shootAnimation = shoot;
		a.dieAnimation = die;
		a.dieAnimation2 = die2;
		a.muzzleflash = g.AddComponent<Renderer>();
		a.casingspawn = g.transform;
		a.casingprefab = casing;
		a.gunshotAudio = g.AddComponent<AudioSource>();
		a.deathSound = g.AddComponent<AudioSource>();
		return Engine.Prefab( g );
	}
	
	public static void Build()
	{
		var explosion = Timed( "Explosion", 1 );
		var casing = Timed( "Casing", 0 );
		// Engine.Prefab only takes the object off the live list, so a component added afterwards
		// is still carried into every copy.
		casing.AddComponent<Rigidbody>();
		var body = Timed( "DeadBody", 0 );
		
		var coin = new GameObject( "Coin" );
		coin.AddComponent<CoinScript>();
		coin.AddComponent<RotateScript>();
		// A trigger sphere of radius 1. Against a default 0.5 collider, Engine.Triggers fires
		// OnTriggerEnter once the centres come closer than 1.5. The coin prefab itself is not
		// live, so it never triggers.
		var trigger = coin.AddComponent<Collider>();
		trigger.isTrigger = true;
		trigger.radius = 1;
		Engine.Prefab( coin );
		
		var game = new GameObject( "GameController" ).AddComponent<GameControllerScript>();
		game.closestAllyX = -15;
		game.closestEnemyX = 100;
		game.healthParticles = Timed( "HealthParticles", 1 );
		
		Place( "PlayerSpawn", -10, -3.224146f );
		var joystick = new GameObject( "Joystick" ).AddComponent<Joystick>();
		var player = new GameObject( "Player" ) { tag = "Player" };
		// Turned 90° about y, so its forward points along +x, toward the enemy spawn location at x
		// 40.
		player.transform.rotation = Quaternion.Euler( 0, 90, 0 );
		player.AddComponent<Animation>();
		var control = player.AddComponent<SidescrollControl>();
		control.joystick = joystick;
		control.idleAnimation = idle;
		control.walkAnimation = walk;
		control.runAnimation = run;
		control.jumpPoseAnimation = jump;
		control.shootAnimation = shoot;
		control.dieAnimation = die;
		var weapon = player.AddComponent<PlayerWeaponScript>();
		weapon.game = game;
		weapon.player = control;
		weapon.range = 10;
		weapon.fireSpeed = 0.5f;
		weapon.casingprefab = casing;
		weapon.casingspawn = player.transform;
		weapon.muzzleflash = player.AddComponent<Renderer>();
		weapon.muzzlelight = player.AddComponent<Light>();
		weapon.gunshotAudio = player.AddComponent<AudioSource>();
		weapon.deathAudio = player.AddComponent<AudioSource>();
		
		// The camera sits 3 up and 10 back along -z from the rig that follows the player.
		var rig = new GameObject( "CameraRig" ).AddComponent<FollowTransform>();
		rig.targetTransform = player.transform;
		var view = new GameObject( "Camera" ) { tag = "MainCamera" };
		view.transform.parent = rig.transform;
		view.transform.localPosition = new Vector3( 0, 3, -10 );
		view.AddComponent<Camera>();
		// Engine.Step sends OnPreCull only to scripts whose object has a Camera, so ObliqueNear
		// must share the Camera's object.
		view.AddComponent<ObliqueNear>().plane = new GameObject( "Ground" ).transform;
		
		var nest = new GameObject( "MGNest" );
		nest.AddComponent<Animation>();
		var gun = nest.AddComponent<AllyMGNestScript>();
		gun.range = 12;
		gun.fireSpeed = 2;
		gun.damage = 20;
		gun.shootAnimationSpeed = 1;
		gun.idleAnimation = idle;
		gun.shootAnimation = shoot;
		gun.muzzleflash = nest.AddComponent<Renderer>();
		gun.gunshotAudio = nest.AddComponent<AudioSource>();
		var emplacement = new GameObject( "MGEmplacement" );
		// Setting parent keeps the world position, so the nest is parented first and then given
		// its local offset of 0.5 above the emplacement.
		nest.transform.parent = emplacement.transform;
		nest.transform.localPosition = new Vector3( 0, 0.5f, 0 );
		// Prefab removes the whole tree, so the nest leaves the live list together with the
		// emplacement.
		Engine.Prefab( emplacement );
		
		var grenade = new GameObject( "Grenade" );
		grenade.AddComponent<Rigidbody>();
		var g = grenade.AddComponent<GrenadeScript>();
		g.life = 2;
		g.explosionPrefab = explosion;
		Engine.Prefab( grenade );
		
		// The strike is placed high and aimed down and ahead, so it lands about 11 ahead of the player.
		var strike = new GameObject( "ArtilleryStrike" );
		var rocket = new GameObject( "Rocket" );
		rocket.AddComponent<RocketScript>().explosion = explosion;
		// The strike is the prefab, so a copy of the rocket appears 25 above wherever a strike is
		// instantiated.
		rocket.transform.parent = strike.transform;
		rocket.transform.localPosition = new Vector3( 0, 25, 0 );
		rocket.transform.localRotation = Quaternion.Euler( 60, 90, 0 );
		Engine.Prefab( strike );
		
		var shell = new GameObject( "MortarShell" );
		shell.AddComponent<ArtRocketScript>().explosion = explosion;
		Engine.Prefab( shell );
		
		// The order is significant: index i here must match index i of gui.unitNames, unitPrices
		// and the icon arrays. Only Medic passes true for medic.
		var units = new[] {
			Ally( "Rifleman", 9, 2, 0.8f, false, casing ),
			Ally( "CloseCombat", 3, 3, 0.6f, false, casing ),
			Ally( "Support", 8, 1.5f, 0.3f, false, casing ),
			Ally( "Sniper", 16, 1.5f, 2, false, casing ),
			Ally( "Medic", 4, 2, 1, true, casing ) };
		
		var spawner = new GameObject( "EnemySpawner" );
		var waves = spawner.AddComponent<WaveDefinitionScript>();
		var rifleman = Enemy( "Insurgent", false, explosion, casing, coin, body );
		waves.enemyPrefabs = new[] { rifleman, Enemy( "Bomber", true, explosion, casing, coin, body ) };
		waves.startHealth = 40;
		waves.startDamage = 4;
		waves.deltaHealth = 5;
		waves.deltaDamage = 1;
		// Four squad sizes pair with four intervals; the first literal 20f makes the second array
		// float[].
		waves.squadSizes = new[] { 3, 4, 5, 6 };
		waves.timeIntervals = new[] { 20f, 20, 20, 20 };
		var more = spawner.AddComponent<EnemySpawner>();
		// This second spawner reuses the same Insurgent prefab as the waves.
		more.enemyPrefabs = new[] { rifleman };
		more.enemySpawnInterval = 25;
		Engine.Prefab( spawner );
		
		var allySpawn = Place( "AllySpawn", -12, -3.6f ).transform;
		var gui = new GameObject( "GUI" ).AddComponent<buttonguiscript>();
		gui.game = game;
		gui.player = player.transform;
		gui.playerObject = weapon;
		gui.allySpawnTrans = allySpawn;
		gui.coinSound = gui.gameObject.AddComponent<AudioSource>();
		// Starting gold of 20 exactly covers the cheapest unit, the Rifleman at 20.
		gui.playerGold = 20;
		gui.goldGenerationSpeed = 2;
		gui.unitNames = new[] { "Rifleman", "Close Combat", "Support", "Sniper", "Medic" };
		gui.unitPrices = new[] { 20, 30, 45, 60, 40 };
		gui.unitIcons = new Texture2D[5];
		gui.unitIconsDisabled = new Texture2D[5];
		// Names run unit0..unit4 and unit0Off..unit4Off, one pair for each index of units.
		for( int i = 0; i < 5; i++ )
		{
			gui.unitIcons[i] = Art( "unit" + i );
			gui.unitIconsDisabled[i] = Art( "unit" + i + "Off" );
		}
		gui.unitPrefabs = units;
		// Left zero-filled, five entries to line up with units.
		gui.unitHealths = new int[5];
		gui.unitDamages = new int[5];
		gui.goldUpgradePrices = new[] { 30, 60, 90, 120 };
		gui.goldIconEnabled = Art( "gold" );
		gui.goldIconDisabled = Art( "goldOff" );
		gui.PlayerSpecial1ID = 0;
		gui.PlayerSpecial2ID = 1;
		gui.grenadePrefab = grenade;
		gui.artilleryPrefab = strike;
		gui.healthFillImage = Art( "healthFill" );
		gui.healthFrameImage = Art( "healthFrame" );
		gui.chopperFrameImage = Art( "chopperFrame" );
		
		var tutorial = new GameObject( "Tutorial" ).AddComponent<TutorialScript>();
		tutorial.game = game;
		// The spawner is a prefab, so it is handed over but is not running.
		tutorial.enemySpawner = spawner;
		tutorial.enemySpawnLocation = Place( "EnemySpawnLocation", 40, -3.6f ).transform;
		
		var upgrades = new GameObject( "UpgradeStatInit" ).AddComponent<UpgradeStatInitScript>();
		upgrades.player = weapon;
		upgrades.playerGUI = gui;
		upgrades.game = game;
		// Three sandbag points on the ground at x -7, -3 and 1, spaced 4 apart.
		upgrades.sandbagSpawns = new[] { Place( "Sandbags1", -7, -3.6f ).transform, Place( "Sandbags2", -3, -3.6f ).transform, Place( "Sandbags3", 1, -3.6f ).transform };
		// Passed as a Transform; Instantiate on a component copies that component's whole object
		// and returns the copy's matching Transform.
		upgrades.mgEmplacementPrefab = emplacement.transform;
		
		var artillery = new GameObject( "ArtilleryControl" ).AddComponent<ArtilleryControlScript>();
		artillery.game = game;
		artillery.mortarprefab = shell;
	}
}
