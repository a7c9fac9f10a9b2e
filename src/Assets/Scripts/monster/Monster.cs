/*
 * Drives an enemy character through Unity coroutines that Start launches. CheckMonsterState
 * rewrites the shared monsterState every 0.2 seconds from what the child View sees and how far
 * away the last seen position is. MonsterAction reads that state on its own 0.2-second cycle to
 * set Animator parameters, movement targets on the NoNavMeshAgentAiCharacterControl, and attacks.
 * Hits come in through DeductPoints, which scales damage by weak point, element and attack style,
 * starts status-effect coroutines and animates a floating health bar, and ends in a phase change,
 * a revival or death. TimePattern and dialoguePattern run alongside to swap weapon and spell and
 * to show dialogue, and these loops stop once isDie is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Monster : MonoBehaviour
{
    public Animator anim;
    /// <summary>
    /// CheckMonsterState picks idle, trace and attack from distance checks. The status-effect
    /// coroutines and RunawayTime set wait, tired and runaway, and CheckMonsterState keeps wait and
    /// runaway until something else changes them.
    /// </summary>
    public enum MonsterState { idle, trace, attack, die, block, tired,wait ,runaway}
    [HideInInspector]
    public MonsterState monsterState;

    public bool isReadyAttack = true;
    Transform monsterTr;
    /// <summary>
    /// A target the View sees within this distance puts the monster into trace.
    /// </summary>
    public float traceDist;
    /// <summary>
    /// Read from the Weapon or Spell component of whichever object is active. A seen target at or
    /// within this distance leads to attack.
    /// </summary>
    float attackDist;

    //ステータス
    public bool isDie;
    /// <summary>
    /// Set when a paralysis roll ends the monster, as opposed to an ordinary death.
    /// </summary>
    public bool isCapture;
    /// <summary>
    /// While false, DeductPoints returns before any durability, damage or effect handling.
    /// </summary>
    public bool isAttackAble;
    /// <summary>
    /// When set, reaching zero HP starts revival instead of death.
    /// </summary>
    public bool isRevivalEnable;

    public View m_view;
    public string monsterName;
    public float max_hp;
    public float current_hp;
    public float damage;
    public int point;
    public bool lightning_resistance;//雷殺人抵抗
    public bool fire_resistance;//火殺人抵抗

    //セリフ
    public List<string> dialogues;


    /// <summary>
    /// The one visible object among weapon and spell. changeWeapon hides the old object before
    /// switching.
    /// </summary>
    public GameObject current_weapon;
    public GameObject weapon;//武器
    public GameObject spell;//魔法
    public GameObject current_shield;
    public GameObject head;
    /// <summary>
    /// Rest rotation of the head, captured in Start before the extra 90-degree turn. FixedUpdate
    /// and HeadMove restore it.
    /// </summary>
    public Quaternion defHeadRot;
    public Transform headLookAt;

    public List<GameObject> spell_list;
    public List<GameObject> subItem_list;

    public GameObject dropItemPrefab;

    public ParticleSystem damageEffect;

    public string DeadText;
    public GameObject DeadEffect;
    public GameObject monsterPhaseChangeEffect;

    /// <summary>
    /// Prefabs spawned in order as later forms of this monster, one per phase change.
    /// </summary>
    public List<Monster> monsterPhase;
    public List<GameObject> weakPointList;
    /// <summary>
    /// Index of the next phase prefab. changePhase reports true while this is below
    /// monsterPhase.Count.
    /// </summary>
    int monsterPhase_index = 0;
    /// <summary>
    /// Flipped by changeMode. While true, Attack and DashAttack fire the spell through Shot instead
    /// of swinging.
    /// </summary>
    private bool isShotMode;

    public float runaway_map_probability;
    /// <summary>
    /// In Attack, these are rolled only after the attack roll fails, in the order block then parry.
    /// </summary>
    public float block_probability;
    public float parry_probability;


    float move_speed;
    //StartCameraワーク
    public CamMoveInfo startCamera;



    /// <summary>
    /// Last seen target position. Until the View first reports something, distances are measured to
    /// this far-off point.
    /// </summary>
    public Vector3 playerTr = new Vector3(-100, -100, -100);
    /// <summary>
    /// CheckMonsterState refreshes playerTr only while this is true. decision sets it back to true
    /// after each hit from an attacker.
    /// </summary>
    public bool isFirstStrike = true;
    /// <summary>
    /// Guards the health bar so that only one bar animates at a time. Hits that arrive meanwhile
    /// add to the shown damage instead.
    /// </summary>
    bool healthBarOn;
    GameObject hp_bar;
    GameObject revival_bar;
    public int initial_motion;

    private void Awake()
    {

        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// OnEnable and revival call this again, so each call re-captures defHeadRot and starts fresh
    /// copies of the four loops by name.
    /// </summary>
    private void Start()
    {
        AiCharacter = GetComponent<NoNavMeshAgentAiCharacterControl>();

        m_view = GetComponentInChildren<View>();
        monsterTr = this.transform;
        monsterState = MonsterState.idle;

        // CheckMonsterState writes monsterState and MonsterAction reads it. Each ticks every 0.2
        // seconds on its own.
        StartCoroutine("CheckMonsterState");
        StartCoroutine("MonsterAction");

        //セリフ等の定期的な行動
        StartCoroutine("TimePattern", 5f);

        StartCoroutine("dialoguePattern");

        // Without a current weapon, attackDist keeps its previous value, which is 0 at first.
        if (current_weapon)
        {
            attackDist = current_weapon.GetComponent<Weapon>().attackDist;
        }
        anim.speed = anim_speed;
        anim.enabled = true;
        // Makes sure the Count checks in changeMode and Attack never run on a null list.
        if (spell_list == null) { spell_list = new List<GameObject>(); }
        if (subItem_list == null) { subItem_list = new List<GameObject>(); }

        if (head)
        {
            // Captures the rest pose first and then turns the head 90 degrees about Y. FixedUpdate
            // restores the captured pose every physics step.
            defHeadRot = head.transform.localRotation;
            head.transform.Rotate(0f, 90f, 0f);
        }
    }

    bool isApproachMoving;

    private void OnEnable()
    {
        // Unity calls OnEnable before the first Start, while monsterTr is still null, so that call
        // is skipped. Later re-enables restart the loops that deactivation stopped.
        if (!isDie && monsterTr){ Start(); } //初めて有効になる時はUnityがStartを呼ぶ
    }


    /// <summary>
    /// The bars are parented to the player UI rather than to this object, so they are removed here
    /// explicitly.
    /// </summary>
    public void OnDisable()
    {
        Destroy(hp_bar);
        Destroy(revival_bar);
    }




    /// <summary>
    /// Returns true and starts the transition when another phase prefab remains. On false,
    /// DeductPoints goes on to revival or death. Example: with two prefabs and index 0, this
    /// returns true.
    /// </summary>
    public bool changePhase()
    {
        bool tmp = false;
        if (monsterPhase.Count > monsterPhase_index)
        {
            StartCoroutine(changePhaseEffect());
            tmp = true;
        }
        return tmp;
    }

    IEnumerator changePhaseEffect()
    {
        // Switches the ragdoll off and keeps the monster invincible for the 7 seconds the
        // ChangePhase animation plays.
        GetComponent<RagDollManager>().on = false;
        GetComponent<RagDollManager>().InvincibilityMode(7f);

        anim.Play("ChangePhase");

        yield return new WaitForSeconds(7f);

        // Spawns the next form at the same spot with 3 seconds of invincibility, then removes this
        // object.
        Monster tmp = Instantiate(monsterPhase[monsterPhase_index]);
        tmp.transform.position = this.transform.position;
        monsterPhase_index++;
        tmp.GetComponent<RagDollManager>().InvincibilityMode(3f);
        Destroy(gameObject);
       yield return null;
    }

    //時間間隔でパターンを使う　行動変更
    public virtual IEnumerator TimePattern(float time)
    {
        while (!isDie)
        {
            if (monsterState != MonsterState.idle && monsterState != MonsterState.wait)
            {
                yield return new WaitForSeconds(time);
                changeMode();
                yield return new WaitForSeconds(time);
            }
            yield return new WaitForSeconds(0.001f);
        }
    }

    /// <summary>
    /// While the View sees a target, shows a random line at the monster's position and then pauses
    /// 5 seconds. An empty list ends the loop at once.
    /// </summary>
    public virtual IEnumerator dialoguePattern()
    {
        if(dialogues == null)
        {
            dialogues = new List<string>();

        }
        while (!isDie && dialogues.Count > 0)
        {
            if (m_view.IsLook())
            {
                // The int overload of Random.Range excludes its upper bound, so the index runs
                // from 0 to Count-1.
                ManagerClass.Instance.playerUi.GetComponent<UI>().CreateStateText(dialogues[UnityEngine.Random.Range(0, dialogues.Count)], transform.position);
                //状態表示 
                yield return new WaitForSeconds(5f);
            }
            yield return new WaitForSeconds(0.001f);
        }
    }

    /// <summary>
    /// Acts only when both weapon and spell are set. It first picks a random spell from spell_list
    /// if there is one, then flips isShotMode. Example: false becomes true, the spell is shown, and
    /// attackDist comes from its Spell component.
    /// </summary>
    public void changeMode()
    {
        if (weapon != null && spell != null)
        {
            if (spell_list.Count>0)
            {
                spell = spell_list[UnityEngine.Random.Range(0, spell_list.Count)];
            }
            isShotMode = !isShotMode;
            if (isShotMode)
            {

                changeWeapon(spell);
                attackDist = spell.GetComponent<Spell>().attackDist;
            }
            else
            {
                changeWeapon(weapon);
                attackDist = weapon.GetComponent<Weapon>().attackDist;
            }
            anim.SetTrigger("ChangeWeapon");
        }
    }

    /// <summary>
    /// The parameter shadows the weapon field. If the outgoing object is a Spell with a hangWeapon,
    /// that object is shown before the current one is hidden.
    /// </summary>
    void changeWeapon(GameObject weapon)
    {
        if (current_weapon.GetComponent<Spell>() && current_weapon.GetComponent<Spell>().hangWeapon)
        {
            current_weapon.GetComponent<Spell>().hangWeapon.SetActive(true);
        }
        current_weapon.SetActive(false);
        current_weapon = weapon;
        current_weapon.SetActive(true);
    }

    /// <summary>
    /// The argument is a single item, despite its name. It is used only while the base layer is in
    /// the Grounded state.
    /// </summary>
    public void useSubItem(GameObject subItem_list)
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Grounded"))
        {
            subItem_list.GetComponent<SubItem>().Use(this);
        }
    }

    
    /// <summary>
    /// Running total of damage shown on the bar. Hits that arrive while a bar is already animating
    /// add to it.
    /// </summary>
    float healthBar_Damage_tmp;
    /// <summary>
    /// Spawns a bar under the player UI and runs 100 steps of at least 0.01 seconds each. In each
    /// step the shown HP drops by max_hp/50 while it is still above current_hp. Example: max 200,
    /// going from 150 to 110 takes ten steps of 4.
    /// </summary>
    IEnumerator DamageHealthBar(float damage)
    {
        if (!healthBarOn)
        {
            healthBarOn = true;
            Vector3 tmp_V = Camera.main.WorldToScreenPoint(transform.position);
            hp_bar = Instantiate(ManagerClass.Instance.playerUi.GetComponent<UI>().hp_bar_monster);
            hp_bar.gameObject.transform.SetParent(ManagerClass.Instance.playerUi.transform);
            hp_bar.gameObject.transform.position = tmp_V + new Vector3(0f, 15, 0f);

            hp_bar.SetActive(true);
            float hp_tmp = current_hp;
            // At this point current_hp still holds the value from before the hit, because
            // DeductPoints starts this coroutine before subtracting.
            float healthNormalized = current_hp / max_hp;
            hp_bar.gameObject.GetComponent<Slider>().value = healthNormalized;


            Text healthBarName=null;
            Text healthBarDamage=null;
            // The label and the damage text are found by the child object names "name" and
            // "damage".
            foreach (var healthBarObj in hp_bar.GetComponentsInChildren<Text>())
            {
                if (healthBarObj.name == "name")
                {
                    healthBarName = healthBarObj;
                }
                else if (healthBarObj.name == "damage")
                {
                    healthBarDamage = healthBarObj;
                }
            }
            healthBarName.text = monsterName;
            healthBar_Damage_tmp = damage;
            healthBarDamage.text = (healthBar_Damage_tmp).ToString();
            for (int i = 0; i < 100; i++)
            {
                if (hp_tmp > current_hp)
                {
                    hp_tmp -= max_hp / 50;
                    hp_bar.gameObject.GetComponent<Slider>().value = hp_tmp / max_hp;
                    healthBarDamage.text = (healthBar_Damage_tmp).ToString();
                }
                // Each step keeps the bar on screen at a point offset (1,2,1) in world space from
                // the monster.
                hp_bar.transform.position = Camera.main.WorldToScreenPoint(transform.position + new Vector3(1, 2, 1));
                yield return new WaitForSeconds(0.01f);

            }
            // Drops the fraction for the final label. Example: 37.5 total is shown as "damage:37".
            healthBarDamage.text = "damage:" + ((int)healthBar_Damage_tmp).ToString();
            healthBarOn = false;

            Destroy(hp_bar, 0);
        }
        else
        {
            healthBar_Damage_tmp += damage;
        }
        yield return null;
    }

    /// <summary>
    /// Fills from 0 to 1, where progress is the sum of Time.deltaTime across its steps divided by
    /// time. The bar follows the monster like the health bar does.
    /// </summary>
    IEnumerator RevivalBar(float time)
    {
        Vector3 tmp_V = Camera.main.WorldToScreenPoint(transform.position);
        GameObject bar = Instantiate(ManagerClass.Instance.playerUi.GetComponent<UI>().revival_bar_monster);
        // Stored so that OnDisable can destroy it if the monster is switched off early.
        revival_bar = bar;
        bar.gameObject.transform.SetParent(ManagerClass.Instance.playerUi.transform);
        bar.gameObject.transform.position = tmp_V + new Vector3(0f, 15, 0f);

        bar.SetActive(true);
        float endTime = time;
        float currentTime = 0;
        while (currentTime < endTime)
        {
            bar.gameObject.GetComponent<Slider>().value = currentTime / endTime;
            bar.transform.position = Camera.main.WorldToScreenPoint(transform.position + new Vector3(1, 2, 1));
            currentTime += Time.deltaTime;
            yield return new WaitForSeconds(0.01f);

        }

        Destroy(bar, 0);
        yield return null;
    }


    /// <summary>
    /// After 0.5 seconds, deals 10 ticks one second apart. Each tick pushes a temporary Weapon with
    /// 15 damage through DeductPoints and sets tired.
    /// </summary>
    IEnumerator abnormalStateBurn()
    {
        yield return new WaitForSeconds(0.5f);

        ManagerClass.Instance.playerUi.GetComponent<UI>().CreateBurnEffect(this.gameObject);
        for (int i = 0; i < 10; i++)
        {
            Weapon w = new Weapon();
            w.damage = 15;
            // Naming this object as the source makes DeductPoints skip the attacker reaction for
            // damage over time.
            w.player = this.gameObject;
            DeductPoints(w); monsterState = MonsterState.tired;
            yield return new WaitForSeconds(1f);
        }
        yield return null;
    }

    //毒、麻痺、気絶
    IEnumerator abnormalStatePoison()
    {
        // Deals 10 ticks of 5 damage two seconds apart, so 50 over about 20 seconds, and then sets
        // tired.
        yield return new WaitForSeconds(0.5f);


        ManagerClass.Instance.playerUi.GetComponent<UI>().CreatePoisonEffect(this.gameObject);
        for (int i = 0; i < 10; i++)
        {
            Weapon w = new Weapon();
            w.damage = 5;
            w.player = this.gameObject;
            DeductPoints(w);
            yield return new WaitForSeconds(2f);
        }
        monsterState = MonsterState.tired;
        yield return null;
    }

    /// <summary>
    /// Holds wait for 20 cycles of 2 seconds. Each cycle may capture the monster when its HP
    /// fraction is below a uniform roll between -0.2 and 0.2. Example: at 10% HP, only rolls above
    /// 0.1 succeed, a quarter of the range. At 20% HP or more, no roll succeeds.
    /// </summary>
    IEnumerator abnormalStateParalysis()
    {
        yield return new WaitForSeconds(0.5f);


        ManagerClass.Instance.playerUi.GetComponent<UI>().CreateNetEffect(this.gameObject);
        for (int i = 0; i < 20; i++)
        {
            monsterState = MonsterState.wait;
            if (!isDie && current_hp / max_hp < UnityEngine.Random.Range(-20f, 20f) / 100f)
            {
                StartCoroutine(dead());
                isDie = true;
                isCapture = true;
            }
            yield return new WaitForSeconds(2);
            anim.Play("Tired2");
        }
        anim.Play("Tired");
        monsterState = MonsterState.tired;
        yield return null;
    }

    /// <summary>
    /// Holds wait for 10 cycles of 2 seconds, showing the state text each time, then ends in tired.
    /// </summary>
    IEnumerator abnormalStateBlack_out()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 10; i++)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().CreateStateText("BlackOut",transform.position);
            monsterState = MonsterState.wait;
            yield return new WaitForSeconds(2f);
            anim.Play("Tired2");
        }
        anim.Play("Tired");
        monsterState = MonsterState.tired;
        yield return null;
    }

    /// <summary>
    /// Order of steps: start-camera hook, invincibility check, durability, shield block, weak
    /// point, element, attack style, HP change, then death or phase, and last the hit effect.
    /// </summary>
    public void DeductPoints(Weapon w)
    {
        // With a start camera assigned, the first hit on a living monster sets isDie and runs that
        // camera move. Processing continues below.
        if (startCamera && !isDie)
        {
            isDie = true;
            startCamera.RunCam();
        }
        if (GetComponent<RagDollManager>().Invincibility || !isAttackAble) { return; }
        // Durability drops for every hit that gets past the check above, blocked hits included.
        w.WeaponDurability(10f);
        // A shield block ends processing before any damage. A small push is applied only when the
        // hit has an attacker.
        if(current_shield && current_shield.GetComponent<Shield>().isBlock(w))
        {
            Debug.Log("block");
            if (w.player)
            {
                w.BlockAttack(w);
                StartCoroutine(GetComponent<ThirdPersonCharacter>().AttackExplosionForce(w.coll_obj, w.hitPosition, 0.2f, 0.1f, null, w));
            }
            return; }

        // tmp_force starts at a quarter of the weapon force and wePower at the full force. The
        // collision style below overrides both.
        var tmp_player = w.player; float tmp_damage = w.damage;
        float tmp_force;
        float wePower = 1 * w.weapon_force;
        tmp_force = w.weapon_force * 0.25f;
        ParticleSystem tmp_part;

        //弱点値計算
        if (weakPointList.Count > 0)
        {
            foreach(var tmp in weakPointList)
            {
                if (tmp.Equals(w.coll_obj))
                {
                    tmp_damage *= 3f;
                    ManagerClass.Instance.playerUi.GetComponent<UI>().CreateParryEffect(tmp);

                    break;
                }
            }
        }

        //属性
        switch (w.weaponProperty)
        {
            case Weapon.WeaponProperty.none:

                break;
            case Weapon.WeaponProperty.lightning:
                tmp_part = Instantiate(w.lightningHitEffect);
                tmp_part.transform.position = transform.position + new Vector3(0, 1, 0);
                tmp_part.GetComponent<MyParticle>().play_end_destory = true;
                tmp_part.GetComponent<FlashEffect>().destory = true;
                if (!lightning_resistance) { tmp_damage += w.weaponProperty_damage; }
                break;

            case Weapon.WeaponProperty.fire:
                tmp_part = Instantiate(w.fireHitEffect);
                tmp_part.transform.position = transform.position + new Vector3(0, 1, 0);
                tmp_part.GetComponent<MyParticle>().play_end_destory = true;
                tmp_part.GetComponent<FlashEffect>().destory = true;
                if (!fire_resistance) { tmp_damage += w.weaponProperty_damage; }
                break;
            case Weapon.WeaponProperty.burn:
                StopCoroutine("abnormalStateBurn");
                StartCoroutine("abnormalStateBurn");
                break;
            case Weapon.WeaponProperty.black_out:
                StopCoroutine("abnormalStateBlack_out");
                StartCoroutine("abnormalStateBlack_out");
                break;
            case Weapon.WeaponProperty.poison:
                StopCoroutine("abnormalStatePoison");
                StartCoroutine("abnormalStatePoison");
                break;
            case Weapon.WeaponProperty.paralysis:
                StopCoroutine("abnormalStateParalysis");
                StartCoroutine("abnormalStateParalysis");
                break;
        }

        // Style modifiers and the HP change apply only while HP is above zero.
        if (current_hp > 0)
        {
            if (w.getAttackStyle() == Weapon.AttackStyle.normal)
            {

            }
            else if (w.getAttackStyle() == Weapon.AttackStyle.block)
            {
                // A block-style hit does no damage while any defence animation is playing.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("defence") || anim.GetCurrentAnimatorStateInfo(0).IsName("walk_defence") || anim.GetCurrentAnimatorStateInfo(0).IsName("walk_defence_right") || anim.GetCurrentAnimatorStateInfo(0).IsName("walk_defence_left") || anim.GetCurrentAnimatorStateInfo(0).IsName("walk_defence_reverser"))
                {
                    tmp_damage = 0;
                }
                else
                {

                }
            }
            else if (w.getAttackStyle() == Weapon.AttackStyle.dash_attack)
            {
                // Example: 60 after the weak-point bonus becomes 90.
                tmp_damage *= 1.5f;
            }
            else if (w.getAttackStyle() == Weapon.AttackStyle.collision)
            {
                // A collision doubles the push power, fixes the force at 3 and multiplies damage
                // by 1.5.
                wePower *= 2f;
                tmp_force = 3;
                tmp_damage *= 1.5f;
            }
            else if (w.getAttackStyle() == Weapon.AttackStyle.back_attack)
            {
                if (!this.anim.GetCurrentAnimatorStateInfo(0).IsName("KnockDown"))
                {
                    // Flips the body 180 degrees around its local Z axis unless the monster is
                    // already knocked down.
                    transform.Rotate(0, 0, 180);
                }
                else
                {

                }
                anim.Play("BackAttackDamage");
                tmp_damage *= 1.5f;
            }
            else if (w.getAttackStyle() == Weapon.AttackStyle.knock_down)
            {
                // A knock-down hit only takes effect while the tired animation is playing.
                if (this.anim.GetCurrentAnimatorStateInfo(0).IsName("tired"))
                {
                    anim.SetTrigger("KnockDown");
                }
            }

            // The coroutine runs up to its first yield right away, so it records HP before the
            // subtraction below and then animates the drop.
            StartCoroutine(DamageHealthBar(tmp_damage));
            //damageValue
            if (current_hp > tmp_damage)
            {

                current_hp -= tmp_damage;
                // Damage over time names the monster itself, so only a real attacker refills a
                // Player's ultimate gauge and triggers decision.
                if (w.player && w.player != gameObject) //やけどや毒は攻撃者ではない
                {
                    if (w.player.GetComponent<Player>())
                    {
                        w.player.GetComponent<Player>().RecoveryUltimateAttackPoint(w.recovery_mp);
                    }
                    decision(w.player.transform.position);
                }
            }
            else
            {
                current_hp = 0;
            }
        }
        // Because of short-circuiting, changePhase is tried only for a monster that has just run
        // out of HP. isDie is set in every branch, which ends the AI loops.
        if (current_hp <= 0 && !isDie && !changePhase())
        {
            if (isRevivalEnable)
            {
                StartCoroutine(revival());
            }
            else
            {
                Dead();
            }
            isDie = true;
        }
        // The hit effect and the push need damage above zero and a known hit collider.
        if (tmp_damage > 0&&w.coll_obj)
        {
            ParticleSystem tmp_Part = Instantiate(damageEffect);
            tmp_Part.transform.position = w.coll_obj.transform.position;
            tmp_Part.gameObject.transform.LookAt(w.hitPosition);
            tmp_Part.GetComponent<MyParticle>().play_end_destory = true;
            tmp_Part.Play();
            StartCoroutine(GetComponent<ThirdPersonCharacter>().AttackExplosionForce(w.coll_obj, w.hitPosition, tmp_force, wePower, tmp_Part, w));
        }
    }


    /// <summary>
    /// After the 10-second bar, revives only if the flag is still set. It restores full HP, clears
    /// isDie, turns the ragdoll off and restarts the loops through Start.
    /// </summary>
    IEnumerator revival()
    {
        StartCoroutine(RevivalBar(10));
        yield return new WaitForSeconds(10);

        if (isRevivalEnable)
        {
            current_hp = max_hp;
            isDie = false;
            GetComponent<RagDollManager>().on = false;
            Start();
        }
        yield return null;
    }

    /// <summary>
    /// Re-enables target tracking, then with runaway_probability starts fleeing. It also has an
    /// even chance to turn toward the attacker.
    /// </summary>
    private void decision(Vector3 target)
    {
        isFirstStrike = true;
        if (UnityEngine.Random.Range(0f, 1f) < runaway_probability)
        {
            StartCoroutine(RunawayTime());
        }
        //攻撃を食らったら攻撃者へ振り向く
        if (UnityEngine.Random.Range(0f, 10f) < 5f)
        {
            Turn(100, target);
        }
    }

    /// <summary>
    /// After 5 seconds, returns to idle only if still fleeing, so a state set in the meantime is
    /// kept.
    /// </summary>
    IEnumerator RunawayTime()
    {
        monsterState = MonsterState.runaway;
        yield return new WaitForSeconds(5);
        if (monsterState == MonsterState.runaway)
            monsterState = MonsterState.idle;
    }

    /// <summary>
    /// In Attack these are rolled as a chain, and each later roll is reached only after the earlier
    /// ones fail. Example: with attack at 0.8, the block roll happens in only 20% of calls.
    /// </summary>
    public float runaway_probability = 0.5f;
    public float charge_probability = 0.2f;
    public float subItem_probability = 0.5f;
    public float attack_probability = 0.8f;
    public float backStep_probability = 0.2f;
    public float dashAttack_probability = 0.02f;

    /// <summary>
    /// Passed to Turn as the turn step in radians per second.
    /// </summary>
    public int turn_speed = 2;
    public float run_speed = 1f;
    public float walk_speed = 0.5f;
    public float anim_speed = 1f;

    public void Dead()
    {

        StartCoroutine(dead());
    }

    /// <summary>
    /// Drops a physical copy of the held weapon first. The copy has its Weapon script removed, gets
    /// a gravity Rigidbody and a solid BoxCollider, and the original is hidden. About 2.1 seconds
    /// later the death text, the effect and the drop item appear, and the ragdoll is switched on.
    /// </summary>
    IEnumerator dead()
    {
        if (current_weapon)
        {
            GameObject tmp_obj = Instantiate(current_weapon);
            if (tmp_obj.gameObject.GetComponent<Weapon>())
            {
                Destroy(tmp_obj.gameObject.GetComponent<Weapon>());
            }

            tmp_obj.transform.position = current_weapon.transform.position;
            // The copy has no parent, so setting its local scale to the held weapon's world scale
            // keeps its size.
            tmp_obj.transform.localScale = current_weapon.transform.lossyScale;
            if (tmp_obj.GetComponent<Rigidbody>())
            {
            }
            else
            {
                tmp_obj.AddComponent<Rigidbody>();
            }
            tmp_obj.GetComponent<Rigidbody>().isKinematic = false;
            tmp_obj.GetComponent<Rigidbody>().useGravity = true;
            if (tmp_obj.GetComponent<BoxCollider>())
            {
                tmp_obj.GetComponent<BoxCollider>().isTrigger = false;
            }
            else
            {
                tmp_obj.AddComponent<BoxCollider>().isTrigger = false;
            }
            current_weapon.SetActive(false);
            tmp_obj.tag = "fragileGoodsEffect";
        }


        yield return new WaitForSeconds(0.1f);


        yield return new WaitForSeconds(2);
        ManagerClass.Instance.playerUi.GetComponent<UI>().CreateStateText(DeadText, transform.position);

        if (DeadEffect) {
           GameObject deadEffectTmp =
                Instantiate(DeadEffect);
            deadEffectTmp.transform.position = transform.position + new Vector3(0, 1, 0);
            deadEffectTmp.GetComponent<MyParticle>().play_end_destory = true;
        }
        if (dropItemPrefab)
        {
            GameObject tmp_obj3 = Instantiate(dropItemPrefab);
            // The drop item is placed as a child of the monster at its position.
            tmp_obj3.transform.SetParent(this.gameObject.transform);
            tmp_obj3.name = this.gameObject.name + "drop_item";
            tmp_obj3.transform.position = this.gameObject.transform.position;
        }
        GetComponent<RagDollManager>().on = true;
    }

    /// <summary>
    /// Clamps at max_hp. Example: max 100, current 90, +20 gives 100.
    /// </summary>
    public void plusHp(float hp)
    {
        if (max_hp > current_hp + hp)
        {
            current_hp += hp;
        }
        else
        {
            current_hp = max_hp;
        }
    }

    /// <summary>
    /// Clears any current element on the weapon now, then lets OnWeaponProperty apply the item's
    /// element.
    /// </summary>
    public void SetWeaponProperty(SubItem p)
    {
        if (current_weapon.GetComponent<Weapon>())
        {
            current_weapon.GetComponent<Weapon>().SetWeaponProperty(Weapon.WeaponProperty.none, 0);

        }

        StartCoroutine(OnWeaponProperty(p));
    }
    IEnumerator OnWeaponProperty(SubItem p)
    {
        yield return new WaitForSeconds(0.5f);
        // The weapon is captured once, so a later weapon swap does not redirect the timed reset to
        // another object.
        Weapon buffed = current_weapon.GetComponent<Weapon>(); //属性を付けた武器
        if (buffed)
        {
            buffed.SetWeaponProperty(p.weaponProperty, p.weaponProperty_damage);

        }
        // After the item's duration, the element is cleared only if one is still set.
        yield return new WaitForSeconds(p.weaponProperty_time);
        if(buffed && buffed.weaponProperty != Weapon.WeaponProperty.none)
        {
            buffed.SetWeaponProperty(Weapon.WeaponProperty.none, 0);

        }
    }

    //脅威感知

    NoNavMeshAgentAiCharacterControl AiCharacter;

    #region	//FSM	有限ステートマシン　思考ルール
    //FSM
    IEnumerator CheckMonsterState()
    {
        while (!isDie)
        {
            yield return new WaitForSeconds(0.2f);
            float dist = 100;
            if (m_view.IsLook()&&isFirstStrike)
            {
                playerTr = m_view.LookObjPosition;
                dist = Vector3.Distance(playerTr, monsterTr.position);
            }

            if (monsterState == MonsterState.wait)
            {
                monsterState = MonsterState.wait;
                AiCharacter.target = this.transform.position;
            }
            else if (monsterState == MonsterState.runaway)
            {
                monsterState = MonsterState.runaway;
                // Mirrors the target through the monster, giving a point at the same distance on
                // the far side. Example: monster at origin and target at (3,0,4) gives (-3,0,-4).
                AiCharacter.target = monsterTr.position * 2 - playerTr; //プレイヤーから逃げる
            }
            else if (UnityEngine.Random.Range(0f, 1f) < 0.025 && (current_hp / max_hp) < 0.5)
            {
                monsterState = MonsterState.tired;
            }
            else if (dist <= attackDist && m_view.IsLook() )
            {
                // Within 0.5 units, the monster turns around and tumbles instead of attacking.
                if (dist <= 0.5f)
                {
                    transform.Rotate(new Vector3(1, 180, 1));
                    Tumbling();
                }
                else
                {
                    monsterState = MonsterState.attack;
                }
            }
            else if (dist <= traceDist && m_view.IsLook())
            {
                monsterState = MonsterState.trace;
            }
            else
            {
                monsterState = MonsterState.idle;
            }
            if (isDie)
            {
                break;
            }
        }
    }
    /// <summary>
    /// Every tick clears the Attack parameter and then acts on the current state. Nothing happens
    /// while the ragdoll is on.
    /// </summary>
    IEnumerator MonsterAction()
    {
        while (!isDie)
        {
            yield return new WaitForSeconds(0.2f);
            float dist = Vector3.Distance(playerTr, monsterTr.position);
            anim.SetInteger("Attack", 0);
            if (GetComponent<RagDollManager>().on)
            {

            }
            else
            {
                switch (monsterState)
                {
                    case MonsterState.idle:
                        move_speed = 0;
                        break;
                    case MonsterState.trace:
                        // While a side step runs, trace leaves movement to approachMoving.
                        if (isApproachMoving)
                        {

                        }
                        else
                        {
                            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Grounded"))
                            {
                                anim.SetFloat("charge", -1);

                            }
                            if (!isApproachMoving)
                            {
                                StartCoroutine(approachMoving(100, playerTr, 5f));

                            }
                            // Beyond 3 units, speed rises by 0.1 per tick up to run_speed. Between
                            // 1 and 3 units it falls by 0.1. Under 1 unit it is left unchanged.
                            // Example: with run_speed 1, full speed takes about 10 ticks, or 2
                            // seconds.
                            if (dist > 3)
                            {
                                if (move_speed < run_speed)
                                {
                                    move_speed += 0.1f;
                                }
                                AiCharacter.target = playerTr;
                            }
                            else if (1f <= dist && dist <= 3)
                            {
                                if (move_speed > 0)
                                {
                                    move_speed -= 0.1f;
                                }
                                AiCharacter.target = playerTr;
                            }
                            // Rolled once per trace tick, so with the default 0.02 about one dash
                            // per 50 ticks.
                            if (UnityEngine.Random.Range(0f, 1f) < dashAttack_probability)
                            {
                                DashAttack();
                            }
                        }
                        break;
                    case MonsterState.attack:
                        move_speed = 0;
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Grounded"))
                        {
                            if (!isApproachMoving)
                            {
                                StartCoroutine(approachMoving(turn_speed, playerTr, 1f));
                            }
                        }
                        // Attacks only when no side step is running.
                        if (!isApproachMoving)
                        {
                            Attack();
                        }
                        break;
                    // Sets the tired trigger again on every tick while the state lasts.
                    case MonsterState.tired:
                        move_speed = 0;
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Grounded"))
                        {
                            anim.SetInteger("etc_action", 0);
                        }
                        anim.SetTrigger("tired");
                        anim.SetInteger("Attack", 0);
                        break;
                    case MonsterState.wait:
                        move_speed = 0;
                        anim.SetInteger("Attack", 0);
                        anim.SetFloat("Forward", 0f);
                        break;
                }
                yield return null;
            }

        }
        // Resets the movement and attack parameters once the monster dies, so the animator does
        // not keep walking or attacking.
        anim.SetInteger("Attack", 0);
        anim.SetFloat("Forward", 0f);
        anim.SetFloat("Turn", 0f);
    }

   /// <summary>
   /// With a 2.5% chance, starts a side step toward a random point within 5 units of the target on
   /// X and Z. Each 0.2-second tick then has a 20% chance to end the step by turning toward
   /// playerTr and maybe stepping back. The flag is cleared on every path.
   /// </summary>
   public IEnumerator approachMoving(int speed, Vector3 target, float time)
    {
        if (UnityEngine.Random.Range(0f, 1f) < 0.025f)
        {
            isApproachMoving = true;

            Vector3 approachMovingPoint = target + new Vector3(UnityEngine.Random.Range(-5f, 5f), 0f, UnityEngine.Random.Range(-5f, 5f));
            while (!isDie && monsterState != MonsterState.runaway)
            {
                yield return new WaitForSeconds(0.2f);
                if (move_speed < run_speed)
                {
                    move_speed += 0.1f;
                }
                AiCharacter.target = approachMovingPoint;

                if (UnityEngine.Random.Range(0f, 1f) < 0.2f)
                {
                    Turn( 200, playerTr);
                    if (UnityEngine.Random.Range(0f, 1f) < backStep_probability)
                    {
                        anim.SetTrigger("backStep");
                    }
                    Turn(200, playerTr);
                    break;
                }
            }
        }
        isApproachMoving = false;
        yield return null;
    }
    #endregion


    public void Tumbling()
    {
        anim.SetTrigger("tumbling");
    }


    /// <summary>
    /// Turns toward the target and then tries, in order: attack, block, parry, sub-item, and
    /// otherwise tired. In shot mode the spell is fired instead.
    /// </summary>
    public virtual void Attack()
    {

        anim.SetFloat("Forward", 0f);
        Turn(turn_speed, playerTr);

        if (!isShotMode)
        {
            if (current_weapon)
            {
                // A target in its KnockDown state is always attacked, whatever the roll.
                if (UnityEngine.Random.Range(0f, 1f) < attack_probability
                    ||
                    m_view.LookObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("KnockDown"))
                {

                    // A charged hit uses the weapon's special attack, and either kind only fires
                    // while the weapon object is active.
                    if (UnityEngine.Random.Range(0f, 1f) < charge_probability)
                    {
                        anim.SetFloat("charge", 1f);
                        if (current_weapon.activeSelf)
                        {
                            current_weapon.GetComponent<Weapon>().arts_attack();
                        }
                    }
                    else
                    {
                        anim.SetFloat("charge", -1f);
                        anim.SetInteger("Attack", 0);
                        if (current_weapon.activeSelf)
                        {
                            current_weapon.GetComponent<Weapon>().attack();
                        }
                    }
                }
                else if (UnityEngine.Random.Range(0f, 1f) < block_probability)
                {
                    anim.SetTrigger("block");

                }
                else if (UnityEngine.Random.Range(0f, 1f) < parry_probability)
                {
                    if (current_shield)
                    {
                        current_shield.GetComponent<Shield>().Parry();

                    }

                }
                else if (UnityEngine.Random.Range(0f, 1f) < subItem_probability)
                {
                    if (subItem_list.Count > 0 && !isDie)
                    {
                        useSubItem(subItem_list[UnityEngine.Random.Range(0, subItem_list.Count)]);
                    }
                }
                else
                {
                    anim.SetTrigger("tired");
                }
            }
        }
        else
        {
            Shot();
        }

    }

    public virtual void DashAttack()
    {

        if (!isShotMode)
        {
            anim.Play("readyDashAttack");
        }
        else
        {
            Shot();
        }

    }

    /// <summary>
    /// Fires only from the Grounded state and expects the active object to carry a Spell component.
    /// </summary>
    public virtual void Shot()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Grounded"))
        {

            anim.SetFloat("Forward", 0f);

            if (current_weapon)
            {
                current_weapon.GetComponent<Spell>().shot();
            }
        }


    }

    /// <summary>
    /// Copies HP and equipment from a Player. It widens the trace range to 100 and lowers the
    /// attack and charge chances.
    /// </summary>
    public void setChangeMonster(Player p)
    {
        this.max_hp = p.max_hp;
        this.current_hp = this.max_hp;
        this.current_weapon = p.current_rightHand_weapon.gameObject;
        this.weapon = p.current_rightHand_weapon.gameObject;
        spell = p.current_subWeapon_item.gameObject;
        this.traceDist = 100;
        this.attack_probability = 0.2f;
        this.charge_probability = 0.1f;
    }

    /// <summary>
    /// Turns the forward axis toward the direction from the target to the monster, by at most speed
    /// times deltaTime radians per call. Only the yaw is applied, so pitch and roll are kept.
    /// Example: speed 2 with a 0.02-second frame turns at most 0.04 radians.
    /// </summary>
    public void Turn(int speed, Vector3 target)
    {
        Vector3 lookAtPos = target;
        Vector3 lookDirection = lookAtPos - transform.position;

        // 徐々に回転
        float step = speed * Time.deltaTime;
        Vector3 newDir = Vector3.RotateTowards(transform.forward, -lookDirection, step, 0.0f);

        // 回転情報を反映
        Quaternion q = Quaternion.LookRotation(newDir);
        transform.rotation = Quaternion.Euler(
            transform.eulerAngles.x, q.eulerAngles.y,
            transform.eulerAngles.z);
    }
    /// <summary>
    /// Within 15 units, aims the head at a point 5 units above tr. A pitch above 20 degrees is
    /// undone, and the rest pose is restored when yaw strays more than 110 degrees from it. Euler
    /// angles run from 0 to 360, so a slight upward pitch such as 350 also counts as above 20.
    /// </summary>
    public void HeadMove(Transform tr)
    {
        if (!GetComponent<RagDollManager>().on)
        {
            if (Vector3.Distance(this.transform.position, tr.position) < 15f)
            {
                head.transform.LookAt(tr.position + new Vector3(0, 5, 0));
                if (head.transform.rotation.eulerAngles.x > 20)
                {
                    head.transform.Rotate(-head.transform.rotation.eulerAngles.x, 0, 0);
                }
                if (Mathf.Abs((head.transform.localRotation.eulerAngles.y) - defHeadRot.eulerAngles.y) > 110)
                {
                    head.transform.localRotation = defHeadRot;
                }
                else
                {

                }
            }
            else
            {
                head.transform.localRotation = defHeadRot;
            }
        }
        else
        {
            head.transform.localRotation = defHeadRot;
        }
    }

    /// <summary>
    /// Resets the head to its rest pose every physics step, and drops the headLookAt reference once
    /// that object is inactive.
    /// </summary>
    private void FixedUpdate()
    {
        if (head)
        {
            if (headLookAt)
            {
                if (headLookAt.gameObject.activeSelf)
                {
                    head.transform.localRotation = defHeadRot;
                }
                else
                {
                    headLookAt = null;
                    head.transform.localRotation = defHeadRot;
                    Debug.Log("headLookAt:" + (head.transform.localRotation.eulerAngles.y) + "," + defHeadRot.eulerAngles.y + "," + (head.transform.localRotation.eulerAngles.y - defHeadRot.eulerAngles.y));
                }
            }
            else
            {
                head.transform.localRotation = defHeadRot;
            }
        }

    }

}
