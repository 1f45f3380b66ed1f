/*
 * Draws the immediate-mode battle HUD and runs the in-battle economy. It shows two special-attack
 * buttons with cooldowns, the player and chopper health bars, gold that grows over time, buttons
 * to buy allies, and a gold-rate upgrade. When the game controller reports defeat or victory, it
 * shows a result screen instead. Continue saves earned gold to PlayerPrefs and loads level 1.
 * Timers and gold advance only while gameStarted is set and only on Repaint events.
 */
using UnityEngine;

[System.Serializable]
public class buttonguiscript : MonoBehaviour {
	
	//special weapons
	public GameObject artilleryPrefab;
	public GameObject grenadePrefab;
	
	public Transform allySpawnTrans;
	
	public Transform player;
	
	public float playerGold;
	public int playerExp;
	
	public Texture2D healthFillImage;
	public Texture2D healthFrameImage;
	
	
	public Texture2D chopperFrameImage;
	
	public GameControllerScript game;
	
	public float goldGenerationSpeed;
	
	public PlayerWeaponScript playerObject;
	
	public AudioSource coinSound;
	
	public string[] unitNames;
	public Texture2D[] unitIcons;
	public int[] unitPrices;
	public Texture2D[] unitIconsDisabled;
	
	// Gold Generation Upgrades
	public Texture2D goldIconEnabled;
	public Texture2D goldIconDisabled;
	public int goldUpgradeLevel;
	public int[] goldUpgradePrices;
	
	public GameObject[] unitPrefabs;
	
	public GUISkin customGUI;
	
	public int[] unitHealths;
	public int[] unitDamages;
	
	/// <summary>
	/// A special ID of 0 selects the grenade and 1 selects the mortar; each Time field counts
	/// seconds since that special was last used.
	/// </summary>
	public int PlayerSpecial1ID;
	public float PlayerSpecial1Time;
	
	public int PlayerSpecial2ID;
	public float PlayerSpecial2Time;
	
	
	/// <summary>
	/// The group is half the bar's width scaled by health/max, and it clips the half-width fill
	/// drawn at group-relative 0,0. At 30 of 60 health, half the fill shows.
	/// </summary>
	public void drawHealth(Rect screenRect, float healthValue, float healthMax)
	{
		Rect healthOBJRect = new ScaleRect(0f, 0f, 0.6f, 0.1f).PixelRect();
		
		Rect healthFILLRect = healthOBJRect;                                
        healthFILLRect.x = 0;                                               
        healthFILLRect.y = 0;                                               
		Rect healthGROUPRect = healthOBJRect;
        healthGROUPRect.width = healthGROUPRect.width / 2f * (healthValue / healthMax);
		
		GUI.BeginGroup(healthGROUPRect);
		
		healthFILLRect.width/=2f;
		GUI.DrawTexture(healthFILLRect, healthFillImage, ScaleMode.StretchToFill);
		GUI.EndGroup();
		
		Rect healthFRAMERect = healthOBJRect;
		healthFRAMERect.width/=2f;
		GUI.DrawTexture(healthFRAMERect, healthFrameImage);
		
		
	}
	
/// <summary>
/// Same clipping as drawHealth, but at full width under a chopper frame.
/// </summary>
public void drawChopperHealth(Rect screenRect, float healthValue, float healthMax)
	{
		Rect healthOBJRect = new ScaleRect(0f, 0.1f, 0.3f, 0.1f).PixelRect();
		
		Rect healthFILLRect = healthOBJRect;                                
        healthFILLRect.x = 0;                                               
        healthFILLRect.y = 0;                                               
		Rect healthGROUPRect = healthOBJRect;
        healthGROUPRect.width = healthGROUPRect.width * (healthValue / healthMax);
		
		GUI.BeginGroup(healthGROUPRect);		
		
		GUI.DrawTexture(healthFILLRect, healthFillImage, ScaleMode.StretchToFill);
		GUI.EndGroup();
		
		Rect healthFRAMERect = healthOBJRect;
		
		GUI.DrawTexture(healthFRAMERect, chopperFrameImage);
	}
	
