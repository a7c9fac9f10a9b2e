/*
 * Breakable scene object. DeductPoints subtracts weapon damage, plus any lightning or fire bonus,
 * from durability; once durability drops below zero it plays a break effect, drops an optional
 * item and either explodes after 0.1 s or is destroyed at once. Hard enough hits from a
 * character's body parts send that character a collision weapon. A character entering its trigger
 * swaps preEnterObj for AffterEnterObj, and the swap reverts a second after the character leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Thing : MonoBehaviour
{
    public GameObject explosion;
    /// <summary>
    /// Only a value below zero counts as broken: with the default 1, a hit of 1 leaves exactly 0,
    /// so a second hit is needed.
    /// </summary>
    public float durability =1;


    public float collisionAttackDamage;
    public float collisionImpulse;

    public GameObject dropItemPrefab;
    public ParticleSystem enterEffect;
    public GameObject preEnterObj;
    public GameObject AffterEnterObj;


    public Transform handle;
    public bool movable;

     public ParticleSystem damageEffect;

  

    /// <summary>
    /// Builds a collision weapon with no owning player and force 1, gives it to a self-destroying
    /// Explosion placed here, then destroys this object.
    /// </summary>
    IEnumerator generatorExplosion(float damage,float time)
    {
        yield return new WaitForSeconds(time);
        Weapon w = new Weapon();
        w.damage = damage;
        w.player = null;
        w.attackStyle = Weapon.AttackStyle.collision;

        w.weaponProperty = Weapon.WeaponProperty.none;

       
        w.weapon_force = 1;

        GameObject tmp = GameObject.Instantiate(explosion);
        tmp.GetComponent<Explosion>().player = null;
        tmp.GetComponent<Explosion>().destory = true;
        tmp.GetComponent<Explosion>().setWeapon(w);
        tmp.transform.position = gameObject.transform.position;

        GameObject.Destroy(this.gameObject);
    }

    public void DeductPoints(Weapon w)
    {
        // Because the explosion comes 0.1 s late, hits in that window would otherwise rerun the
        // break sequence.
        if (durability < 0)
            return; // 이미 부서져 폭발을 기다린다
        w.WeaponDurability(10);


        // Lightning and fire add weaponProperty_damage and spawn a hit effect one unit up; for
        // example, damage 20 with a lightning bonus of 5 removes 25 durability.
        float dam = w.damage;
        switch (w.weaponProperty)
        {
            case Weapon.WeaponProperty.none:
              
                break;
            case Weapon.WeaponProperty.lightning:

                ParticleSystem pp = GameObject.Instantiate(w.lightningHitEffect);
                pp.transform.position = transform.position + new Vector3(0, 1, 0);
                pp.GetComponent<MyParticle>().play_end_destory = true;
                pp.GetComponent<FlashEffect>().destory = true;
                dam += w.weaponProperty_damage;
                break;
            case Weapon.WeaponProperty.fire:
                pp = GameObject.Instantiate(w.fireHitEffect);
                pp.transform.position = transform.position + new Vector3(0, 1, 0);
                pp.GetComponent<MyParticle>().play_end_destory = true;
                pp.GetComponent<FlashEffect>().destory = true;
                dam += w.weaponProperty_damage;
                break;
            default:
           
                break;
        }
        durability -=  dam;

        if (durability < 0)
        {
            ParticleSystem pa = GameObject.Instantiate(damageEffect);
            pa.transform.position = transform.position;
            pa.GetComponent<MyParticle>().play_end_destory = true;
            pa.Play();
            

            if (dropItemPrefab)
            {
                GameObject tmp = GameObject.Instantiate(dropItemPrefab);
                tmp.name = gameObject.name + "drop_item";
                tmp.transform.position = gameObject.transform.position;
            }
         
            // The explosion uses a fixed damage of 100, regardless of the damage of the hit that
            // broke the object.
            if (explosion)
            {
                StartCoroutine(generatorExplosion(100, 0.1f));
               
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Only a collider that has its own Rigidbody, is not the ThirdPersonCharacter object itself,
    /// hits with impulse of at least collisionImpulse, and has a ThirdPersonCharacter above it in
    /// the hierarchy gets past these checks.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        GameObject obj = collision.gameObject;
        if(!obj.gameObject.GetComponent<Rigidbody>())
        {
            return;
        }
        if (obj.gameObject.GetComponent<ThirdPersonCharacter>())
         {
            return;
        }
        if (collision.impulse.magnitude<collisionImpulse)
        {
            return;
        }
      if(  obj.gameObject.GetComponentInParent<ThirdPersonCharacter>())
        {
           
        }
        else
        {
            return;
        }
        if(collisionAttackDamage>0)//충돌데미지입음
        {
            GameObject gg = obj.gameObject.GetComponentInParent<ThirdPersonCharacter>().gameObject;
            Vector3 collPoint = collision.contacts[0].point;
            GameObject coll = obj.gameObject;
            Weapon w = new Weapon();
            w.damage = collisionAttackDamage;
            w.player = null;
            w.attackStyle = Weapon.AttackStyle.collision;
            w.weaponProperty = Weapon.WeaponProperty.none;
            w.weapon_force = 1;
            w.parent_obj = gg;
            w.hitPosition = collPoint;
            w.coll_obj = coll;

            // Sent to the character's object by message; with DontRequireReceiver nothing happens
            // if no component there handles DeductPoints.
            gg.gameObject.SendMessage("DeductPoints", w, SendMessageOptions.DontRequireReceiver);
        }
      
    
          
        

    }

    void OnTriggerEnter(Collider other)
    {
        // Counts only colliders with ThirdPersonCharacter on the same object, unlike
        // OnCollisionEnter, which looks upward from child parts.
        if (other.gameObject.GetComponent<ThirdPersonCharacter>())
        {
            if(enterEffect)
            {
                ParticleSystem pa = GameObject.Instantiate(enterEffect);
                pa.transform.position = transform.position;
                pa.GetComponent<MyParticle>().play_end_destory = true;
                pa.Play();
            }
            changeEnter(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponent<ThirdPersonCharacter>())
        {
            // Invoke finds the method by its name string, so renaming changeFalse would silently
            // stop the one-second revert.
            Invoke("changeFalse", 1f);
            
        }
    }

    public void changeTrue()
    {
        changeEnter(true);
    }
    public void changeFalse()
    {
        changeEnter(false);
       
    }
    /// <summary>
    /// true shows AffterEnterObj and hides preEnterObj, and false does the reverse; either
    /// reference may be left unset.
    /// </summary>
    public void changeEnter(bool change)
    {
        if(change)
        {
            if(AffterEnterObj)
            {
                AffterEnterObj.SetActive(true);

            }
            if (preEnterObj)
            {
                preEnterObj.SetActive(false);
            }
        }
        else
        {
            if (AffterEnterObj)
            {
                AffterEnterObj.SetActive(false);
            }
            if (preEnterObj)
            {
                preEnterObj.SetActive(true);
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        changeEnter(false);
    }
}
