using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Loads the example's level with a temporary PlayerPrefs file and plays it as a player would.
/// </summary>
static class Play
{
	public const float Frame = 1 / 30f;
	public static GameControllerScript game;
	public static buttonguiscript gui;
	public static PlayerWeaponScript player;
	
	/// <summary>
	/// A new PlayerPrefs file holding only what is given, then the level.
	/// </summary>
	public static void Load( params (string key, int value)[] saved )
	{
		PlayerPrefs.path = Path.Combine( Path.GetTempPath(), "level-tests-prefs.txt" );
		File.Delete( PlayerPrefs.path );
		foreach( var (key, value) in saved )
			PlayerPrefs.SetInt( key, value );
		Start();
	}
	
	/// <summary>
	/// The level again, on what earlier runs saved.
	/// </summary>
	public static void Start()
	{
		Engine.Reset();
		Screen.width = 960;
		Screen.height = 640;
		Random.seed = 7;
		Level.Build();
		game = Find<GameControllerScript>();
		gui = Find<buttonguiscript>();
		player = Find<PlayerWeaponScript>();
	}
	
	/// <summary>
	/// The battle started with the waves held back, so each test sends its own enemies.
	/// </summary>
	public static void Calm( params (string key, int value)[] saved )
	{
		Load( saved.Append( ( "tutorialAlready", 1 ) ).ToArray() );
		Run( Frame );
		Find<WaveDefinitionScript>().enabled = false;
		Find<EnemySpawner>().enabled = false;
		game.totalEnemySoldiers = 100;
	}
	
	public static EnemyScript Enemy( float x, int health, int damage = 4, int id = 0 )
	{
		Find<WaveDefinitionScript>().spawnEnemy( id, health, damage );
		var e = All<EnemyScript>().Last();
		e.transform.position = new Vector3( x, 0, -3.5f );
		return e;
	}
	
	public static T Find<T>() where T : Object => (T)Object.FindObjectOfType( typeof( T ) );
	public static T[] All<T>() => Object.FindObjectsOfType( typeof( T ) ).Cast<T>().ToArray();
	
	public static void Run( float seconds )
	{
		for( float t = 0; t < seconds - Frame / 2; t += Frame )
			Engine.Step( Frame );
	}
	
	public static void Click( float x, float y )
	{
		Input.click = new Vector2( x, y );
		Engine.Step( Frame );
	}
	
	public static Drawn Drew( string text ) => GUI.drawn.First( d => d.text == text );
}