	/// <summary>
	/// Returns 1 when the special fires, 2 while it cools down and a countdown label is shown, and
	/// 0 when it is ready but not clicked or sid is unknown. The grenade cools down for 20 seconds
	/// and the mortar for 45.
	/// </summary>
	public int drawPlayerSpecialButton(int sid, float time, Rect rect) {
		
		
		if(sid == 0) {
		if(time>20f) {
			if (GUI.Button (rect, "Grenade")) {
					GameObject grenade = Instantiate(grenadePrefab, player.position + new Vector3(0.5f,1.2f,0), Quaternion.Euler(318,78,0)) as GameObject;
					grenade.rigidbody.AddForceAtPosition(grenade.transform.forward*Random.Range(10, 20), grenade.transform.position + new Vector3(0,0.4f,0));
      				grenade.rigidbody.AddForce(grenade.transform.forward*Random.Range(6, 8), ForceMode.Impulse);
			return 1;	     
	        }
		}
		else
		{
			// Remaining time is rounded; at 12.4 seconds the label reads 8 sec.
			GUI.Label (rect, "Grenade \n (" + Mathf.Round(20 - time) + " sec)");
			return 2;
		}
		}
		else if(sid == 1) {
		if(time>45f) {
			if (GUI.Button (rect, "Mortar")) {
						Instantiate(artilleryPrefab, player.position + new Vector3(0,0,2), Quaternion.identity);	     
	     				return 1;
	        }
		}
		else
		{
			GUI.Label (rect, "Mortar \n (" + Mathf.Round(45 - time) + " sec)");
			return 2;
		}
		}	
		
		return 0;	
	}
	
