/*
 * A pickup that gives 5 money through the scene's buttonguiscript when a collider tagged Player
 * enters it, then destroys itself.
 */
using UnityEngine;
[System.Serializable]
public class CoinScript : MonoBehaviour
{
    public virtual void  OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            buttonguiscript button;
            button = (buttonguiscript)Object.FindObjectOfType(typeof(buttonguiscript));
            button.giveMoney(5);
            Object.Destroy(this.gameObject);
        }
    }
}
