/*
 * Counts time and spawns a new enemy each time the total passes enemySpawnInterval, then restarts
 * the count.
 */
using UnityEngine;
[System.Serializable]
public class EnemySpawner : MonoBehaviour
{
    public float enemySpawnInterval;
    public GameObject[] enemyPrefabs;
    public GameControllerScript game;
    private float spawnTime;
    public virtual void  Update()
    {
        spawnTime += Time.deltaTime;
        if (spawnTime > enemySpawnInterval)
        {
            spawnEnemy();
            spawnTime = 0;
        }
    }
    public virtual void  spawnEnemy()
    {
        GameObject newEnemy;
        float rand;
        // The int overload gives 0–9, so the z offset after dividing by 10 is 0.0–0.9.
        rand = Random.Range(0, 10);
        rand /= 10;
        newEnemy = Object.Instantiate(enemyPrefabs[0], transform.position + new Vector3(0, 0, rand), transform.rotation) as GameObject;
        EnemyScript enemyScript;
        enemyScript = (EnemyScript)newEnemy.GetComponent(typeof(EnemyScript));
        // The spawned enemy reads game every frame, so the reference must be set before its first
        // Update.
        enemyScript.game = game;
    }
}
