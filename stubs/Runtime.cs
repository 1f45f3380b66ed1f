// Stand-in for the Unity engine: time, input the host feeds, the screen, the application, saved
// prefs, logging and random numbers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
		static float scale = 1;

		/// <summary>
		/// Kept within 0..100, as Unity's setter keeps it.
		/// </summary>
		public static float timeScale
		{
			get => scale;
			set => scale = Math.Clamp( value, 0, 100 );
		}
	}

	public enum KeyCode { Escape = 27 }

	/// <summary>
	/// Fed by the host: axes and buttons hold until changed; keys and the click last one frame.
	/// </summary>
	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttons = new HashSet<string>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		/// <summary>
		/// A mouse click at a screen point, in GUI coordinates with the origin top left.
		/// </summary>
		public static Vector2? click;

		public static float GetAxis( string axisName ) => axes.TryGetValue( axisName, out var v ) ? v : 0;
		public static bool GetButton( string buttonName ) => buttons.Contains( buttonName );
		public static bool GetKeyDown( KeyCode key ) => keys.Contains( key );
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	/// <summary>
	/// Records Quit and LoadLevel for the host, which ends the run.
	/// </summary>
	public static class Application
	{
		public static bool quit;
		public static int level = -1;

		public static void Quit()
		{
			quit = true;
		}

		public static void LoadLevel( int index )
		{
			level = index;
		}
	}

	/// <summary>
	/// Saved at once in a plain key=value text file, so a later run sees what an earlier one saved.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, string> Load() => File.Exists( path )
			? File.ReadAllLines( path ).Where( l => l.Contains( '=' ) ).ToDictionary( l => l[..l.IndexOf( '=' )], l => l[( l.IndexOf( '=' ) + 1 )..] )
			: new Dictionary<string, string>();

		public static int GetInt( string key ) => Load().TryGetValue( key, out var v ) ? int.Parse( v ) : 0;

		public static void SetInt( string key, int value )
		{
			var saved = Load();
			saved[key] = value.ToString();
			File.WriteAllLines( path, saved.Select( p => p.Key + "=" + p.Value ) );
		}
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message );
		}
	}

	public static class Random
	{
		static System.Random numbers = new System.Random();

		public static int seed
		{
			set => numbers = new System.Random( value );
		}

		/// <summary>
		/// The max is excluded.
		/// </summary>
		public static int Range( int min, int max ) => numbers.Next( min, max );
		public static float Range( float min, float max ) => min + (float)numbers.NextDouble() * ( max - min );
	}
}
