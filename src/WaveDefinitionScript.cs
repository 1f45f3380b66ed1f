/*
 * Spawns enemy squads for a wave on a coroutine and gives the player 5 gold when the player
 * touches the object. Stats scale with the saved CurrentWave value and grow after each squad. The
 * total enemy count goes to the game controller before anything spawns.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WaveDefinitionScript : MonoBehaviour {
	
	//WAVE DEFINITION LOGIC
	public int startHealth; 
	public int startDamage;
	
	public int deltaHealth;
	public int deltaDamage;
	
	private int currentDamage;
	private int currentHealth;
	
	public float[] timeIntervals;
	public int[] squadSizes;
	
	public GameObject[] enemyPrefabs;
	
	public GameControllerScript game;
	
	//WAVE PICKUP LOGIC
	public void OnTriggerEnter (Collider other) {
	
		// Touching the player pays out and removes this object, which also stops the spawning
		// coroutine it runs.
		if(other.gameObject.tag == "Player")
		{
			//Give the player money
			buttonguiscript button = FindObjectOfType(typeof(buttonguiscript)) as buttonguiscript;
			button.giveMoney(5);
			
			GameObject.Destroy(this.gameObject);
		}
	
	}
	
	// START SPAWNER LOGIC
	public void Start () {
		StartCoroutine(SpawnerLogic());	
	}
	public IEnumerator SpawnerLogic () {
		
		// For example, startHealth 100 on wave 3 gives 130 health, and damage rises by 6.
		currentHealth = startHealth + 10 * PlayerPrefs.GetInt("CurrentWave");
		currentDamage = startDamage + 2 * PlayerPrefs.GetInt("CurrentWave");
		
		int counter = 0;
		
		for(int i = 0; i<squadSizes.Length; i++)
			counter+=squadSizes[i];
	
		game.totalEnemySoldiers = counter;
	
	
		for(int i = 0; i<timeIntervals.Length; i++)
		{
			// squadSizes is indexed by timeIntervals' index, so it needs at least as many entries.
			for(int j = 0; j < squadSizes[i]; j++)
			{
				// The integer Range excludes its upper bound, giving 1 to 18. Values 1 and 2, a
				// 2-in-18 chance, spawn prefab 1 with triple damage.
				int rand = Random.Range(1,18+1);
				
				//Spawn the enemies in a bundle
				if(rand<3)
				spawnEnemy(1,currentHealth,currentDamage*3);
				else
				spawnEnemy(0,currentHealth,currentDamage);
				
				yield return new WaitForSeconds(0.2f);
			}
			
			yield return new WaitForSeconds(timeIntervals[i]);
			
			//Change units stats
			currentHealth += deltaHealth;
			currentDamage += deltaDamage;
		}
		
	}
	
	public void spawnEnemy(int id, int hp, int dam) {
		
		// An integer from 0 to 9 divided by 10 gives a 0 to 0.9 z offset so spawns don't overlap
		// exactly.
		float randomZ = Random.Range(0,10);
		randomZ/=10;
		
		GameObject spawnedCreature = Instantiate(enemyPrefabs[id], transform.position + new Vector3(0,0,randomZ), transform.rotation) as GameObject;
		EnemyScript enemy = spawnedCreature.GetComponent(typeof(EnemyScript)) as EnemyScript;
		enemy.game = game;
		
		enemy.health = hp;
		enemy.damage = dam;
	}
	
	public void Main () {
		
	}
	
}
