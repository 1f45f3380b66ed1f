/*
 * Applies stored upgrade levels once at scene start. Each stat is a base times 1.3 to the power
 * (level - 1), truncated to an int. The results go to the player weapon and to the GUI's per-unit
 * health and damage arrays, indexed 0 rifleman, 1 close combat, 2 support, 3 sniper and 4 medic.
 * It then places up to three MG emplacements, sets chopper health and destroys itself.
 */
using UnityEngine;

public class UpgradeStatInitScript : MonoBehaviour 
{
	public PlayerWeaponScript player;
	public buttonguiscript playerGUI;
	public Transform[] sandbagSpawns;
	public Transform mgEmplacementPrefab;
	public GameControllerScript game;
	
	public void Start () 
	{
		// A level of 1 gives the base of 15. Level 4 gives 15 × 2.197 = 32.955, which becomes 32,
		// and a missing key (0) gives 15 / 1.3 ≈ 11.5, which becomes 11.
		var upgradeLevel = PlayerPrefs.GetInt("PlayerUpgrade_Rifle")-1;
		var upgradeMultiplier = 1.3f;
		var damage = (int)(15 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
	
		upgradeLevel = PlayerPrefs.GetInt("PlayerUpgrade_Armor")-1;
		var health = (int)(110 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
	
		upgradeLevel = PlayerPrefs.GetInt("PlayerUpgrade_Rifleman")-1;
		var riflemanDmg = (int)(10 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
		var riflemanHea = (int)(60 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
	
		upgradeLevel = PlayerPrefs.GetInt("PlayerUpgrade_CloseCombat")-1;
		var closeCombatDmg = (int)(30 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
		var closeCombatHea = (int)(80 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
	
		upgradeLevel = PlayerPrefs.GetInt("PlayerUpgrade_Support")-1;
		var supportDmg = (int)(10 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
		var supportHea = (int)(100 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
	
		upgradeLevel = PlayerPrefs.GetInt("PlayerUpgrade_Sniper")-1;
		var sniperDmg = (int)(50 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
		var sniperHea = (int)(60 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
	
		upgradeLevel = PlayerPrefs.GetInt("PlayerUpgrade_Medic")-1;
		var medicDmg = (int)(10 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
		var medicHea = (int)(90 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
	
	
		// Health and maxHealth get the same value, so the player starts at full health.
		player.health = player.maxHealth = health;
		player.damage = damage;
	
		playerGUI.unitHealths[0] = riflemanHea;
		playerGUI.unitHealths[1] = closeCombatHea;
		playerGUI.unitHealths[2] = supportHea;
		playerGUI.unitHealths[3] = sniperHea;
		playerGUI.unitHealths[4] = medicHea;
	
		playerGUI.unitDamages[0] = riflemanDmg;
		playerGUI.unitDamages[1] = closeCombatDmg;
		playerGUI.unitDamages[2] = supportDmg;
		playerGUI.unitDamages[3] = sniperDmg;
		playerGUI.unitDamages[4] = medicDmg;
		
		upgradeLevel = PlayerPrefs.GetInt("PlayerUpgrade_MGEmplacement")-1;
		var sandbagHealth = (int)(5 * Mathf.Pow(upgradeMultiplier,upgradeLevel));
		// With n = stored level - 1, the count is (int)(0.5 + n / 2). n = 0 gives 0 emplacements,
		// n = 1 or 2 gives 1, n = 3 gives 2, n = 5 gives 3, and higher values are capped at 3. A
		// missing key (n = -1) gives 0.
		var amountOfSandbags = (int)(0.5f+upgradeLevel/2.0f);
		if( amountOfSandbags > 3 )
			amountOfSandbags = 3;
			
		if( amountOfSandbags > 0 )
		{
			Transform mgEmplacement;
			
		   	// Each placed emplacement uses the next entry of sandbagSpawns, so up to three entries
		   	// are read. Its AllyMGNestScript gets the game controller.
		   	mgEmplacement = (Transform)Instantiate(mgEmplacementPrefab, sandbagSpawns[0].position, sandbagSpawns[0].rotation);
		   	AllyMGNestScript mgNestScript = mgEmplacement.GetComponentInChildren(typeof(AllyMGNestScript)) as AllyMGNestScript;
		   	mgNestScript.game = game;
		
			if( amountOfSandbags > 1 )
			{
			   	mgEmplacement = (Transform)Instantiate(mgEmplacementPrefab, sandbagSpawns[1].position, sandbagSpawns[1].rotation);
			   	mgNestScript = mgEmplacement.GetComponentInChildren(typeof(AllyMGNestScript)) as AllyMGNestScript;
			   	mgNestScript.game = game;
			if( amountOfSandbags > 2 )
			{
			   	mgEmplacement = (Transform)Instantiate(mgEmplacementPrefab, sandbagSpawns[2].position, sandbagSpawns[2].rotation);
			   	mgNestScript = mgEmplacement.GetComponentInChildren(typeof(AllyMGNestScript)) as AllyMGNestScript;
			   	mgNestScript.game = game;
			}
			}
		}
		// Chopper health and its maximum are both set to 60 here, whatever values were set before.
		game.chopperHealth = game.maxChopperHealth = 60; 
		Destroy( gameObject );
	}
}
