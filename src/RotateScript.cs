/*
 * Spins the object clockwise about its z axis at 90 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour 
{
	public void Update () 
	{
		transform.Rotate( 0, 0, -Time.deltaTime*90 );
	}
}
