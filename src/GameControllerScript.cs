/*
 * Holds the shared battle state that every unit talks to. Allies and enemies submit their
 * transforms each frame, and the controller keeps the rightmost ally and the leftmost enemy as the
 * current targets. Damage and healing calls go to those two targets through
 * BroadcastMessage("ApplyDamage"). A coroutine resets the tracked x values every second. Counted
 * enemy deaths can set victorious, and chopper damage can set gameOver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameControllerScript : MonoBehaviour 
{
	public Transform closestAlly;
	public Transform closestEnemy;
	
	public float closestAllyX;
	public float closestEnemyX;
	
	public bool victorious;
	public bool gameOver;
	
	public float maxChopperHealth;
	public float chopperHealth;
	
	public int totalEnemySoldiers;
	public int enemiesKilled;
	
	public GameObject healthParticles;
	
	public bool gameStarted;
	
	public void Start ()
	{
		enemiesKilled = 0;
		StartCoroutine( XRefresher() );
	}
	
	public void ReportEnemyDeath()
	{
		enemiesKilled += 1;
		// Because the check is >=, every death at or past the total calls Victory again. If
		// totalEnemySoldiers is 0, the first reported death wins.
		if( enemiesKilled >= totalEnemySoldiers )
			Victory();
	}
	
	public void Victory()
	{
		victorious = true;
	}
	
	public void GameOver()
	{
		gameOver = true;
	}
	
	public void SubmitAllyPosition( Transform unit )
	{
		if( unit.position.x > closestAllyX )
		{
			closestAllyX = unit.position.x;
			closestAlly = unit;
		}
	}
	
	public void SubmitHealthToAlly( int damage )
	{
		if( closestAlly )
		{
			Instantiate( healthParticles, closestAlly.transform.position, Quaternion.identity );
			// Healing reuses the damage message with the sign flipped, so a heal of 10 sends
			// ApplyDamage(-10).
			closestAlly.BroadcastMessage ( "ApplyDamage", -damage );
		}
	}
	
	public void SubmitDamageToChopper( int damage )
	{
		chopperHealth -= damage;
		// Any health below 0.1 ends the game, including exactly 0 and small fractional leftovers
		// such as 0.05.
		if( chopperHealth < 0.1f )
			GameOver();
	}
	
	public void SubmitDamageToAlly( int damage )
	{
		if( closestAlly )
			closestAlly.BroadcastMessage ( "ApplyDamage", damage );
	}
	
	public void SubmitDamageToEnemy( int damage )
	{
		if( closestEnemy )
			closestEnemy.BroadcastMessage ( "ApplyDamage", damage );
	}
	
	public void SubmitEnemyPosition( Transform unit )
	{
		if( unit.position.x < closestEnemyX )
		{
			closestEnemyX = unit.position.x;
			closestEnemy = unit;
		}
	}
	
	public IEnumerator XRefresher()
	{
		while( true )
		{
			yield return new WaitForSeconds(1);
			// The limits are reset to -15 and 100, so the next ally right of -15 or enemy left of
			// 100 takes over as target. The closestAlly and closestEnemy references are not
			// cleared, so the old transform stays targeted until something new is submitted.
			closestAllyX = -15;
			closestEnemyX = 100;
		}
	}
}
