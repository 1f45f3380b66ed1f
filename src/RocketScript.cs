/*
 * Moves a mortar rocket along its forward axis at 10 units per second. Once it drops below y 5.1,
 * it explodes, damages enemies within 2.5 units horizontally and destroys itself.
 */
using UnityEngine;

public class RocketScript : MonoBehaviour 
{
	public GameObject explosion;
	public float damage;
	
	public void Start () 
	{
		var upgradeLevel = PlayerPrefs.GetInt("PlayerUpgrade_Mortar Strike")-1;
		// A stored level of 1 gives the base 140. Level 3 gives 140 × 1.69 = 236.6, and a missing
		// key, read as 0, gives 140 / 1.3 ≈ 107.7.
		damage = 140 * Mathf.Pow(1.3f,upgradeLevel);
	}
	
	public void Update () 
	{
		transform.position += transform.forward * 10 * Time.deltaTime;
		
		if( transform.position.y < 5.1f )
		{	
			Instantiate( explosion, transform.position, Quaternion.identity );
			
			var thisx = transform.position.x;

			EnemyScript[] enemys;
		  	enemys = FindObjectsOfType(typeof(EnemyScript)) as EnemyScript[];
		  
		  	if( enemys != null )
			{
			    foreach( EnemyScript enemy in enemys )
		    	{
		    		if( Mathf.Abs(enemy.transform.position.x - thisx) < 2.5f )
		      			enemy.ApplyDamage( damage );
		    	}
		   	}
			
			Destroy( gameObject );
		}
	}
}
