/*
 * Drives a character's weapon. It starts normal and charged ("arts") attacks on the owner's
 * Animator, charges stamina to players, spawns particle and explosion effects timed to the
 * animation, and reports hits to what it touches. Hits go out as SendMessage("DeductPoints",
 * this), so receivers get this weapon with its public fields. Awake takes the Animator and
 * RagDollManager from player, and most logic keys off the tags of layer 0's current state. While
 * the owner is ragdolled, FixedUpdate cancels coroutines and resets the attack state.
 */
using UnityEngine;
using System.Collections;

public class Weapon : Item
{
    /// <summary>
    /// These values are written into the Animator's Attack integer parameter: anim_attack for a
    /// normal attack, anim_arts_attack for a charged one.
    /// </summary>
    public int anim_attack = 1;
    public int anim_arts_attack = 1000;

    /// <summary>
    /// Stamina asked of a Player owner per attack; owners with a Monster component attack without
    /// paying.
    /// </summary>
    public int attack_stamina = 30;
    public int arts_stamina = 60;

    public float attackDist;
    /// <summary>
    /// Damage of the current swing. attack and arts_attack copy attack_damage or arts_attack_damage
    /// into it, and hit receivers read it from this weapon.
    /// </summary>
    public float damage;

    public float attack_damage;
    public float arts_attack_damage;

    public float recovery_mp;
    public int strengthenWeapon_NeedPoint = 100; 



    public float weapon_force = 1;
    /// <summary>
    /// Animator speed multiplier, applied only while an attack or attack_ready state plays.
    /// </summary>
    public float weapon_speed = 1;

    public int current_strengthenWeapon;
    public float arts_effect_time;

    public GameObject frontSight;
    Animator anim;
    public AttackStyle attackStyle;
    public enum AttackStyle
    {
        attack,
        back_attack,
        dash_attack,
        block,
        collision,
        collision2,
        knock_down,
        normal
    };

    
    public WeaponProperty weaponProperty;
    public float weaponProperty_damage;

    public enum WeaponProperty
    {
        none,
        lightning,
        fire,
        burn,
        paralysis,
        poison,
        black_out,
        noise
    }

    public WeaponDurabilityProperty weaponDurability;
    public float maxWeaponDurability;
    public float currentWeaponDurability;
    public GameObject WeaponDurabilityObj;
    public ParticleSystem WeaponDurabilityEffect;
    public ParticleSystem WeaponDurabilityDestroyEffect;
    public enum WeaponDurabilityProperty
    {
        none,
        light,
        lightning,
        fire
    }

    public ParticleSystem current_weaponProperty_effect;
    public ParticleSystem weaponProperty_Effect_lightning;
    public ParticleSystem weaponProperty_Effect_fire;
    public ParticleSystem lightningHitEffect;
    public ParticleSystem fireHitEffect;
    public ParticleSystem weapon_arts_Effect;
    public ParticleSystem weapon_arts_Effect2;
    public ParticleSystem weapon_attack_Effect;
    public ParticleSystem weapon_charge_Effect;

    public GameObject explosion_attack_Effect;
    public GameObject jumpAttackExplosion;
    public float explosion_time;
    /// <summary>
    /// These objects are shown while the weapon is disabled and hidden while it is enabled.
    /// </summary>
    public GameObject[] partsList;

    public Vector3 hitPosition;
    /// <summary>
    /// Record of the latest character hit, set before DeductPoints is sent so receivers can read
    /// it.
    /// </summary>
    public GameObject parent_obj;
    public GameObject coll_obj;
    public RagDollManager rag;
    /// <summary>
    /// Attack trail made in FixedUpdate; a new one is created only when this reference reads as
    /// null.
    /// </summary>
    ParticleSystem tmpWeaponEffect;
    bool action;
    bool block;

    /// <summary>
    /// Keeps explosion coroutines from stacking: it is false while one is pending and set true
    /// again when that one finishes or the ragdoll reset runs.
    /// </summary>
    public bool ExplosionAttackEnable = true;

