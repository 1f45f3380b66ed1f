using UnityEngine;

/// <summary>
/// Swaps a dying character for its dead body: the body's prefab is placed where the character
/// stands and the character's object is removed.
/// </summary>
public class RagdollInstantiator : MonoBehaviour 
{
	public GameObject ragdoll;
	
	public void Die ()
	{
		Instantiate( ragdoll, transform.position, transform.rotation );
		Destroy( gameObject );
	}
}
