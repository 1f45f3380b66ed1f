/*
 * Drops a mortar at the nearest enemy's x each time fireTime reaches fireSpeed, but only while
 * that enemy is below x 22. It only works once the artillery upgrade level is above 1.
 */
using UnityEngine;
[System.Serializable]
public class ArtilleryControlScript : MonoBehaviour
{
    public GameControllerScript game;
    public float fireSpeed;
    private float fireTime;
    public bool isActive;
    public GameObject mortarprefab;
    public virtual void  Start()
    {
        // The interval shrinks by a quarter second per level. For example, level 2 gives 14 − 0.5
        // = 13.5 s.
        fireSpeed = 14 - PlayerPrefs.GetInt("PlayerUpgrade_Artillery") / 4f;
        if (PlayerPrefs.GetInt("PlayerUpgrade_Artillery") > 1)
        {
            isActive = true;
        }
        else
        {
            isActive = false;
        }
    }
    public virtual void  Update()
    {
        if (isActive)
        {
            int x;
            x = (int)game.closestEnemyX;
            // The timer only advances while an enemy is below x 22.
            if (x < 22)
            {
                if (fireTime >= fireSpeed)
                {
                    FireArtillery();
                    fireTime = 0;
                }
                else
                {
                    fireTime += Time.deltaTime;
                }
            }
        }
    }
    public virtual void  FireArtillery()
    {
        // The mortar is placed at height 5 and z 0, directly above the nearest enemy's x.
        Object.Instantiate(mortarprefab, new Vector3(game.closestEnemyX, 5, 0), Quaternion.identity);
    }
}
