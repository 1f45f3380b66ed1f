/*
 * Plays the level one frame at a time through Play's helpers and checks each job the level does:
 * stats, tutorial, waves, enemies, player movement and fire, units, gold, specials, artillery,
 * nests, HUD, end screens, quitting and camera. Each test begins with Load, Calm or Start, which
 * rebuild the level with random seed 7 on a prefs file in the temp folder. It then drives time
 * with Run, feeds input through Input's fields and Click, and reads state from the scripts Play
 * found. PlayerPrefs live in that one file and the engine is static, so the tests rely on parallel
 * runs being disabled in Play, and a later Start in a test sees what its earlier frames saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// One test for each job of the level, played through its scripts as the level joins them.
/// </summary>
public class JobTests
{
	/// <summary>
	/// With the tutorial skipped, the first frame turns the saved PlayerUpgrade levels into stats;
	/// the expected numbers are the ones these exact levels give.
	/// </summary>
	[Fact]
	public void BattleStartTurnsSavedUpgradesIntoStats()
	{
		Load( ( "tutorialAlready", 1 ), ( "PlayerUpgrade_Rifle", 3 ), ( "PlayerUpgrade_Armor", 2 ), ( "PlayerUpgrade_Rifleman", 2 ),
			( "PlayerUpgrade_Medic", 1 ), ( "PlayerUpgrade_MGEmplacement", 4 ) );
		Run( Frame );
		Assert.Equal( 25, player.damage );
		Assert.Equal( 143, player.maxHealth );
		Assert.Equal( 143, player.health );
		Assert.Equal( new[] { 78, 61, 76, 46, 90 }, gui.unitHealths );
		Assert.Equal( new[] { 13, 23, 7, 38, 10 }, gui.unitDamages );
		Assert.Equal( 60, game.chopperHealth );
		// The nests and the removal of UpgradeStatInit appear only after a second frame;
		// MGEmplacement level 4 gives two nests, matching the case in RuleTests.
		Run( Frame );
		Assert.Equal( 2, All<AllyMGNestScript>().Length );
		Assert.Null( GameObject.Find( "UpgradeStatInit" ) );
	}
	
	[Fact]
	public void TutorialStepsThroughItsTextsThenStartsTheBattle()
	{
		// With no saved keys, GetInt reads tutorialAlready as 0, so the tutorial window opens on
		// the first frame.
		Load();
		Run( Frame );
		var first = GUI.drawn.Single( d => d.kind == "window" );
		Assert.Equal( "How to Play", first.text );
		// Each of four clicks lands 10 px inside the window's top left, in GUI coordinates, and
		// moves to the next text without starting the battle; Run(Frame) redraws first so the rect
		// is current.
		for( int step = 1; step <= 4; step++ )
		{
			Run( Frame );
			var window = GUI.drawn.Single( d => d.kind == "window" ).rect;
			Click( window.x + 10, window.y + 10 );
			Assert.False( game.gameStarted );
		}
		Run( Frame );
		// The fifth text is picked out as the non-empty label 480 wide.
		Assert.Contains( "special attacks", GUI.drawn.Single( d => d.kind == "label" && d.rect.width == 480 && d.text != "" ).text );
		var last = GUI.drawn.Single( d => d.kind == "window" ).rect;
		Click( last.x + 10, last.y + 10 );
		Assert.True( game.gameStarted );
		// Run(1) steps 30 frames of one Frame each.
		Run( 1 );
		Assert.DoesNotContain( GUI.drawn, d => d.kind == "window" );
		Assert.NotEmpty( All<EnemyScript>() );
		Assert.Equal( 1, PlayerPrefs.GetInt( "tutorialAlready" ) );
		
		// Start rebuilds the level without deleting the prefs file, so the saved flag now skips
		// the tutorial.
		Start();
		Run( Frame );
		Assert.True( game.gameStarted );
		Assert.DoesNotContain( GUI.drawn, d => d.kind == "window" );
	}
	
	[Fact]
	public void WavesComeStrongerWithEachSavedWaveAndTheSpawnerAddsMore()
	{
		// Wave 2 is saved; Run(1.5f) steps 45 frames, enough for the first squad of three to
		// appear.
		Load( ( "tutorialAlready", 1 ), ( "CurrentWave", 2 ) );
		Run( 1.5f );
		Assert.Equal( 18, game.totalEnemySoldiers );
		var squad = All<EnemyScript>();
		Assert.Equal( 3, squad.Length );
		Assert.All( squad, e => Assert.Equal( 60, e.health ) );
		// Suicidal enemies deal three times the 8 of the others.
		Assert.All( squad, e => Assert.Equal( e.suicidal ? 24 : 8, e.damage ) );
		Run( 24 );
		// Within 24 more seconds the spawner adds an enemy weaker than the wave's 60-health,
		// 8-damage ones.
		Assert.Contains( All<EnemyScript>(), e => e.health == 40 && e.damage == 4 );
	}
	
	[Fact]
	public void EnemiesAdvanceShootExplodeAndLeaveBodiesAndCoins()
	{
		// Calm holds the waves back, so only the enemies made here are on the field; Enemy puts
		// each one at z -3.5 on the given x.
		Calm();
		var rifle = Enemy( 20, 1000, 10 );
		// With range 0 the player cannot shoot the rifleman down, so it walks to its stop at about
		// x -4 and fires from there, while the chopper keeps its 60.
		player.range = 0;
		Run( 20 );
		Assert.Equal( -4, rifle.transform.position.x, 0 );
		Assert.True( player.health < player.maxHealth );
		Assert.True( rifle.gunshotAudio.plays > 0 );
		Assert.Equal( 60, game.chopperHealth );
		rifle.ApplyDamage( 1000 );
		Run( Frame );
		// A destroyed object converts to false.
		Assert.False( rifle );
		Assert.NotNull( GameObject.Find( "DeadBody" ) );
		
		// Enemy id 1 at x -6 with 30 damage reaches the player and blows up within 3 seconds,
		// taking between 20 and 30 health; this is the second kill.
		var bomber = Enemy( -6, 1000, 30, 1 );
		var before = player.health;
		Run( 3 );
		Assert.False( bomber );
		Assert.InRange( before - player.health, 20, 30 );
		Assert.NotNull( GameObject.Find( "Explosion" ) );
		Assert.Equal( 2, game.enemiesKilled );
		
		// Forty enemies with 1 health die in one frame; a coin count between 1 and 20 shows that
		// some kills drop a coin but not every one, and the kill count becomes 2 + 40 = 42.
		for( int i = 0; i < 40; i++ )
			Enemy( 30, 1 );
		Run( Frame );
		foreach( var e in All<EnemyScript>() )
			e.ApplyDamage( 1 );
		Run( Frame );
		Assert.InRange( All<CoinScript>().Length, 1, 20 );
		Assert.Equal( 42, game.enemiesKilled );
	}
	
	[Fact]
	public void PlayerWalksTurnsAndRuns()
	{
		Calm();
		var control = Find<SidescrollControl>();
		Input.axes["Horizontal"] = 1;
		Run( 1 );
		// The player starts at x -10, so this is the distance walked in one second.
		var walked = player.transform.position.x + 10;
		Assert.True( walked > 0.5f && control.isMoving && control.facingRight );
		Input.axes["Horizontal"] = -1;
		Run( 1 );
		Assert.False( control.facingRight );
		// After a second of walking left, the turn has passed 90 degrees; standing still for 2
		// seconds then settles it at 270.
		Assert.True( control.currentAngle > 90 );
		Input.axes["Horizontal"] = 0;
		Run( 2 );
		Assert.Equal( 270, control.currentAngle );
		Assert.False( control.isMoving );
		var x = player.transform.position.x;
		Input.axes["Horizontal"] = 1;
		Input.buttons.Add( "Run" );
		// Holding Run covers more than 1.5 times the walking distance in the same second, and the
		// player stays at y 0.
		Run( 1 );
		Assert.True( player.transform.position.x - x > walked * 1.5f );
		Assert.Equal( 0, player.transform.position.y );
	}
	
	[Fact]
	public void PlayerFiresWhenFacingRightAndStillHealsAndDies()
	{
		Calm();
		// Standing still from 50, two seconds bring health to 53, which is 1.5 a second.
		player.health = 50;
		Run( 2 );
		Assert.Equal( 53, player.health, 0 );
		// Damage 0 and speed 0 keep the enemy harmless and in place at x -5; its health drops
		// while the player's stays at 53 for these two seconds of firing.
		var e = Enemy( -5, 1000, 0 );
		e.moveSpeed = 0;
		Run( 2 );
		Assert.True( e.health < 1000 );
		Assert.Equal( 53, player.health, 0 );
		// A second at -0.5 turns the player left; facing left, the next two seconds do the enemy
		// no harm.
		Input.axes["Horizontal"] = -0.5f;
		Run( 1 );
		Input.axes["Horizontal"] = 0;
		var health = e.health;
		Run( 2 );
		Assert.Equal( health, e.health );
		
		// Damage equal to the health leaves 0 and the game goes on; only dropping below 0 ends it.
		player.ApplyDamage( player.health );
		Assert.False( game.gameOver );
		player.ApplyDamage( 0.1f );
		Assert.True( game.gameOver );
		Run( 1 );
		// After defeat the time scale falls over the following seconds and reaches 0 within 9, and
		// the first drawn item is the defeat text.
		Assert.True( Time.timeScale < 1 );
		Run( 8 );
		Assert.Equal( 0, Time.timeScale );
		Assert.StartsWith( "Defeated!", GUI.drawn[0].text );
	}
	
	[Fact]
	public void UnitButtonsBuySoldiersThatAdvanceShootAndHeal()
	{
		Calm();
		// The button at 32,600 buys a rifleman with the starting 20 gold, at the first listed unit
		// health; a second click with 0 gold buys nothing.
		Click( 32, 600 );
		var rifleman = All<AllyScript>().Single();
		Assert.Equal( gui.unitHealths[0], rifleman.health );
		Assert.Equal( gui.unitHealths[0], rifleman.maxHealth );
		Assert.Equal( 0, gui.playerGold, 0 );
		Click( 32, 600 );
		Assert.Single( All<AllyScript>() );
		Run( 30 );
		// Over 30 seconds the rifleman advances and holds near x 32.
		Assert.InRange( rifleman.transform.position.x, 32, 32.2f );
		// An enemy 6 further right stands within its range.
		var e = Enemy( 38, 1000 );
		e.moveSpeed = 0;
		Run( 2 );
		Assert.True( e.health < 1000 );
		Assert.True( rifleman.gunshotAudio.plays > 0 );
		
		e.ApplyDamage( 1000 );
		// After the kill, 40 gold and the button at 288,600 buy a unit that, within 30 seconds,
		// brings the rifleman from 10 back to its maximum and leaves HealthParticles.
		rifleman.health = 10;
		gui.playerGold = 40;
		Click( 288, 600 );
		Run( 30 );
		Assert.Equal( rifleman.maxHealth, rifleman.health );
		Assert.NotNull( GameObject.Find( "HealthParticles" ) );
	}
	
	[Fact]
	public void GoldGrowsIsInvestedAndCoinsArePickedUp()
	{
		Calm();
		// Starting from 20, five seconds add 10, which is 2 gold a second.
		Run( 5 );
		Assert.Equal( 30, gui.playerGold, 0 );
		// The button at 360,600 invests all 30 gold, giving upgrade level 1 and 2.9 gold a second.
		Click( 360, 600 );
		Assert.Equal( 1, gui.goldUpgradeLevel );
		Assert.Equal( 2.9f, gui.goldGenerationSpeed, 3 );
		Assert.Equal( 0, gui.playerGold, 0 );
		
		// A coin from the enemy's coinPrefab lies 3 ahead of the player and 1 up, and walking
		// right for 2 seconds collects it.
		var coin = (GameObject)Object.Instantiate( Enemy( 30, 1 ).coinPrefab, player.transform.position + new Vector3( 3, 1, 0 ), Quaternion.identity );
		var gold = gui.playerGold;
		Input.axes["Horizontal"] = 1;
		Run( 2 );
		Assert.False( coin );
		// Expected gold is 5 for the coin plus 2 seconds at 2.9, for example 0 + 5 + 5.8 = 10.8,
		// with one coin sound.
		Assert.Equal( gold + 5 + 2 * 2.9f, gui.playerGold, 1 );
		Assert.Equal( 1, gui.coinSound.plays );
	}
	
	[Fact]
	public void SpecialAttacksFireAndCountDown()
	{
		Calm();
		// At 21 and 46 seconds both specials are ready.
		gui.PlayerSpecial1Time = 21;
		gui.PlayerSpecial2Time = 46;
		var near = Enemy( -9, 1000 );
		near.moveSpeed = 0;
		// Click steps one frame, so the grenade timer restarts and reads one Frame.
		Click( 810, 64 );
		Assert.Equal( Frame, gui.PlayerSpecial1Time, 3 );
		Assert.NotNull( GameObject.Find( "Grenade" ) );
		Run( 2.1f );
		// The grenade hits the enemy at x -9 within 2.1 seconds for at least 100, and the label
		// then shows 18 whole seconds left.
		Assert.True( near.health <= 900 );
		Assert.NotNull( GameObject.Find( "Explosion" ) );
		Assert.Equal( "Grenade \n (18 sec)", GUI.drawn.First( d => d.text.StartsWith( "Grenade" ) ).text );
		
		var far = Enemy( 1.5f, 1000 );
		far.moveSpeed = 0;
		// Range 0 keeps the player's rifle off the far enemy, so the rocket does the only damage:
		// 140 / 1.3 ≈ 107.7, leaving about 892.3.
		player.range = 0;
		Click( 910, 64 );
		Assert.NotNull( GameObject.Find( "Rocket" ) );
		Run( 3 );
		Assert.Null( GameObject.Find( "Rocket" ) );
		Assert.Equal( 1000 - 140 / 1.3f, far.health, 1 );
		Assert.StartsWith( "Mortar \n (4", GUI.drawn.First( d => d.text.StartsWith( "Mortar" ) ).text );
		// One second later the explosion has removed itself.
		Run( 1 );
		Assert.Null( GameObject.Find( "Explosion" ) );
	}
	
	[Fact]
	public void ArtilleryUpgradeShellsTheClosestEnemyOnItsReload()
	{
		// At artillery level 2, no shell lands in the first 13 seconds, and one for 65 lands
		// before 14.5.
		Calm( ( "PlayerUpgrade_Artillery", 2 ) );
		var e = Enemy( 15, 1000 );
		e.moveSpeed = 0;
		Run( 13 );
		Assert.Equal( 1000, e.health );
		Run( 1.5f );
		Assert.Equal( 1000 - 65, e.health, 1 );
	}
	
	[Fact]
	public void MachineGunNestsFireBurstsAtEnemiesInRange()
	{
		// Level 2 gives one nest, at x -7.
		Calm( ( "PlayerUpgrade_MGEmplacement", 2 ) );
		var nest = All<AllyMGNestScript>().Single();
		Assert.Equal( -7, nest.transform.position.x );
		var e = Enemy( 4, 1000 );
		e.moveSpeed = 0;
		// Within 2.5 seconds one burst fires 3 shots for 20 damage, and the next 2 seconds bring
		// exactly one more burst of 20.
		Run( 2.5f );
		Assert.Equal( 980, e.health );
		Assert.Equal( 3, nest.gunshotAudio.plays );
		Run( 2 );
		Assert.Equal( 960, e.health );
	}
	
	[Fact]
	public void HudShowsHealthBarsAndGold()
	{
		Calm();
		// At half health and 15 of 60 chopper health, each fill is half and a quarter of its
		// frame's width.
		player.health = player.maxHealth / 2;
		game.chopperHealth = 15;
		Run( Frame );
		var bars = GUI.drawn.Where( d => d.kind == "texture" ).ToList();
		Assert.Equal( new[] { "healthFill", "healthFrame", "healthFill", "chopperFrame" }, bars.Select( d => d.image ) );
		Assert.Equal( bars[1].rect.width / 2, bars[0].rect.width, 1 );
		Assert.Equal( bars[3].rect.width / 4, bars[2].rect.width, 1 );
		// This is the 20 gold the battle starts with.
		Assert.Equal( "Gold 20", GUI.drawn.Single( d => d.kind == "label" && d.text.StartsWith( "Gold" ) ).text );
	}
	
	[Fact]
	public void EndScreensPayAndContinueSavesTheNextWave()
	{
		Calm( ( "CurrentWave", 2 ), ( "PlayerGold", 100 ) );
		// With 8 of 10 killed, the first report makes 9 and is no victory; the second makes 10 and
		// wins.
		game.enemiesKilled = 8;
		game.totalEnemySoldiers = 10;
		game.ReportEnemyDeath();
		Assert.False( game.victorious );
		game.ReportEnemyDeath();
		Run( Frame );
		// Funds are 3 per kill, so 10 kills give $30.
		Assert.Equal( "Victory! \n Insurgents Eliminated: 10\n Funds Earned: $30", GUI.drawn[0].text );
		// The button at 480,416 loads level 1, adds the 30 to the saved 100 and saves wave 3.
		Click( 480, 416 );
		Assert.Equal( 1, Application.level );
		Assert.Equal( 130, PlayerPrefs.GetInt( "PlayerGold" ) );
		Assert.Equal( 3, PlayerPrefs.GetInt( "CurrentWave" ) );
		
		// Rebuilt on the saved wave 3, the enemies come with 70 health, 10 more than at wave 2.
		Start();
		Run( 1.5f );
		Assert.All( All<EnemyScript>(), e => Assert.Equal( 70, e.health ) );
		game.enemiesKilled = 4;
		// 60 damage takes the chopper from 60 to 0; 4 kills pay $12 for 142, and a defeat leaves
		// the wave at 3.
		game.SubmitDamageToChopper( 60 );
		Run( Frame );
		Assert.Equal( "Defeated! \n Insurgents Eliminated: 4\n Funds Earned: $12", GUI.drawn[0].text );
		Click( 480, 416 );
		Assert.Equal( 142, PlayerPrefs.GetInt( "PlayerGold" ) );
		Assert.Equal( 3, PlayerPrefs.GetInt( "CurrentWave" ) );
	}
	
	[Fact]
	public void EscapeQuits()
	{
		Calm();
		// Keys last one frame, so only the next frame sees Escape.
		Input.keys.Add( KeyCode.Escape );
		Run( Frame );
		Assert.True( Application.quit );
	}
	
	[Fact]
	public void CameraFollowsCoinsSpinAndLeftoversRemoveThemselves()
	{
		Calm();
		Input.axes["Horizontal"] = 1;
		Run( 1 );
		// The FollowTransform rig matches the player's x exactly, and the camera matches it to 3
		// decimals.
		var rig = Find<FollowTransform>().transform;
		Assert.Equal( player.transform.position.x, rig.position.x );
		Assert.Equal( player.transform.position.x, Camera.main.transform.position.x, 3 );
		// A point 2 to the right and 20 deep from the player ends at NDC z -1, so it lies on the
		// camera's near clip plane.
		var ground = Camera.main.worldToCameraMatrix.MultiplyPoint( player.transform.position + new Vector3( 2, 0, 20 ) );
		Assert.Equal( -1, Camera.main.projectionMatrix.MultiplyPoint( ground ).z, 3 );
		
		Input.axes["Horizontal"] = 0;
		// An enemy at x -1 with 1 health is shot within a second, leaving a casing and a body,
		// while a coin placed far off at x 20 only spins.
		var e = Enemy( -1, 1 );
		e.moveSpeed = 0;
		var coin = (GameObject)Object.Instantiate( e.coinPrefab, new Vector3( 20, 1, 0 ), Quaternion.identity );
		Run( 1 );
		Assert.False( e );
		Assert.NotEqual( 0, coin.transform.rotation.z );
		Assert.NotNull( GameObject.Find( "Casing" ) );
		Assert.NotNull( GameObject.Find( "DeadBody" ) );
		// Five seconds later the casing and the body have removed themselves, and the coin
		// remains.
		Run( 5 );
		Assert.Null( GameObject.Find( "Casing" ) );
		Assert.Null( GameObject.Find( "DeadBody" ) );
		Assert.True( coin );
	}
}
