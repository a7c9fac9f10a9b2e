/*
 * Holds the player's stats and applies their per-frame rules. Update lowers fear near light and
 * recovers stamina while the character is idle, ragdolled, Tired or KnockDown. It also copies
 * speed to the Animator and charges stamina for running. The consume methods return false when a
 * pool is short, and the recovery methods clamp to the pool's cap. SetWeaponProperty applies a
 * timed property to the right-hand weapon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Random = UnityEngine.Random;

public class Player : MonoBehaviour
{
    public string name;
    public float max_hp;

    public float current_hp;
    public float max_mp;
    public float current_mp;

    public float max_stamina;
    public float current_stamina;
    public float tired_stamina; //지침 수치
    public float recovery_stamina; //스테미너 회복 속도
    public float speed;
    public int point;

    public float strength;
    public float extraDamage;
    public float knowledge;

    public float defense;

    public float lightning_resistance;
    public float fire_resistance;

    public float current_fear;
    public float max_fear = 100;
    public float Increase_fear;
    public float max_weight;
    public float current_weight;

    public bool IsDead;
    public bool IsWarp;
    public Animator m_Animator;
    public GameObject obj;

    public Item current_shield;
    public Item trumpet;
    public Weapon current_rightHand_weapon;

    public Spell current_subWeapon_item;

    public Armor current_Head;

    public Armor current_Body;

    public List<SubItem> itemList;

    public GameObject UltimateAttack;
    public float max_UltimateAttackPoint = 100;
    public SlingShot slingShot;
    public Weapon iron_pipe;

    public float current_UltimateAttackPoint;
    public bool lookLight;
    public List<Item> manufacture_available_ItemList;
    public Necklace necklace;

    // Use this for initialization
    private void Start()
    {
        if (UltimateAttack) UltimateAttack.SetActive(false);

        // All three equipment slots must be assigned, since each is hidden here without a null
        // check.
        current_subWeapon_item.gameObject.SetActive(false);
        current_shield.gameObject.SetActive(false);
        current_rightHand_weapon.gameObject.SetActive(false);

        ragdollManager = GetComponent<RagDollManager>();
    }

    private RagDollManager ragdollManager;

    private void Awake()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        checkFear();
        if (!m_Animator) m_Animator = gameObject.GetComponent<Animator>();

        if (!ragdollManager) ragdollManager = GetComponent<RagDollManager>();
        // && binds tighter than ||, so recovery runs when ragdolled, when grounded with Forward
        // and Turn both under 0.1, or in the Tired or KnockDown state.
        if (ragdollManager.on ||
            m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("grounded") &&
            m_Animator.GetFloat("Forward") < 0.1f &&
            m_Animator.GetFloat("Turn") < 0.1f ||
            m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Tired") ||
            m_Animator.GetCurrentAnimatorStateInfo(0).IsName("KnockDown")
           )
            RecoveryStamina();

        // setSpeed derives speed from carried weight, so weight slows every animation.
        m_Animator.speed = speed;

        checkStamina();
    }

    public bool isBreath;

    private void breathOff()
    {
        isBreath = false;
    }

    private void checkStamina()
    {
        // Moving forward while grounded costs 5 stamina per second.
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("grounded") &&
            m_Animator.GetFloat("Forward") > 0.1f) consumeStamina(5 * Time.deltaTime);
        if (!isBreath)
        {
            var temp = current_stamina / max_stamina;
            // Between 30% and 90% stamina, a breath effect plays at the head and repeats after 0.5
            // s plus the ratio; at 60% that is 1.1 s. Above 90%, and between 10% and 30%, nothing
            // happens.
            if (temp < 0.9f && temp > 0.3)
            {
                ManagerClass.Instance.playerUi.GetComponent<UI>().breathEffect(GetComponent<ThirdPersonCharacter>()
                    .head.transform);
                isBreath = true;
                Invoke("breathOff", 0.5f + current_stamina / max_stamina);
            }
            else if (temp <= 0.3f && temp > 0.1)
            {
            }
            else if (temp <= 0.1f)
            {
                // At 10% or less, KnockDown is replayed on every frame that reaches this check.
                m_Animator.Play("KnockDown");
            }
        }
    }

    private IEnumerator ragdollStamina(float time)
    {
        // Polls every 0.01 s until the Animator reaches a grounded state, then hands time to
        // RagDollTimer and clears ragdoll after 3 to 6 s.
        yield return new WaitForSeconds(0.01f);
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("grounded")) break;
        }

        ragdollManager.RagDollTimer(time);
        yield return new WaitForSeconds(Random.Range(3f, 6f));
        ragdoll = false;
    }

    public void checkFear()
    {
        // Looking at a light removes fear at 20 per second.
        if (lookLight)
            DecreaseFear(20f);

        if (current_fear / max_fear > 0.8f)
        {
            float a = Random.Range(0f, 100f);
            // The roll is out of 100, so above 80% fear the trigger fires with about a 5% chance
            // per second; at 60 fps each frame has about a 0.08% chance.
            if (a < 5f * Time.deltaTime)
            {
                m_Animator.SetTrigger("fear");
            }
        }
    }

    private bool ragdoll;

    public void IncreaseFear()
    {
        // Fear rises at Increase_fear per second and is capped at max_fear.
        if (max_fear > current_fear + Increase_fear * Time.deltaTime)
            current_fear += Increase_fear * Time.deltaTime;
        else
            current_fear = max_fear;
    }

    public bool DecreaseFear(float fear)
    {
        if (fear < 0) fear = 0;

        // If this frame's amount exceeds the current fear, nothing is removed and false is
        // returned; a fear of 0.1 against 20 * 0.02 = 0.4 stays at 0.1.
        if (current_fear >= fear * Time.deltaTime)
        {
            current_fear -= fear * Time.deltaTime;
            return true;
        }

        return false;
    }

    public bool consumeStamina(float stamina)
    {
        // With actions disabled, the call reports success without charging anything.
        if (!GetComponent<ThirdPersonUserControl>().actionEnable) return true;

        // A backstep costs three times the amount.
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("backStep")) stamina *= 3;

        if (stamina < 0) stamina = 0;
        if (tired_stamina < max_stamina * 0.7f)
        {
        }

        // A cost larger than what remains drains stamina to 0 and still returns false.
        if (current_stamina >= stamina)
        {
            current_stamina -= stamina;
            return true;
        }

        current_stamina = 0;

        return false;
    }

    public bool consumeUltimateAttackPoint(float point)
    {
        if (point < 0) point = 0;

        if (current_UltimateAttackPoint >= point)
        {
            current_UltimateAttackPoint -= point;
            return true;
        }

        return false;
    }

    public void RecoveryUltimateAttackPoint(float point)
    {
        if (max_UltimateAttackPoint > current_UltimateAttackPoint + point)
            current_UltimateAttackPoint += point;
        else
            current_UltimateAttackPoint = max_UltimateAttackPoint;
    }

    public void RecoveryStamina()
    {
        // The cap is max_stamina minus tired_stamina; with 100 and 20, stamina refills only to 80.
        if (max_stamina - tired_stamina > current_stamina + recovery_stamina * Time.deltaTime)
            current_stamina += recovery_stamina * Time.deltaTime;
        else
            current_stamina = max_stamina - tired_stamina;
    }

    public void RecoveryTiredStamina(float Stamina)
    {
        if (tired_stamina - Stamina > 0)
            tired_stamina -= Stamina;
        else
            tired_stamina = 0;
    }

    public bool consumeMp(float mp)
    {
        // A short pool is left unchanged and false is returned.
        if (current_mp >= mp)
        {
            current_mp -= mp;
            return true;
        }

        return false;
    }

    public void RecoveryMp(float mp)
    {
        if (max_mp > current_mp + mp)
            current_mp += mp;
        else
            current_mp = max_mp;
    }

    public void setSpeed()
    {
        // The division runs left to right: a full load gives 1 - 1/5 = 0.8, and a half load gives
        // 0.9.
        speed = 1 - current_weight / max_weight / 5;
    }

    public void damage(float damage)
    {
        // Defense is subtracted flat. Damage 30 against defense 10 and hp 15 gives d = 20, so hp
        // drops to 0; a d at or below 0 changes nothing.
        var d = damage - defense;
        if (current_hp <= d)
            current_hp = 0;
        else if (d > 0) current_hp -= d;
    }

    public void addPoint(int point)
    {
        this.point += point;
    }

    public void removePoint(int point)
    {
        this.point -= point;
    }

    public void plusHp(float hp)
    {
        if (max_hp > current_hp + hp)
            current_hp += hp;
        else
            current_hp = max_hp;
    }

    private Coroutine weaponPropertyRoutine; // 지금 시간이 흐르는 무기 속성

    public void SetWeaponProperty(SubItem p)
    {
        // The current property is cleared at once, and any pending timer is stopped before the new
        // one starts.
        current_rightHand_weapon.SetWeaponProperty(Weapon.WeaponProperty.none, 0);
        if (weaponPropertyRoutine != null)
            obj.GetComponent<ThirdPersonCharacter>().StopCoroutine(weaponPropertyRoutine);
        // The coroutine runs on obj's ThirdPersonCharacter, so StopCoroutine must be called on
        // that same component.
        weaponPropertyRoutine = obj.GetComponent<ThirdPersonCharacter>().StartCoroutine(OnWeaponProperty(p));
    }

    private IEnumerator OnWeaponProperty(SubItem p)
    {
        // The new property applies after 0.5 s and is set back to none after weaponProperty_time,
        // unless it was already cleared.
        yield return new WaitForSeconds(0.5f);
        current_rightHand_weapon.SetWeaponProperty(p.weaponProperty, p.weaponProperty_damage);
        yield return new WaitForSeconds(p.weaponProperty_time);
        if (current_rightHand_weapon.weaponProperty != Weapon.WeaponProperty.none)
            current_rightHand_weapon.SetWeaponProperty(Weapon.WeaponProperty.none, 0);
    }

    public void DropRightHandItem()
    {
        // Each drop hides the held item, passes the player's transform to DropItem and returns the
        // Animator to nonBattle.
        current_rightHand_weapon.gameObject.SetActive(false);
        current_rightHand_weapon.DropItem(transform);
        m_Animator.SetTrigger("nonBattle");
    }

    public void DropShield()
    {
        current_shield.gameObject.SetActive(false);
        current_shield.DropItem(transform);
        m_Animator.SetTrigger("nonBattle");
    }

    public void DropStone()
    {
        current_subWeapon_item.gameObject.SetActive(false);
        current_subWeapon_item.DropItem(transform);
        m_Animator.SetTrigger("nonBattle");
    }

    public void PickUpShield()
    {
        current_shield.gameObject.SetActive(true);
        m_Animator.SetTrigger("block");
    }

    public void PickUpRightHandItem()
    {
        current_rightHand_weapon.gameObject.SetActive(true);
        m_Animator.SetTrigger("nonBattle");
    }

    public void PickUpStone()
    {
        current_subWeapon_item.gameObject.SetActive(true);
        m_Animator.SetTrigger("nonBattle");
    }
}
