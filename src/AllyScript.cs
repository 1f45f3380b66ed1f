/*
 * An allied soldier that moves right along x until its target is within range, then stands and
 * acts each time fireTime reaches fireSpeed. A normal soldier targets the nearest enemy and shoots
 * it, with sound, a flash and an ejected casing. A medic targets the nearest ally and sends it
 * health instead. Every live frame the soldier reports its transform to the game controller.
 * ApplyDamage lowers health; once health falls below 1 it sets dying, which stops Update, and
 * starts Die.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class AllyScript : MonoBehaviour
{
    public GameControllerScript game;
    public float range;
    public float moveSpeed;
    private Animation _animation;
    public float shootAnimationSpeed;
    public Renderer muzzleflash;
    public Transform casingspawn;
    public GameObject casingprefab;
    public ParticleEmitter muzzleSparks;
    public AnimationClip idleAnimation;
    public AnimationClip walkAnimation;
    public AnimationClip runAnimation;
    public AnimationClip jumpPoseAnimation;
    public AnimationClip shootAnimation;
    public AnimationClip dieAnimation;
    public AnimationClip dieAnimation2;
    public bool isMedic;
    public float fireSpeed;
    private float fireTime;
    private Transform tran;
    public AudioSource gunshotAudio;
    public AudioSource deathSound;
    public float health;
    public float maxHealth;
    /// <summary>
    /// Once set, dying blocks both Update and further ApplyDamage calls until Die destroys the
    /// object.
    /// </summary>
    private bool dying;
    public float damage;
    public virtual void  Start()
    {
        tran = transform;
        _animation = (Animation)transform.GetComponent(typeof(Animation));
    }
    public virtual void  Update()
    {
        if (!dying)
        {
            int x;
            // A medic measures its range against the nearest ally's x instead of the nearest
            // enemy's.
            if (isMedic)
            {
                x = (int)game.closestAllyX;
            }
            else
            {
                x = (int)game.closestEnemyX;
            }
            // x is truncated to int, so an enemy at x 12.9 is compared as 12.
            if (transform.position.x + range > x)
            {
                _animation[shootAnimation.name].speed = shootAnimationSpeed;
                _animation.CrossFade(shootAnimation.name);
                if (fireTime >= fireSpeed)
                {
                    if (isMedic)
                    {
                        // The damage value doubles as the heal amount for medics.
                        game.SubmitHealthToAlly((int)damage);
                        fireTime = 0;
                    }
                    else
                    {
                        game.SubmitDamageToEnemy((int)damage);
                        fireTime = 0;
                        gunshotAudio.Play();
                        StartCoroutine(MuzzleFlash());
                        SpawnCasing();
                    }
                }
                else
                {
                    fireTime += Time.deltaTime;
                }
            }
            else
            {
                // With no target in range, the soldier runs right at moveSpeed until x reaches 32,
                // then idles there.
                if (transform.position.x < 32)
                {
                    _animation[runAnimation.name].speed = 1;
                    _animation.CrossFade(runAnimation.name);
                    var pos = transform.position;
                    pos.x += moveSpeed * Time.deltaTime;
                    transform.position = pos;
                }
                else
                {
                    _animation.CrossFade(idleAnimation.name);
                }
            }
            // The position is reported whether the soldier is shooting, running or idle.
            game.SubmitAllyPosition(tran);
        }
    }
    public virtual System.Collections.IEnumerator MuzzleFlash()
    {
        if (muzzleSparks) 
        {
            muzzleSparks.Emit();
        }
        muzzleflash.enabled = true;
        yield return new WaitForSeconds(0.1f);
        muzzleflash.enabled = false;
    }
    public virtual void  SpawnCasing()
    {
        GameObject casing;
        casing = Object.Instantiate(casingprefab, casingspawn.position, casingspawn.rotation) as GameObject;
        // Random.Range with int arguments excludes its maximum. The side force is therefore 10 to
        // 19, the offset is -1 or 0, and the forward impulse below is always 3.
        casing.rigidbody.AddForceAtPosition(casingspawn.forward * Random.Range(10, 20), casingspawn.position + new Vector3(Random.Range(-1, 1), 0, 0));
        casing.rigidbody.AddForce(casingspawn.forward * Random.Range(3, 4), ForceMode.Impulse);
    }
    public virtual System.Collections.IEnumerator Die()
    {
        deathSound.Play();
        // Random.Range(1, 3) returns 1 or 2, so each death animation has an even chance.
        if (Random.Range(1, 3) < 2)
        {
            _animation.CrossFade(dieAnimation.name);
        }
        else
        {
            _animation.CrossFade(dieAnimation2.name);
        }
        // The corpse stays for 5 seconds so the death animation can play before the object is
        // destroyed.
        yield return new WaitForSeconds(5);
        Object.Destroy(gameObject);
    }
    public virtual void  ApplyDamage(float amount)
    {
        if (!dying)
        {
            // A negative amount raises health, which the cap below limits to maxHealth.
            health -= amount;
            if (health < 1)
            {
                dying = true;
                StartCoroutine(Die());
            }
            if (health > maxHealth)
            {
                health = maxHealth;
            }
        }
    }
}
