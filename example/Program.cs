using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does Unity's part: builds the level, runs fixed 1/30 s frames and applies each input line at its
/// time in seconds: "TIME click X Y", "TIME axis NAME VALUE", "TIME button NAME 0|1", "TIME key NAME"
/// and "TIME show".
/// </summary>
public static class Program
{
	public static int Main( string[] args )
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		var lines = File.ReadAllLines( args[0] ).Select( l => l.Split( ' ', StringSplitOptions.RemoveEmptyEntries ) )
			.Where( p => p.Length > 1 && !p[0].StartsWith( "#" ) ).ToList();
		Level.Build();
		const float step = 1 / 30f;
		for( int frame = 0, next = 0; next < lines.Count; frame++ )
		{
			var now = frame * step;
			var show = false;
			for( ; next < lines.Count && float.Parse( lines[next][0] ) < now + step / 2; next++ )
			{
				var p = lines[next];
				if( p[1] == "click" )
					Input.click = new Vector2( float.Parse( p[2] ), float.Parse( p[3] ) );
				else if( p[1] == "axis" )
					Input.axes[p[2]] = float.Parse( p[3] );
				else if( p[1] == "button" && p[3] == "1" )
					Input.buttons.Add( p[2] );
				else if( p[1] == "button" )
					Input.buttons.Remove( p[2] );
				else if( p[1] == "key" )
					Input.keys.Add( Enum.Parse<KeyCode>( p[2] ) );
				else
					show = show || p[1] == "show";
			}
			Engine.Step( step );
			if( show )
				Show( now );
			if( Application.quit || Application.level >= 0 )
			{
				Console.WriteLine( Application.quit ? "Application.Quit()" : "Application.LoadLevel(" + Application.level + ")" );
				return 0;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// What the frame drew, and one line of the field.
	/// </summary>
	static void Show( float now )
	{
		Console.WriteLine( "-- " + now.ToString( "0.00" ) + " s" );
		foreach( var d in GUI.drawn )
			Console.WriteLine( "  " + d.kind + " (" + d.rect.x + "," + d.rect.y + "," + d.rect.width + "," + d.rect.height + ") \""
				+ d.text?.Replace( "\n", "\\n" ) + "\"" + ( d.image == null ? "" : " [" + d.image + "]" ) );
		var game = (GameControllerScript)UnityEngine.Object.FindObjectOfType( typeof( GameControllerScript ) );
		var player = (PlayerWeaponScript)UnityEngine.Object.FindObjectOfType( typeof( PlayerWeaponScript ) );
		Console.WriteLine( "  field: player x " + player.transform.position.x.ToString( "0.0" ) + " health " + player.health.ToString( "0.0" )
			+ ", chopper " + game.chopperHealth.ToString( "0.0" ) + ", enemies " + UnityEngine.Object.FindObjectsOfType( typeof( EnemyScript ) ).Length
			+ ", allies " + UnityEngine.Object.FindObjectsOfType( typeof( AllyScript ) ).Length + ", kills " + game.enemiesKilled + " of " + game.totalEnemySoldiers );
	}
}
