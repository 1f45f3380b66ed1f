/*
 * Waits life seconds, then damages every EnemyScript within 2.5 units horizontally of the grenade.
 * It then spawns the explosion prefab and destroys its own object.
 */
using UnityEngine;
using System.Collections;

public class GrenadeScript : MonoBehaviour 
{
	public float life;
	public GameObject explosionPrefab;
	public int damage = 100;
	
	public IEnumerator Start ()
	{
		yield return new WaitForSeconds(life);
		
		var thisx = transform.position.x;

		EnemyScript[] enemys;
	  	enemys = FindObjectsOfType(typeof(EnemyScript)) as EnemyScript[];
	  
	  	if( enemys != null )
		{
		    foreach( EnemyScript enemy in enemys )
	    	{
	    		// Only the x distance is tested, and the bound is strict. A grenade at x=10 hits
	    		// enemies whose x lies strictly between 7.5 and 12.5, whatever their height or
	    		// depth.
	    		if( Mathf.Abs(enemy.transform.position.x - thisx) < 2.5f )
	      			enemy.ApplyDamage( damage );
	    	}
	   	}
		
		Instantiate( explosionPrefab, transform.position, Quaternion.identity );
		
		Destroy( gameObject );
	}
}
