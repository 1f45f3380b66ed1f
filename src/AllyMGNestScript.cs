/*
 * A fixed allied machine-gun nest. It shoots whenever the nearest enemy's x comes within range of
 * it, and idles otherwise. While an enemy is in range, Update adds to fireTime each frame until it
 * reaches fireSpeed, then starts FireBurst. FireBurst turns the nest toward game.closestEnemy,
 * submits one damage hit, resets the timer, and plays three shots 0.15 s apart. Each shot starts
 * MuzzleFlash, which shows the flash for 0.1 s.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class AllyMGNestScript : MonoBehaviour
{
    public GameControllerScript game;
    public float range;
    private Animation _animation;
    public float shootAnimationSpeed;
    public Renderer muzzleflash;
    public ParticleEmitter muzzleSparks;
    public AnimationClip idleAnimation;
    public AnimationClip shootAnimation;
    public float fireSpeed;
    private float fireTime;
    private Transform tran;
    public AudioSource gunshotAudio;
    public float damage;
    public virtual void  Start()
    {
        tran = transform;
        _animation = (Animation)transform.GetComponent(typeof(Animation));
    }
    public virtual void  Update()
    {
        int x;
        x = (int)game.closestEnemyX;
        // The range test compares x only, after closestEnemyX is truncated to int. For example, a
        // nest at x 0 with range 10 fires at an enemy at x 8.6, because x becomes 8 and 0 + 10 >
        // 8.
        if (transform.position.x + range > x)
        {
            _animation[shootAnimation.name].speed = shootAnimationSpeed;
            _animation.CrossFade(shootAnimation.name);
            // The timer only advances while an enemy is in range. It keeps its value while the
            // nest idles.
            if (fireTime >= fireSpeed)
            {
                StartCoroutine(FireBurst());
            }
            else
            {
                fireTime += Time.deltaTime;
            }
        }
        else
        {
            _animation.CrossFade(idleAnimation.name);
        }
    }
    public virtual System.Collections.IEnumerator FireBurst()
    {
        transform.LookAt(game.closestEnemy.transform);
        // Damage is submitted once per burst, not once per shot.
        game.SubmitDamageToEnemy((int)damage);
        // StartCoroutine runs this body up to the first yield straight away, so the timer is
        // zeroed in the same frame. This keeps the next Update from starting a second burst.
        fireTime = 0;
        gunshotAudio.Play();
        StartCoroutine(MuzzleFlash());
        yield return new WaitForSeconds(0.15f);
        gunshotAudio.Play();
        StartCoroutine(MuzzleFlash());
        yield return new WaitForSeconds(0.15f);
        gunshotAudio.Play();
        StartCoroutine(MuzzleFlash());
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
}
