/*
 * Runs the player's automatic rifle and tracks the player's health. Each frame a cooldown builds
 * up. Once it is ready and the controller's nearest enemy is in range, the rifle fires only while
 * the player faces right and stands still, and the hit goes to the controller's closestEnemy. The
 * player's transform is submitted as an ally position every frame. Death stops this loop, starts
 * the movement script's death coroutine and ends the game.
 */
using UnityEngine;
using System;
using System.Collections;

public class PlayerWeaponScript : MonoBehaviour 
{
	public float range;
	
	public float damage;  

	public AudioSource gunshotAudio;
	public AudioSource deathAudio;
	
	public GameControllerScript game;
	public Transform tran;

	public Transform casingspawn;
	public GameObject casingprefab;	
	
	public Renderer muzzleflash;
	
	public float health = 100f;
	public float maxHealth = 100f;
	
	public SidescrollControl player;
	
	public Light muzzlelight;
	
	public float fireSpeed;
	private float fireTime;
	
	private bool dead;
	
	public void Start () 
	{
		tran = transform;
	}

	public void Update () 
	{
		if( !dead )
		{
			// Health regenerates only in the final else branch, that is, when the cooldown is
			// ready and no enemy is in range. It never regenerates during the cooldown.
			if( fireTime < fireSpeed )
			{
				fireTime += Time.deltaTime;
			}
			else  if( enemyInRange() )
			{
				if( player.facingRight && !player.isMoving )
				{
			    	player.shooting = true;
					gunshotAudio.Play();
					fireTime = 0;
		
					// The float damage is truncated, so 22.7 deals 22.
					game.SubmitDamageToEnemy( (int)damage );
					
					StartCoroutine( MuzzleFlash() );
					
					SpawnCasing();
				}
				else
				{
					player.shooting = false;
				}
			}
			else
			{
				player.shooting = false;
				// Regenerates 2 health per second. The last step can overshoot maxHealth slightly,
				// for example 99.99 + 0.04 = 100.03, and only ApplyDamage clamps it.
				if( health < maxHealth )
					health += 2 * Time.deltaTime;
			}
		
			game.SubmitAllyPosition( tran );
		}
	}
	
	public void SpawnCasing()
	{
		GameObject clone;
		
		clone = Instantiate(casingprefab, casingspawn.position, casingspawn.rotation) as GameObject;
		
		// With int arguments Unity's Random.Range excludes the maximum. The force factor is
		// therefore 10 to 19, and the x offset is -1 or 0.
		clone.rigidbody.AddForceAtPosition (casingspawn.forward * UnityEngine.Random.Range (10,20), casingspawn.position + new Vector3 (UnityEngine.Random.Range (-1,1),0,0));
		clone.rigidbody.AddForce (casingspawn.forward*UnityEngine.Random.Range (3f, 4f),ForceMode.Impulse);
	}
	
	public IEnumerator MuzzleFlash()
	{
	    muzzleflash.enabled = true;
	    muzzlelight.enabled = true;
	    yield return new WaitForSeconds(0.1f);
	    muzzleflash.enabled = false;
	    muzzlelight.enabled = false;
	}
	
	public void ApplyDamage( float amount )
	{
		if( !dead )
		{
			health -= amount;
			// Death requires health strictly below zero, so exactly 0 survives. The clamp that
			// follows caps healing, which arrives as negative damage.
			if( health < 0 )
				Die();
			if( health > maxHealth )
				health = maxHealth;
		}
	}
	
	public void Die()
	{
		dead = true;
		player.StartCoroutine(player.Die());
		deathAudio.Play();
		game.GameOver();
	}
	
	public bool enemyInRange()
	{
		// closestEnemyX is reset to 100 every second. If no enemy reports, this is true only when
		// the player's x plus range exceeds 100.
		return ( transform.position.x + range > game.closestEnemyX );
	}
	
}
