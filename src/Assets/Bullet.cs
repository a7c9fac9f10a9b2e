/*
 * Flies a projectile along its local forward axis, damages what it hits through a DeductPoints
 * message and then removes itself, optionally through an explosion. Start launches bulletTime as a
 * lifetime limit and spawns the muzzle effects. A collision, the end of the lifetime or reaching a
 * tracked target all set stop. FixedUpdate then stops moving the bullet and destroys it once
 * destory is set, either directly or after generatorExplosion has spawned the Explosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject dropItem;
    public float Vx = 0;
    public bool destory;
    public float time;
    public Weapon w;
    public float damage;
    public float weapon_force = 1;
    public GameObject smoke;
    public GameObject flash;
    public GameObject smoke2;
    public GameObject dust_effect;
    public GameObject trace_effect;
    public GameObject shot_player;
    public Explosion explosion;
    public Transform trackingTarget;
    public bool OnTrackingTarget;
    private bool block;
    public ParticleSystem destoryEffect;
    public float downSpeed;
    public bool attachEnable;
    GameObject smoke2Instance;
    bool stop;
    void Start()
    {
        StartCoroutine(bulletTime());
        if (smoke)
        {
            GameObject i = Instantiate(smoke);
            i.transform.position = transform.position;
            i.GetComponent<MyParticle>().play_end_destory = true;
            i.GetComponent<ParticleSystem>().Play();
        }
        if (smoke2)
        {
            // Unlike smoke and flash, this trail instance is kept and moved along with the bullet
            // in FixedUpdate.
            smoke2Instance = Instantiate(smoke2, transform.position, transform.rotation);
            smoke2Instance.GetComponent<MyParticle>().play_end_destory = true;
        }
        if (flash)
        {
            GameObject i = Instantiate(flash);
            i.transform.rotation = gameObject.transform.rotation;
            i.transform.position = transform.position;
            i.GetComponent<MyParticle>().play_end_destory = true;
        }

    }
    /// <summary>
    /// Unlike the robots' Turn, this aims forward at the target itself, turning at most speed ×
    /// deltaTime radians per call.
    /// </summary>
    public void Turn(int speed, Vector3 target)
    {
        Vector3 toTarget = target - transform.position;
        float val = speed * Time.deltaTime;      // 已经转过的度数 = 速率  * 已用时间
        Vector3 newDir = Vector3.RotateTowards(transform.forward, toTarget, val, 0.0f);
        //旋转模型对齐向量
        Quaternion rotation =
            Quaternion.LookRotation(newDir);
        transform.rotation = rotation;

    }
    void FixedUpdate()
    {
        if (!stop)
        {
            // Homing turns at 1 radian per second and ends the bullet within 5 units of the
            // target.
            if (OnTrackingTarget && trackingTarget)
            {
                Turn(1, trackingTarget.position);
                if (Vector3.Distance(this.gameObject.transform.position, trackingTarget.position) < 5)
                {
                    ObjDestory(0f);
                }
            }
            // Vx is the speed in units per second along local z.
            this.gameObject.transform.Translate(0f, 0f, Vx * Time.deltaTime);
            if (block)
            {
                float x = Random.Range(-90f, 90f);
                float y = Random.Range(-90f, 90f);
                float z = Random.Range(-90f, 90f);
                this.gameObject.transform.Rotate(x, y, z);
                block = false;
            }
            if (smoke2Instance)
            {
                smoke2Instance.transform.position = transform.position;
                smoke2Instance.transform.rotation = transform.rotation;
            }
        }
        else if (destory)
        {
            // Destruction waits for the first FixedUpdate after destory is set while stopped;
            // clearing the flag and stopping the coroutines keeps it from running twice.
            destory = false;
            StopAllCoroutines();
            Destroy(this.gameObject);
        }

    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.rigidbody)
        {
            Debug.Log("bullet:" + collision.gameObject.name);
            /*获取HP 降血 */
            if (collision.rigidbody.gameObject.GetComponentInParent<ThirdPersonCharacter>())
            {
                // A hit on any part under a ThirdPersonCharacter goes to that character's root
                // object. shot_player must be set because Equals is called on it, and the shooter
                // itself is never damaged.
                GameObject s = collision.rigidbody.gameObject.GetComponentInParent<ThirdPersonCharacter>().gameObject;
                Vector3 hp = collision.contacts[0].point;
                GameObject hcollider = collision.rigidbody.gameObject;
                w.hitPosition = hp;
                w.coll_obj = hcollider;
                if (!shot_player.Equals(s.gameObject))
                {
                    if (s.tag == "monster" || s.tag == "Player" || s.tag == "thing")
                    {
                        // hitPosition is replaced by the bullet's position, so the contact point
                        // stored above survives only when no message is sent.
                        w.hitPosition = gameObject.transform.position;
                        s.gameObject.SendMessage("DeductPoints", w, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            else if (collision.rigidbody.tag == "thing" || collision.rigidbody.tag == "aero_monster")
            {
                // Rigidbodies without a character are damaged only when tagged thing or
                // aero_monster.
                w.hitPosition = gameObject.transform.position;
                collision.rigidbody.gameObject.SendMessage("DeductPoints", w, SendMessageOptions.DontRequireReceiver);
            }
        }
        // Any collision, with or without a Rigidbody, ends the bullet, and only once.
        if (!stop)
            ObjDestory(0f);
    }
    /// <summary>
    /// Marks the bullet stopped and spawns the destroy effect, then either explodes at once with
    /// w's damage or flags plain removal.
    /// </summary>
    void ObjDestory(float time)
    {
        stop = true;
        if (destoryEffect)
        {
            ParticleSystem ad = Instantiate(destoryEffect);
            ad.transform.position = transform.position;
            ad.GetComponent<MyParticle>().play_end_destory = true;
        }
        if (explosion)
        {
            StartCoroutine(generatorExplosion(w.damage, 0f));
        }
        else
        {
            destory = true;
        }
    }
    void OnTriggerStay(Collider other)
    {
    }
    void OnTriggerStayExit(Collider other)
    {

    }
    /// <summary>
    /// Lifetime limit: after time seconds the bullet ends the same way as on impact, minus the
    /// destroy effect.
    /// </summary>
    IEnumerator bulletTime()
    {
        yield return new WaitForSeconds(time);
        if (explosion)
        {
            stop = true;
            StartCoroutine(generatorExplosion(w.damage, 0f));
        }
        else
        {
            stop = true;
            destory = true;
        }
    }
    /// <summary>
    /// Builds a collision-style Weapon owned by shot_player for the Explosion, then sets destory so
    /// FixedUpdate removes the bullet on its next step.
    /// </summary>
    IEnumerator generatorExplosion(float damage, float time)
    {
        yield return new WaitForSeconds(time);
        Weapon w = new Weapon();
        w.damage = damage;
        w.player = this.shot_player;
        w.attackStyle = Weapon.AttackStyle.collision;
        GameObject tmp = Instantiate(explosion).gameObject;
        tmp.GetComponent<Explosion>().player = this.shot_player;
        tmp.GetComponent<Explosion>().destory = true;
        tmp.GetComponent<Explosion>().w = w;
        tmp.transform.position = this.gameObject.transform.position;
        this.destory = true;
    }

}
