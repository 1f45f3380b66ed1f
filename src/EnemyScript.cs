/*
 * An enemy that moves left along x and attacks whatever its reach (x minus range) meets first.
 * Below −13 it attacks the chopper. Otherwise, below closestAllyX it attacks allies, and if
 * neither holds it runs left at moveSpeed. Attacks wait until fireTime reaches fireSpeed. A normal
 * enemy then fires with sound, flash and a casing, while a suicidal one spawns an explosion and
 * calls Die. In both cases damage goes to the game controller. Rocket hits and other callers go
 * through ApplyDamage, which calls Die once health falls below 1.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class EnemyScript : MonoBehaviour
{
    public GameControllerScript game;
    public float range;
    public float moveSpeed;
    public float fireSpeed;
    private float fireTime;
    private Transform tran;
    public float shootAnimationSpeed;
    public AnimationClip idleAnimation;
    public AnimationClip walkAnimation;
    public AnimationClip runAnimation;
    public AnimationClip jumpPoseAnimation;
    public AnimationClip shootAnimation;
    public AnimationClip dieAnimation;
    public AnimationClip dieAnimation2;
    public GameObject explosion;
    public bool suicidal;
    public GameObject coinPrefab;
    public RagdollInstantiator ragdoll;
    public ParticleEmitter bloodParticle;
    public GameObject splatSpot;
    /// <summary>
    /// Although public, this is overwritten in Start with the object's own Animation component.
    /// </summary>
    public Animation _animation;
    public Renderer muzzleflash;
    public Transform casingspawn;
    public GameObject casingprefab;
    public ParticleEmitter muzzleSparks;
    public AudioSource gunshotAudio;
    public AudioSource deathSound;
    public float health;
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
            // For example, an enemy at x 0 with range 14 reaches −14, which is below −13, so it
            // targets the chopper rather than allies.
            if (tran.position.x - range < -13f)
            {
                _animation[shootAnimation.name].speed = shootAnimationSpeed;
                _animation.CrossFade(shootAnimation.name);
                if (fireTime >= fireSpeed)
                {
                    // The timer is zeroed before the attack, so the next attack waits a full
                    // fireSpeed.
                    fireTime = 0;
                    if (!suicidal)
                    {
                        gunshotAudio.Play();
                        StartCoroutine(MuzzleFlash());
                        SpawnCasing();
                    }
                    else
                    {
                        Instantiate(explosion, tran.position, Quaternion.identity);
                        Die();
                    }
                    // The suicidal branch also reaches this line, so the explosion still delivers
                    // its damage.
                    game.SubmitDamageToChopper((int)damage);
                }
                else
                {
                    fireTime += Time.deltaTime;
                }
            }
            else
            {
                // The chopper check comes first, so an enemy that can reach both targets attacks
                // the chopper.
                if (tran.position.x - range < game.closestAllyX)
                {
                    _animation[shootAnimation.name].speed = shootAnimationSpeed;
                    _animation.CrossFade(shootAnimation.name);
                    if (fireTime >= fireSpeed)
                    {
                        fireTime = 0;
                        if (!suicidal)
                        {
                            gunshotAudio.Play();
                            StartCoroutine(MuzzleFlash());
                            SpawnCasing();
                        }
                        else
                        {
                            Instantiate(explosion, tran.position, Quaternion.identity);
                            Die();
                        }
                        game.SubmitDamageToAlly((int)damage);
                    }
                    else
                    {
                        fireTime += Time.deltaTime;
                    }
                }
                else
                {
                    _animation[runAnimation.name].speed = 1;
                    _animation.CrossFade(runAnimation.name);
                    var pos = tran.position;
                    pos.x -= moveSpeed * Time.deltaTime;
                    tran.position = pos;
                }
            }
            // The position is reported every live frame, whichever branch ran.
            game.SubmitEnemyPosition(tran);
        }
    }
    public virtual void  SpawnCasing()
    {
        GameObject casing;
        casing = Object.Instantiate(casingprefab, casingspawn.position, casingspawn.rotation) as GameObject;
        // As in the ally casing, the int Random.Range calls exclude their maximum.
        casing.rigidbody.AddForceAtPosition(casingspawn.forward * Random.Range(10, 20), casingspawn.position + new Vector3(Random.Range(-1, 1), 0, 0));
        casing.rigidbody.AddForce(casingspawn.forward * Random.Range(3, 4), ForceMode.Impulse);
    }
    public virtual System.Collections.IEnumerator MuzzleFlash()
    {
        muzzleflash.enabled = true;
        if (muzzleSparks)
        {
            muzzleSparks.Emit();
        }
        yield return new WaitForSeconds(0.1f);
        muzzleflash.enabled = false;
    }
    public virtual void  ApplyDamage(float amount)
    {
        if (!dying)
        {
            health -= amount;
            bloodParticle.Emit();
            if (health < 1)
            {
                // dying is set before Die so that hits arriving during the death do not call Die
                // again.
                dying = true;
                Die();
            }
        }
    }
    public virtual void  OnTriggerEnter(Collider other)
    {
        Debug.Log("triggered");
        // Only colliders on layer 8 count. The damage applied is read from their RocketScript.
        if (other.gameObject.layer == 8)
        {
            Debug.Log("counted");
            RocketScript rs;
            rs = (RocketScript)other.gameObject.GetComponent(typeof(RocketScript));
            ApplyDamage(rs.damage);
        }
    }
    public virtual void  Die()
    {
        game.ReportEnemyDeath();
        deathSound.Play();
        bloodParticle.emit = true;
        int rand;
        // rand ranges from 1 to 99, so values 1–9 drop a coin, a 9 in 99 chance.
        rand = Random.Range(1, 100);
        if (rand < 10)
        {
            // The coin appears 1 unit above the enemy, rotated 90° about x.
            Instantiate(coinPrefab, tran.position + new Vector3(0, 1, 0), Quaternion.Euler(90, 0, 0));
        }
        ragdoll.Die();
    }
}
