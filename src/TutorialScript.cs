/*
 * Shows a how-to-play window only while the tutorialAlready preference is below 1, with a Continue
 * button that steps through four text panels. When the tutorial ends, or immediately on later
 * runs, it spawns the enemy spawner and hands the game controller to that spawner's EnemySpawner
 * and WaveDefinitionScript. It then sets gameStarted and destroys itself. Window rectangles change
 * for screens narrower than 485 pixels.
 */
using UnityEngine;
using System;

public class TutorialScript : MonoBehaviour 
{
	public int tutorialStep;
	public GUISkin metalGUI;
	public GameControllerScript game;
	
	public GameObject enemySpawner;
	public Transform enemySpawnLocation;
	
	private Rect rctWindow;
	
	public String textString;
	
	private bool smallWindow;
	
	public void Start () 
	{
		// Narrow screens place the 480-wide window at x=0 so it fits, while wider ones inset it to
		// x=80.
		if( Screen.width < 485 )
			smallWindow = true;
		else
			smallWindow = false;
	
		// A missing key reads as 0, so the tutorial shows. The flag is saved right away, so
		// leaving partway through still counts as having seen it.
		if( PlayerPrefs.GetInt("tutorialAlready") < 1 )
			{
				if( smallWindow )
					rctWindow = new Rect (0, 160, 480, 140); 
				else
					rctWindow = new Rect (80, 160, 480, 140); 
		
				
				textString = "In Chopper Down, your mission is to protect this downed Blackhawk helicopter from being overwhelmed by the approaching insurgents.";
				
				PlayerPrefs.SetInt("tutorialAlready",1);
			} 
		else 
		{
			// This branch repeats EndTutorial's setup inline. It spawns the spawner, passes the
			// shared controller to both of its scripts and flags the game as started.
			GameObject spawn = (GameObject)Instantiate(enemySpawner, enemySpawnLocation.position, enemySpawnLocation.rotation);
			EnemySpawner spawnScript = spawn.GetComponent(typeof(EnemySpawner)) as EnemySpawner;
			WaveDefinitionScript waveDef = spawn.GetComponent(typeof(WaveDefinitionScript)) as WaveDefinitionScript;
			
			spawnScript.game = game;
			waveDef.game = game;
			
			game.gameStarted = true;
			Destroy( gameObject );
		}
	}
	
	public void OnGUI () 
	{
		GUI.skin = metalGUI;
		// Storing the returned Rect keeps the window's position from one OnGUI call to the next.
		rctWindow = GUI.Window (1, rctWindow, DoMyWindow, "How to Play", GUI.skin.GetStyle("window"));
	}
	
	/// <summary>
	/// The caller increments tutorialStep first. From the default 0, the first click shows step 1,
	/// clicks two to four show steps 2 to 4, and the fifth click reaches the else branch and ends
	/// the tutorial. The step 0 text is set in Start.
	/// </summary>
	public void applyTutorialAction()
	{
		if( tutorialStep == 1 )
		{
			if( smallWindow )
				rctWindow = new Rect (0, 60, 480, 180); 
			else
				rctWindow = new Rect (80, 160, 480, 180); 
				
			textString = "You can move the marine under your control by moving the virtual joystick left and right. Your marine will automatically shoot at any enemies he is facing, if you are standing still and within range. You can zoom the camera in/out by moving the virtual joystick up and down.";
		} 
		else if( tutorialStep == 2 )
		{
			if( smallWindow )
				rctWindow = new Rect (0, 80, 480, 180); 
			else
				rctWindow = new Rect (80, 280, 480, 180); 
				
			textString = "To stand any chance of defending the Blackhawk, you will need the help of reinforcements. Using these buttons in the lower left corner, you can order reinforcements by spending Gold. You will slowly earn Gold over time while defending the helicopter, and enemies will occasionally drop Gold.";
		}
		else if( tutorialStep == 3 )
		{
			if( smallWindow )
				rctWindow = new Rect (0, 100, 480, 160); 
			else
				rctWindow = new Rect (110, 300, 480, 150); 
			textString = "Gold can also be 'invested.' This upgrade will result in Gold being generated faster.";
		}
		else if( tutorialStep == 4 )
		{
			if( smallWindow )
				rctWindow = new Rect (0, 100, 480, 160); 
			else
				rctWindow = new Rect (300, 100, 480, 160); 
			textString = "You can also call in special attacks as well using these buttons in the upper right, which will recharge over time.";
		}
		else
		{
			EndTutorial();
		}
	}
	
	public void EndTutorial()
	{
			// Sets the time scale back to 1 before the enemy waves are created.
			Time.timeScale = 1;
			
			GameObject spawn = (GameObject)Instantiate(enemySpawner, enemySpawnLocation.position, enemySpawnLocation.rotation);
			EnemySpawner spawnScript = spawn.GetComponent(typeof(EnemySpawner)) as EnemySpawner;
			WaveDefinitionScript waveDef = spawn.GetComponent(typeof(WaveDefinitionScript)) as WaveDefinitionScript;
			
			spawnScript.game = game;
			waveDef.game = game;
			
			game.gameStarted = true;
			
			// Destroying this object also removes its OnGUI window.
			Destroy( gameObject );
	}
	
	public void DoMyWindow (int windowID) {
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.Label(textString);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		// The empty label adds a blank row between the text and the button.
		GUILayout.Label("");
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		// Each click advances one step and rebuilds the window's text and rectangle.
		if (GUILayout.Button ("Continue")) {
			tutorialStep++;
			applyTutorialAction();
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
}
