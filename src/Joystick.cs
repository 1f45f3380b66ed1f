using UnityEngine;

/// <summary>
/// The on-screen stick in its plainest working form: position follows the Horizontal and Vertical
/// axes, each within -1..1.
/// </summary>
public class Joystick : MonoBehaviour 
{
	public Vector2 position;
	
	public void Update ()
	{
		position = new Vector2( Mathf.Clamp( Input.GetAxis("Horizontal"), -1, 1 ), Mathf.Clamp( Input.GetAxis("Vertical"), -1, 1 ) );
	}
}
