/*
 * An artillery shell that flies along its forward axis at 10 units per second. Below y 5.1 it
 * spawns an explosion, damages every EnemyScript within 2.5 units of it on x, and destroys itself.
 */
using UnityEngine;
[System.Serializable]
public class ArtRocketScript : MonoBehaviour
{
    public GameObject explosion;
    public float damage;
    public virtual void  Start()
    {
        int upgradeLevel;
        upgradeLevel = PlayerPrefs.GetInt("PlayerUpgrade_Artillery") - 1;
        // Damage grows 30% per level above 1. Level 1 gives 50, level 3 gives 50 × 1.69 = 84.5,
        // and an unset key (0) gives about 38.5.
        damage = 50 * Mathf.Pow(1.3f, upgradeLevel);
    }
    public virtual void  Update()
    {
        transform.position = transform.position + transform.forward * 10 * Time.deltaTime;
        if (transform.position.y < 5.1f)
        {
            Instantiate(explosion, transform.position, Quaternion.identity);
            float thisx;
            thisx = transform.position.x;
            EnemyScript[] enemies;
            enemies = (Object.FindObjectsOfType(typeof(EnemyScript)) as EnemyScript[]);
            if (enemies != null)
            {
                foreach (EnemyScript enemy in enemies)
                {
                    if (Mathf.Abs(enemy.transform.position.x - thisx) < 2.5f)
                    {
                        enemy.ApplyDamage(damage);
                    }
                }
            }
            Destroy(this.gameObject);
        }
    }
}
