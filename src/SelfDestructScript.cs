/*
 * Destroys its own object five seconds after it starts.
 */
using UnityEngine;
using System.Collections;

public class SelfDestructScript : MonoBehaviour 
{
	public IEnumerator Start () 
	{
		yield return new WaitForSeconds(5);
		Destroy( gameObject );
	}
}