    public AttackStyle getAttackStyle()
    {
        return attackStyle;
    }
    /// <summary>
    /// Re-enabling also resets both effect flags, so effects cut off while disabled can start
    /// again.
    /// </summary>
    private void OnEnable()
    {
        if (current_weaponProperty_effect)
        {
            current_weaponProperty_effect.gameObject.SetActive(true);
        }
        foreach(GameObject go in partsList)
        {
            go.SetActive(false);
        }
        ExplosionAttackEnable = true;
        weaponAttackEffectOn = false;
    }

    private void OnDisable()
    {
        if (current_weaponProperty_effect)
        {
            current_weaponProperty_effect.gameObject.SetActive(false);
        }
        foreach (GameObject go in partsList)
        {
            go.SetActive(true);
        }

    }

    /// <summary>
    /// For lightning or fire, any existing effect is destroyed and a new one is made, starting
    /// active only if this weapon is active and enabled, which matches what OnEnable and OnDisable
    /// do later. For none, the effect is destroyed and the reference cleared. Other properties
    /// destroy the old effect and make none.
    /// </summary>
    public void SetWeaponProperty(WeaponProperty wp, float damage)
    {
        weaponProperty = wp;
        weaponProperty_damage = damage;
        if (current_weaponProperty_effect && wp != WeaponProperty.none)
            Destroy(current_weaponProperty_effect.gameObject);
        switch (wp)
        {
            case WeaponProperty.none:
                if (current_weaponProperty_effect)
                {
                    Destroy(current_weaponProperty_effect.gameObject);
                    current_weaponProperty_effect = null;
                }
                break;

            case WeaponProperty.lightning:
                current_weaponProperty_effect = Instantiate(weaponProperty_Effect_lightning);
                if (this.isActiveAndEnabled)
                {
                    current_weaponProperty_effect.gameObject.SetActive(true);
                }
                else
                {
                    current_weaponProperty_effect.gameObject.SetActive(false);
                }
                //번개
                break;

            case WeaponProperty.fire:
                current_weaponProperty_effect = Instantiate(weaponProperty_Effect_fire);
                if (this.isActiveAndEnabled)
                {
                    current_weaponProperty_effect.gameObject.SetActive(true);
                }
                else
                {
                    current_weaponProperty_effect.gameObject.SetActive(false);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The short-circuit means a Monster owner always attacks and consumeStamina is called only for
    /// other owners. If paying attack_stamina fails, the tired trigger plays instead.
    /// </summary>
    public void attack()
    {
        damage = attack_damage;
        if (player.GetComponent<Monster>() != null || player.GetComponent<Player>().consumeStamina(attack_stamina))
        {
            anim.SetInteger("Attack", anim_attack);
            Debug.Log("attack anim "+ anim_attack);
            if (weaponAttackEffectOn == false)
            {
                // The watcher only keeps weaponAttackEffectOn true until the animator reaches an
                // attack or arts state, so it is not restarted while one is waiting.
                StartCoroutine(weaponAttackEffect(0.7f));
            }
            // The explosion spawns explosion_time seconds after the attack animation actually
            // starts, not after this call.
            if (ExplosionAttackEnable && explosion_attack_Effect != null)
            {
                StartCoroutine(generatorExplosionAttack(explosion_time));
            }
        }
        else
        {
            anim.SetTrigger("tired");
        }
    }
    
    void FixedUpdate()
    {
        if (anim != null)
        {
            // With weapon_speed 1.5, for example, swings play at 1.5 times normal speed, while
            // every other state runs at speed 1.
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("attack_ready"))
            {
                anim.speed = weapon_speed;
            }
            else
            {
                anim.speed = 1;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("arts") || anim.GetCurrentAnimatorStateInfo(0).IsTag("attack"))
            {
                if (weapon_attack_Effect != null && tmpWeaponEffect == null)
                {
                    // The trail is parented to the weapon at its BoxCollider centre, so it follows
                    // the blade during the swing.
                    tmpWeaponEffect = Instantiate(weapon_attack_Effect, transform);
                    tmpWeaponEffect.transform.localPosition = GetComponent<BoxCollider>().center;
                    tmpWeaponEffect.GetComponent<MyParticle>().play_end_destory = true;
                }
            }
            else
            {
                if (tmpWeaponEffect != null)
                {
                    // Once the swing ends, the trail is unparented and stays where it is instead
                    // of following the weapon.
                    tmpWeaponEffect.gameObject.transform.SetParent(null);
                }
            }
        }

        // StopAllCoroutines can leave ExplosionAttackEnable false or weaponAttackEffectOn true
        // mid-coroutine, so both are reset here together with the Attack parameter.
        if (rag != null && rag.on)
        {
            StopAllCoroutines();
            anim.SetInteger("Attack", 0);
            ExplosionAttackEnable = true;
            weaponAttackEffectOn = false;
        }
    }

    IEnumerator animSpeed(float speed)
    {
        player.GetComponent<Player>().speed = speed;
        yield return null;
    }

    ParticleSystem instance_chargeEffect;

    /// <summary>
    /// Creates one charge effect at the weapon when chargPower is positive and none exists, and a
    /// chargPower of -1 destroys it. Any other value, such as 0 or a positive value while one
    /// exists, does nothing.
    /// </summary>
    public void chargeEffect(float chargPower)
    {
        if (instance_chargeEffect == null && chargPower > 0)
        {
            instance_chargeEffect = Instantiate(weapon_charge_Effect);
            instance_chargeEffect.transform.position = this.transform.position;
            instance_chargeEffect.GetComponent<MyParticle>().play_end_destory = true;
        }
        else if(chargPower == -1)
        {
            if (instance_chargeEffect)
            {
                Destroy(instance_chargeEffect.gameObject);
            }
            
        }
    }

    public void arts_attack()
    {
        // A pending charge effect is cleared as soon as the charged attack is released, whether or
        // not stamina suffices.
        if (instance_chargeEffect)
        {
            Destroy(instance_chargeEffect.gameObject);
        }

        damage = arts_attack_damage;
            if (player.GetComponent<Monster>() != null || player.GetComponent<Player>().consumeStamina(arts_stamina))
        {
            StartCoroutine(weaponArtsEffect(arts_effect_time));
            anim.SetInteger("Attack", anim_arts_attack);
            if (ExplosionAttackEnable && explosion_attack_Effect != null)
            {
                StartCoroutine(generatorExplosionAttack(explosion_time));
            }
        }
        else
        {
            anim.SetTrigger("tired");
        }

        

    }

    /// <summary>
    /// The second effect stays in world space at the weapon's position, while the first is parented
    /// to the weapon and follows it. Nothing runs after the final wait.
    /// </summary>
    IEnumerator weaponArtsEffect(float time)
    {
       
        if (weapon_arts_Effect2 != null)
        {
            ParticleSystem tmp1 = Instantiate(weapon_arts_Effect2);
            tmp1.gameObject.transform.position = transform.position;
            tmp1.GetComponent<MyParticle>().play_end_destory = true;
        }

        if (weapon_arts_Effect != null)
        {
            ParticleSystem tmp = Instantiate(weapon_arts_Effect);
            tmp.transform.position = transform.position;
            tmp.gameObject.transform.SetParent(transform);
            tmp.GetComponent<MyParticle>().play_end_destory = true;
        }

        

        yield return new WaitForSeconds(time);

        
    }
    bool weaponAttackEffectOn = false;
    IEnumerator weaponAttackEffect(float time)
    {
        AnimatorStateInfo current_state = anim.GetCurrentAnimatorStateInfo(0);
        weaponAttackEffectOn = true;

        while (true)
        {
            current_state = anim.GetCurrentAnimatorStateInfo(0);
            if (current_state.IsTag("arts") || current_state.IsTag("attack"))
            {
                current_state = anim.GetCurrentAnimatorStateInfo(0);
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }

        weaponAttackEffectOn = false;

        yield return null;
    }

    IEnumerator throwAttackEffect()
    {
        yield return new WaitForSeconds(0.1f);
        AnimatorStateInfo current_state = anim.GetCurrentAnimatorStateInfo(0);
        // 던지기 이펙트

        yield return new WaitForSeconds(5f);





        yield return null;
    }
    void Start()
    {
    }

   
    
    
   

    
    

    /// <summary>
    /// If player is unset at Awake, anim and rag stay null: OnTriggerEnter then returns early and
    /// FixedUpdate skips its animator work.
    /// </summary>
    void Awake()
    {
        if (player != null)
        {
            anim = player.GetComponent<Animator>();
            rag = player.GetComponent<RagDollManager>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    

    void LateUpdate()
    {
        if (frontSight != null)
        {
            // frontSight is kept attackDist behind the owner (forward times -1) and 1 unit up;
            // with attackDist 2 it sits 2 units back.
            frontSight.transform.position = player.transform.position + player.transform.forward * -1 * attackDist + new Vector3(0, 1, 0);
        }

        if (current_weaponProperty_effect)
        {
            // The property effect is not parented, so it is moved onto the weapon each frame after
            // animation.
            current_weaponProperty_effect.transform.position = this.transform.position;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (anim == null)
        {
            return;
        }

        AnimatorStateInfo current_state = anim.GetCurrentAnimatorStateInfo(0);

        // Sight sensors, other weapons and a ragdolled owner never register hits.
        if (other.gameObject.GetComponent<View>() != null || other.gameObject.GetComponent<Weapon>() != null || rag.on)
        {
            return;
        }

        if (other.gameObject.GetComponentInParent<ThirdPersonCharacter>() != null)
        {
            parent_obj = other.gameObject.GetComponentInParent<ThirdPersonCharacter>().gameObject;
            hitPosition = this.transform.position;
            coll_obj = other.gameObject;
            
            
             

            // A weapon touching its own owner's colliders is ignored.
            if (!parent_obj.gameObject.Equals(player.gameObject))
            {
                if (player.tag == "Player")
                {
                    // Player bonus damage is added only for the messages below and taken off again
                    // afterwards. With base 20 and extraDamage 5, the hit is sent as 25 and damage
                    // is left at 20.
                    damage += player.GetComponent<Player>().extraDamage;
                }


                if (current_state.IsTag("attack"))
                {
                    parent_obj.gameObject.SendMessage("DeductPoints", this, SendMessageOptions.DontRequireReceiver);
                }

                if (current_state.IsTag("arts"))
                {
                    // Arts hits are always delivered in collision style. SendMessage runs the
                    // receivers synchronously, so the configured style can be restored straight
                    // after.
                    AttackStyle style = attackStyle;
                    attackStyle = AttackStyle.collision;
                    parent_obj.gameObject.SendMessage("DeductPoints", this, SendMessageOptions.DontRequireReceiver);
                    attackStyle = style;
                }

                if (player.tag == "Player")
                {
                    damage -= player.GetComponent<Player>().extraDamage; // 타격마다 한 번만 더한다
                }
            }
        }
        else if (current_state.IsTag("attack") || current_state.IsTag("arts"))
        {

            // Non-character colliders only count during attack or arts states. Objects tagged
            // thing take damage, while any other solid collider not tagged land calls
            // RagDollTimer(0.5f) and plays KnockDown on the owner. Both cases show the damage
            // effect.
            if (other.gameObject.tag == "thing")
            {
                
                other.gameObject.gameObject.SendMessage("DeductPoints", this, SendMessageOptions.DontRequireReceiver);

                ManagerClass.Instance.playerUi.GetComponent<UI>().CreateDamageEffect2(this.gameObject);
            }
            else if(!other.gameObject.GetComponent<Collider>().isTrigger)
            {
                if(other.gameObject.tag != "land")
                {
                    player.GetComponent<RagDollManager>().RagDollTimer(0.5f);
                    player.GetComponent<Animator>().Play("KnockDown");
                }
                ManagerClass.Instance.playerUi.GetComponent<UI>().CreateDamageEffect2(this.gameObject);
            }
        }

        // A jump attack that touches anything spawns one explosion, because ExplosionAttackEnable
        // stays false until the owner is back in Grounded.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("jumpAttack"))
        {
            if (ExplosionAttackEnable && jumpAttackExplosion != null)
            {
                StartCoroutine(generatorExplosionJumpAttack());
            }
        }
    }

    /// <summary>
    /// Turns the target's ragdoll on and, after 0.01 seconds, pushes body with an explosion force
    /// of 250 from hit with radius 1. It turns the ragdoll off again after RagDollDelayTime.
    /// </summary>
    IEnumerator AttackExplosionForce(GameObject parent_obj, GameObject body, Vector3 hit, float RagDollDelayTime)
    {
        parent_obj.GetComponent<RagDollManager>().on = true;
        yield return new WaitForSeconds(0.01f);
        body.GetComponent<Rigidbody>().AddExplosionForce(250, hit, 1);

        yield return new WaitForSeconds(RagDollDelayTime);

        parent_obj.GetComponent<RagDollManager>().on = false;
        yield return null;
    }

    IEnumerator generatorExplosionAttack(float time)
    {
        ExplosionAttackEnable = false;
        while (anim.GetCurrentAnimatorStateInfo(0).IsTag("arts") == false &&
            anim.GetCurrentAnimatorStateInfo(0).IsTag("attack") == false)
        {
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(time);
        // This Weapon serves as a data holder for the Explosion, carrying arts_attack_damage, the
        // owner and collision style.
        Weapon w = new Weapon();
        w.damage = arts_attack_damage;
        w.player = player;
        w.attackStyle = AttackStyle.collision;
        GameObject tmp = Instantiate(explosion_attack_Effect);
        tmp.GetComponent<Explosion>().player = player;
        tmp.GetComponent<Explosion>().destory = true;
        tmp.GetComponent<Explosion>().w = w; 
        tmp.transform.position = gameObject.transform.position;
        ExplosionAttackEnable = true;
        yield return null;
    }

    IEnumerator generatorExplosionJumpAttack()
    {
        ExplosionAttackEnable = false;
        Weapon w = new Weapon();
        w.damage = arts_attack_damage;
        w.player = player;
        w.attackStyle = AttackStyle.collision;
        GameObject tmp = Instantiate(jumpAttackExplosion);
        tmp.GetComponent<Explosion>().player = player;
        tmp.GetComponent<Explosion>().destory = true;
        tmp.GetComponent<Explosion>().w = w;
        tmp.transform.position = gameObject.transform.position;

        // Polls every 0.1 seconds until the animator state named Grounded is current.
        while (anim.GetCurrentAnimatorStateInfo(0).IsName("Grounded")== false)
        {
            yield return new WaitForSeconds(0.1f);
        }
        ExplosionAttackEnable = true;
        yield return null;
    }



    /// <summary>
    /// Only when the attacking weapon has a ragdoll manager does the owner's ThirdPersonCharacter
    /// create an explosion force. The force acts on the Rigidbody object above this weapon, at this
    /// weapon's position, with the attacker passed along.
    /// </summary>
    public void BlockAttack(Weapon w)
    {
        if(w.rag != null)
        {
            player.GetComponent<ThirdPersonCharacter>().CreateAttackExplosionForce(GetComponentInParent<Rigidbody>().gameObject, transform.position, 0.5f, 1,null,w);
        }
    }

    /// <summary>
    /// Refills durability to the maximum, shows the durability object with an effect, and
    /// re-enables the collider that WeaponDurability turns off at zero.
    /// </summary>
    public void WeaponDurabilityCharge()
    {
       currentWeaponDurability = maxWeaponDurability;
        WeaponDurabilityObj.SetActive(true);

        ParticleSystem tmp = Instantiate(WeaponDurabilityEffect);
        tmp.transform.position = transform.position;
        tmp.GetComponent<MyParticle>().play_end_destory = true;
        GetComponent<Collider>().enabled = true;
    }

    public void WeaponDurability(float consume)
    {
        // Weapons with durability property none never wear out. Otherwise, with a maximum of 100,
        // four consumes of 30 reach -20. That hides the durability object and disables the
        // collider, so the weapon stops hitting until charged again.
        if(this.weaponDurability == 0)
        {
            return;
        }
        currentWeaponDurability -= consume;
        if (currentWeaponDurability <= 0)
        {
            
            WeaponDurabilityObj.SetActive(false);
            ParticleSystem tmp = Instantiate(WeaponDurabilityDestroyEffect);
            tmp.transform.position = transform.position;
            tmp.GetComponent<MyParticle>().play_end_destory = true;
            GetComponent<Collider>().enabled = false;
        }
    }
}
