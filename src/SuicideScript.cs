/*
 * Destroys its own object after life seconds.
 */
using UnityEngine;
using System.Collections;

public class SuicideScript : MonoBehaviour 
{
	public float life;
	
	public IEnumerator Start () 
	{
		yield return new WaitForSeconds(life);
		Destroy( gameObject );
	}
}