	public void OnGUI () {
		
		// Escape quits the application.
		if(Input.GetKeyDown(KeyCode.Escape))
		Application.Quit();
		
		GUI.skin = customGUI;
		
		if(game.gameOver)
		{
			// Defeat pays kills times the current wave; victory pays kills times the next wave.
			// For example, 12 kills on wave 2 shows $24 on defeat and $36 on victory.
			GUI.Label (new Rect (Screen.width/2-100, Screen.height/2-64,200,128), "Defeated! \n" + " Insurgents Eliminated: " + game.enemiesKilled + "\n" + " Funds Earned: $" + game.enemiesKilled * PlayerPrefs.GetInt("CurrentWave"));
		
		if (GUI.Button (new Rect (Screen.width/2-64, Screen.height/2+64,128,64), "Continue"))
			{
				// Time scale is set back to 1 before the level loads.
				Time.timeScale=1f;
				PlayerPrefs.SetInt("PlayerGold", PlayerPrefs.GetInt("PlayerGold") + game.enemiesKilled * PlayerPrefs.GetInt("CurrentWave"));
				Application.LoadLevel(1);
			}
		
		}
		else if(game.victorious)
		{
		
		GUI.Label (new Rect (Screen.width/2-100, Screen.height/2-64,200,128), "Victory! \n" + " Insurgents Eliminated: " + game.enemiesKilled + "\n Funds Earned: $" + game.enemiesKilled * (PlayerPrefs.GetInt("CurrentWave")+1));
		
		if (GUI.Button (new Rect (Screen.width/2-64, Screen.height/2+64,128,64), "Continue"))
			{
				Time.timeScale=1f;
				PlayerPrefs.SetInt("PlayerGold", PlayerPrefs.GetInt("PlayerGold") + game.enemiesKilled * (PlayerPrefs.GetInt("CurrentWave")+1));
				
				// Only victory advances the saved wave.
				PlayerPrefs.SetInt("CurrentWave", PlayerPrefs.GetInt("CurrentWave")+1);
				
				Application.LoadLevel(1);
			}
		}
		else
		{
		
		// Basic player cool-down special attacks
		
		int r = drawPlayerSpecialButton(PlayerSpecial1ID, PlayerSpecial1Time, new Rect (Screen.width-200,32,100,64));
		
		if(game.gameStarted) {
		// OnGUI runs several times per frame, so the timer grows only on Repaint to count each
		// frame once; a fired special resets it to 0.
		if(r == 2 && Event.current.type == EventType.Repaint)
			PlayerSpecial1Time+=Time.deltaTime;
		else if(r==1)
			PlayerSpecial1Time = 0;
		}
		
		
		
		r = drawPlayerSpecialButton(PlayerSpecial2ID, PlayerSpecial2Time, new Rect (Screen.width-100,32,100,64));
		
		
		if(game.gameStarted) {
		if(r == 2 && Event.current.type == EventType.Repaint)
			PlayerSpecial2Time+=Time.deltaTime;
		else if(r==1)
			PlayerSpecial2Time = 0;
		}
		
		
		// Player Health Bar		
		drawHealth(new Rect (0,0,200,64), playerObject.health, playerObject.maxHealth);
		
		//Chopper Health Bar
		drawChopperHealth(new Rect (0,80,187,60), game.chopperHealth, game.maxChopperHealth);
		
		// Player's gold count
		// Gold is kept as a float for smooth generation and truncated for display.
		int playerGoldToInt = (int)playerGold;
		GUI.Label (new Rect (0,Screen.height-112,100,32), "Gold " + playerGoldToInt);
		
		// Gold generation based on time
		if(game.gameStarted && Event.current.type == EventType.Repaint)
		playerGold += goldGenerationSpeed * Time.deltaTime;
		
		
		
		// Five unit slots are read, so the price, icon, prefab and stat arrays each need at least
		// five entries.
		for(int i = 0; i<5; i++)
			
				if(playerGold >= unitPrices[i])
					{if (GUI.Button (new Rect (64*i,Screen.height-80,64,80), new GUIContent(unitPrices[i].ToString(), unitIcons[i])))
					{
						// Clicks before the game starts spend nothing and spawn nothing.
						if(game.gameStarted)
						{
							playerGold-=unitPrices[i];
							spawnAlly(i);
						}
					}}
				else
					GUI.Label (new Rect (64*i,Screen.height-80,64,80), new GUIContent(unitPrices[i].ToString(), unitIconsDisabled[i]));
		
		// Levels 0 to 3 index goldUpgradePrices; after the fourth purchase the button shows MAX.
		if(goldUpgradeLevel>3)
		GUI.Label (new Rect (328,Screen.height-80,64,80), new GUIContent("MAX", goldIconDisabled));
		else
		{
		if(playerGold >= goldUpgradePrices[goldUpgradeLevel])
			{if (GUI.Button (new Rect (328,Screen.height-80,64,80), new GUIContent(goldUpgradePrices[goldUpgradeLevel].ToString(), goldIconEnabled)))
			{
				if(game.gameStarted)
				{
					playerGold-=goldUpgradePrices[goldUpgradeLevel];
					goldUpgradeLevel++;
					// Each upgrade multiplies the rate by 1.45, so 2 gold per second becomes 2.9.
					goldGenerationSpeed*=1.45f;
				}
			}}
		else
			GUI.Label (new Rect (328,Screen.height-80,64,80), new GUIContent(goldUpgradePrices[goldUpgradeLevel].ToString(), goldIconDisabled));
		
		}
		}
		
	}
	
	
	public void giveMoney(int amount)
	{
		playerGold+=amount;
		coinSound.Play();
	}
	
	
	/// <summary>
	/// Places the ally up to 0.9 units along z from the spawn point and sets both its current and
	/// maximum health from the unit table.
	/// </summary>
	public void spawnAlly(int id) {
		
		float randomZ = Random.Range(0,10);
		randomZ/=10;
		
		GameObject spawnedCreature = Instantiate(unitPrefabs[id], allySpawnTrans.position + new Vector3(0,0,randomZ), allySpawnTrans.rotation) as GameObject;
		AllyScript ally = spawnedCreature.GetComponent(typeof(AllyScript)) as AllyScript;
		
		ally.health = ally.maxHealth = unitHealths[id];
		ally.damage = unitDamages[id];
		ally.game = game;
	}
	
	public void Main () {
		
	}
	
	
}
