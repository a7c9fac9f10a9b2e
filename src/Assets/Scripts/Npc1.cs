/*
 * A companion NPC steers each physics step toward MovePosition, keeps HP, MP and fly-point pools,
 * and ties itself to the player through call, hold and flight sequences. FixedUpdate is the hub.
 * It plays wing sounds, starts breath effects when fly points fall below 90%, drains MP, then
 * branches on ignore, isHold and isFly to wander, follow the player's holdTr, or keep the player
 * in the jump animation. Outside callers use PlayerCall and PlayerHold to set the target and the
 * hold flag; Release and ChangeBigWing reset them. move2 runs for the object's lifetime and
 * refreshes subPos, an offset that move adds to every target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;

public class Npc1 : MonoBehaviour
{
    public float max_hp;
    public float current_hp;
    public float max_mp;
    public float current_mp;
    public float MaxFlyPoint;
    public float currentFlypoint;
    public float cureHp;
    public Quest quest;
    public Animator anim;
    public GameObject wingObj;
    public Animator wing_anim;
    public float wing_anim_speed = 1.0f;
    public bool isFly = false;
    public bool isLight = false;
    public ParticleSystem cureEffect;
    public List<AutoLauncher> weaponList;

    /// <summary>
    /// Four slots, but Start fills only indices 0 and 1, and WingSound picks only from those two.
    /// </summary>
    AudioSource[] wingSounds = new AudioSource[4];
    public GameObject explosion;
    public Vector3 MovePosition = new Vector3();
    public ParticleSystem defSwordEffect;
    public ParticleSystem instance_swordEffect;
    public bool isDie = false;
    public CaptureLight captureLight;
    public bool onRestrictionNecklace = false;
    public bool isHold = false;
    public Transform hand;
    public GameObject head;
    public Transform view;
    Quaternion defRot;
    public GameObject onNecklace;
    public GameObject offNecklace;
    public ControlCap controlCap;
    /// <summary>
    /// When set, FixedUpdate only moves to MovePosition and faces lookAtTr, skipping all hold and
    /// flight logic, and PlayerCall returns at once.
    /// </summary>
    public bool ignore;
    AudioSource tmp_wing_audio;
    /// <summary>
    /// Recorded in Start and again when PlayerCall accepts a call; FixedUpdate compares its y with
    /// the current y to measure how far the NPC has dropped.
    /// </summary>
    public Vector3 originPos;
    /// <summary>
    /// Random offset written by move2 and added to every target in move, so the NPC jitters around
    /// its goal instead of stopping on it.
    /// </summary>
    Vector3 subPos = new Vector3(0,0,0);
    /// <summary>
    /// Used by move as speed in units per second; it grows by 4 per second while travelling and is
    /// set to 0 on arrival, and PlayerCall only acts when it is exactly 0.
    /// </summary>
    public float acceleration = 1.0f;
    /// <summary>
    /// Set while a RandomMove coroutine runs so FixedUpdate never starts a second one.
    /// </summary>
    bool randomMove;
    bool slowMotionTime;
    public Transform lookAtTr;
    /// <summary>
    /// Set when a breath effect starts and cleared by breathOff through Invoke, so effects are
    /// spaced out.
    /// </summary>
    bool isBreath;
    /// <summary>
    /// Rest point that RandomMove wanders around and returns to.
    /// </summary>
    public Vector3 save_pos;

    /// <summary>
    /// Rotation saved by ChangeBigWing(true) and restored by ChangeBigWing(false).
    /// </summary>
    Quaternion rotTmp;
    Vector3 wingTmpScale;

    /// <summary>
    /// Deducts only when enough fly points remain; otherwise the pool is untouched and false is
    /// returned.
    /// </summary>
    public bool consumeFlyPoint(float fp)
    {
        if (currentFlypoint >= fp)
        {
            currentFlypoint -= fp;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Unlike consumeFlyPoint, a failed request empties the pool: with 5 MP and a request of 20,
    /// current_mp becomes 0 and false is returned.
    /// </summary>
    public bool consumeMp(float mp)
    {
        if (current_mp >= mp)
        {
            current_mp -= mp;
            return true;
        }
        else
        {
            current_mp = 0;
            return false;
        }
    }
    /// <summary>
    /// Negative amounts are ignored, and the result is clamped: with MaxFlyPoint 100, current 90
    /// and fp 15, the pool ends at 100.
    /// </summary>
    public void RecoveryFlyPoint(float fp)
    {
        if (fp < 0)
        {
            return;
        }
        if (MaxFlyPoint > currentFlypoint + fp)
        {
            currentFlypoint += fp;
            Debug.Log("recoveryFp:" + currentFlypoint);
        }
        else
        {
            currentFlypoint = MaxFlyPoint;
            Debug.Log("mx_recoveryFp:" + currentFlypoint);
        }
    }
    /// <summary>
    /// Clamps at max_hp; a negative amount is not rejected and lowers current_hp.
    /// </summary>
    public void RecoveryHp(float hp)
    {
        Debug.Log("recoveryNpc");
        if (max_hp > current_hp + hp)
        {
            current_hp += hp;
        }
        else
        {
            current_hp = max_hp;
        }
    }
    public bool consumeHp(float hp)
    {
        if (current_hp >= hp)
        {
            current_hp -= hp;
            return true;
        }
        else
        {
            return false;
        }
    }
    public void RecoveryMp(float mp)
    {
        if (max_mp > current_mp + mp)
        {
            current_mp += mp;
        }
        else
        {
            current_mp = max_mp;
        }
    }
	/// <summary>
	/// FixedUpdate relies on anim, wing_anim and wingSounds being fetched here; the start position
	/// seeds originPos, MovePosition and save_pos so the NPC begins at rest.
	/// </summary>
	private void Start()
    {
        anim = GetComponent<Animator>();
        wing_anim = wingObj.GetComponent<Animator>();

        originPos = transform.position;
        
        StartCoroutine(move2());
        MovePosition = transform.position;
        save_pos = transform.position;
        // The head is turned 90 degrees about Y before its rotation is stored in defRot.
        head.transform.Rotate(0.0f, 90.0f, 0.0f);
        defRot = head.transform.rotation;

        
        if (wing_anim_speed != 1.0f)
        {
            wing_anim.speed = wing_anim_speed;
        }
        // Copies clip, mixer group, spatial blend and pitch from the first two UI wing sounds into
        // AudioSources added to this object, so the sounds play from the NPC's position.
        for (int i = 0; i < 2; i++)
        {
            wingSounds[i] = gameObject.AddComponent<AudioSource>();
            wingSounds[i].clip = ManagerClass.Instance.playerUi.GetComponent<UI>().wingSound[i].clip;
            wingSounds[i].outputAudioMixerGroup = ManagerClass.Instance.playerUi.GetComponent<UI>().wingSound[i].outputAudioMixerGroup;
            wingSounds[i].spatialBlend = ManagerClass.Instance.playerUi.GetComponent<UI>().wingSound[i].spatialBlend;
            wingSounds[i].pitch = ManagerClass.Instance.playerUi.GetComponent<UI>().wingSound[i].pitch;
            wingSounds[i].playOnAwake = false;
            wingSounds[i].Stop();
        }
    }
    /// <summary>
    /// Starts a random wing clip only when none has been chosen yet or the last one has finished,
    /// so calling this every physics step neither restarts nor overlaps sounds.
    /// </summary>
    void WingSound()
    {
        if(tmp_wing_audio == null)
        {
            tmp_wing_audio = wingSounds[Random.Range(0, 2)];
            tmp_wing_audio.Play();
        }
        else if (!tmp_wing_audio.isPlaying)
        {
            tmp_wing_audio = wingSounds[Random.Range(0, 2)];
            tmp_wing_audio.Play();
        }
    }

    /// <summary>
    /// Casts up to 100 units straight down and moves the target onto the ground hit; does nothing
    /// while flying or isLight.
    /// </summary>
    void MoveGround()
    {
        if(isFly || isLight)
        {
            return;
        }
        RaycastHit hit = new RaycastHit();
        if(Physics.Raycast(transform.position,Vector3.down,out hit, 100))
        {
            MovePosition = hit.point;
        }
    }
    /// <summary>
    /// Picks a point within ±1 on x and z and 0 to 1 above save_pos, waits 0.1–2 s, returns to
    /// save_pos, then waits 2 s before allowing the next wander. Target changes are skipped while
    /// captureLight is set.
    /// </summary>
    IEnumerator RandomMove()
    {
        randomMove = true;
        if (!captureLight)
        {
            MovePosition = save_pos + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(-1.0f, 1.0f));
        }
        yield return new WaitForSeconds(Random.Range(0.1f, 2.0f));
        if (!captureLight)
        {
            MovePosition = save_pos;
        }
        yield return new WaitForSeconds(2.0f);
        randomMove = false;
        yield return null;
    }
    /// <summary>
    /// WaitForSecondsRealtime is needed here: at timeScale 0.1 a scaled 3-second wait would last 30
    /// real seconds.
    /// </summary>
    IEnumerator SlowMotion()
    {
        slowMotionTime = true;
        Time.timeScale = 0.1f;
        yield return new WaitForSecondsRealtime(3.0f);
        slowMotionTime = false;
        Time.timeScale = 1.0f;
        yield return null;
    }
    void breathOff()
    {
        isBreath = false;
    }
    void FixedUpdate()
    {
        // Wing sounds play when not flying, or when flying without skill3 active; breath effects
        // only run while flying.
        if (!isFly)
        {
            WingSound();
        }
        else if(ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.activeSelf)
        {
            if (!isBreath)
            {
                // Fly-point ratio, for example 40/50 = 0.8, which is below 0.9, so a breath plays
                // and breathOff fires after 1–2 s plus 0.8 s.
                float r = currentFlypoint / MaxFlyPoint;
                if (r < 0.9f)
                {
                    ManagerClass.Instance.playerUi.GetComponent<UI>().breath_girl_Effect(transform);
                    isBreath = true;
                    Invoke("breathOff", Random.Range(1.0f, 2.0f) + (currentFlypoint / MaxFlyPoint));
                }
            }
        }
        else
        {
            WingSound();

            if (!isBreath)
            {
                float r = currentFlypoint / MaxFlyPoint;
                if (r < 0.9f)
                {
                    ManagerClass.Instance.playerUi.GetComponent<UI>().breath_girl_Effect(transform);
                    isBreath = true;
                    Invoke("breathOff", Random.Range(1.0f, 2.0f) + (currentFlypoint / MaxFlyPoint));
                }
            }
        }
        // Necklace visuals mirror the flag every step.
        onNecklace.SetActive(onRestrictionNecklace);
        offNecklace.SetActive(!onRestrictionNecklace);
        // Drains 1 MP per second of physics time; once less than a step's worth remains, consumeMp
        // sets it to 0.
        consumeMp(1.0f * Time.deltaTime);
        if (ignore)
        {
            if (Vector3.Distance(MovePosition, transform.position) > 1.0f)
            {
                anim.SetBool("hold", true);
                // At 4 per second, acceleration passes the 2.0 threshold used below after half a
                // second of travel.
                acceleration += 4.0f * Time.deltaTime;
                move(MovePosition);
            }
            else
            {
                Turn(1000, lookAtTr.position);
                anim.SetBool("hold", false);
                wing_anim.SetBool("standFly", true);
                acceleration = 0;
            }
            return;
        }

        if (!isHold)
        {
            if (!isFly)
            {
                if (Vector3.Distance(MovePosition, transform.position) > 1.0f)
                {
                    acceleration += 4.0f * Time.deltaTime;
                    move(MovePosition);
                    // The lift needs every one of these: player within 5 units, shield, right-hand
                    // weapon and sub-weapon item all inactive, an aircraft instance present, and
                    // acceleration above 2.
                    float d = Vector3.Distance(ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position, transform.position);

                    if (d < 5f  && !ManagerClass.Instance.currentGameInfo.currentMap.instance_player.current_shield.gameObject.activeSelf && !ManagerClass.Instance.currentGameInfo.currentMap.instance_player.current_rightHand_weapon.gameObject.activeSelf&& !ManagerClass.Instance.currentGameInfo.currentMap.instance_player.current_subWeapon_item.gameObject.activeSelf && ManagerClass.Instance.currentGameInfo.currentMap.instance_aircraft && acceleration > 2.0f)
                    {

                        // The NPC has dropped more than 3 units below originPos.
                        if ((originPos.y - transform.position.y) > 3.0f)
                        {
                            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("jump") && !isLight)
                            {
                                Debug.Log("acceleration:" + acceleration);
                                if (CrossPlatformInputManager.GetButton("Fire3"))
                                {
                                    // Holding Fire3 during the player's jump grants fly points
                                    // worth twice the drop, so a 4-unit drop gives 8. It then
                                    // activates skill3, switches to big-wing mode and plays the
                                    // hold sound at the player.
                                    RecoveryFlyPoint((originPos.y - transform.position.y) * 2);
                                    Debug.Log("fp" + (originPos.y - transform.position.y) * 2);
                                    ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.SetActive(true);
                                    ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.GetComponent<Skill3>().Use(gameObject);
                                    ChangeBigWing(true);
                                    anim.SetBool("hold", true);
                                    ManagerClass.Instance.playerUi.GetComponent<UI>().holdSound.transform.position = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position;
                                    if (!ManagerClass.Instance.playerUi.GetComponent<UI>().holdSound.isPlaying)
                                    {
                                        ManagerClass.Instance.playerUi.GetComponent<UI>().holdSound.Play();
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Arrived at the target: idle animation, reset speed, start wandering, and
                    // face the player when within 5 units.
                    if (!captureLight)
                    {
                        anim.SetBool("hold", false);
                        wing_anim.SetBool("standFly", true);
                        acceleration = 0;
                        if (!randomMove)
                        {
                            StartCoroutine(RandomMove());
                        }

                        float d = Vector3.Distance(ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position, transform.position);
                        if (d < 5f)
                        {
                            Turn(1000, ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position);
                        }
                    }
                    
                }
            }

            // While flying, the player is forced back into the jump state with Attack cleared
            // whenever it leaves it.
            if (isFly)
            {
                if (!ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("jump"))
                {
                    ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.SetInteger("Attack", 0);
                    ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.Play("jump");
                }
            }
        }
        else
        {
            // Held on the ground: the target follows the player's holdTr each step.
            if (!isFly)
            {
                MovePosition = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.gameObject.GetComponent<ThirdPersonUserControl>().holdTr.position;
                anim.SetBool("hold", true);

                // Keeps firing the hold trigger until the player's animator reaches GroundedHold,
                // then resets it so it cannot fire again later.
                if (!ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("GroundedHold"))
                {
                    ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.SetTrigger("hold");
                }
                else
                {
                    ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.ResetTrigger("hold");
                }

                if (Vector3.Distance(MovePosition, transform.position) > 1.0f)
                {
                    acceleration += 4.0f * Time.deltaTime;
                    move(MovePosition);
                }
                else
                {
                    acceleration = 0.0f;
                }
                // Losing player control ends the hold.
                if (!ManagerClass.Instance.currentGameInfo.currentMap.instance_player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable)
                {
                    Release();
                }

                // Taking off: the player is airborne in GroundedHold with no ground within 6 units
                // below, so the NPC grants 15 fly points, starts skill2 and sets isFly.
                if (!ManagerClass.Instance.currentGameInfo.currentMap.instance_player.gameObject.GetComponent<ThirdPersonCharacter>().m_IsGrounded)
                {
                    if(ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("GroundedHold") && !Physics.Raycast(ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position, Vector3.down,6.0f))
                    {
                        RecoveryFlyPoint(15);
                        ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill2.gameObject.SetActive(true);
                        ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill2.GetComponent<Skill2>().Use();
                        isFly = true;
                    }
                }
            }
            else
            {
                if (!ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("jump"))
                {
                    ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.SetInteger("Attack", 0);
                    ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.Play("jump");
                }
                // Ground within 3 units under the player that has no rigidbody ends skill2, and so
                // does releasing Fire3.
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position, Vector3.down, out hit, 3))
                {
                    if (hit.rigidbody == null)
                    {
                        Debug.Log("gorunded");
                        ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill2.ClearSkill();
                    }

                    
                }

                if (ManagerClass.Instance.GetFixedButtonUp("Fire3"))
                {
                    Debug.Log("gorunded x");
                    ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill2.ClearSkill();
                }
            }
        }
        
    }
    
    /// <summary>
    /// Entry point for the player's call. The distance is measured to a point 3 units above tr. The
    /// NPC only turns and recruits while stationary (acceleration 0). Recruiting also needs
    /// distance over 2, a ray along view.right that hits a Player, no necklace, not flying and no
    /// captureLight. It then targets the point above the player, and save_pos becomes that target
    /// so later wandering centres there.
    /// </summary>
    public void PlayerCall(Transform tr)
    {
        if (ignore)
        {
            return;
        }
        float e = Vector3.Distance(tr.position + new Vector3(0,3,0), transform.position);
        Debug.Log("Player - girl dist:"  + e);
        if (acceleration == 0)
        {
            Turn(1000, tr.position);
            head.transform.LookAt(tr.position + new Vector3(0, 2.0f, 0));
        }
        
        RaycastHit hit = new RaycastHit();
        if (e > 2.0f && acceleration == 0 && Physics.Raycast(view.position, view.right, out hit, 1000))
        {
            if (hit.collider.GetComponentInParent<Player>())
            {
                if (!onRestrictionNecklace && !isFly && !captureLight)
                {
                    anim.SetBool("hold", true);
                    MovePosition = tr.position + new Vector3(0, 3, 0);
                    originPos = transform.position;
                    save_pos = MovePosition;
                    AudioSource tr_audio = ManagerClass.Instance.playerUi.GetComponent<UI>().reactionSound[Random.Range(0, 3)];
                    tr_audio.transform.position = transform.position;
                    tr_audio.Play();
                    ManagerClass.Instance.currentGameInfo.currentMap.CallGirlNpcCam();
                }
            }
        }
        // When the head's pitch reads above 20 degrees after LookAt, it is rotated back by that
        // angle about its x axis.
        if (head.transform.rotation.eulerAngles.x > 20.0f)
        {
            head.transform.Rotate(-head.transform.rotation.eulerAngles.x, 0, 0);
        }
    }
    /// <summary>
    /// Setting isHold switches FixedUpdate to the held branch on the next step; the hold sound is
    /// moved to the player and not restarted if already playing.
    /// </summary>
    public void PlayerHold()
    {
        isHold = true;
        ManagerClass.Instance.playerUi.GetComponent<UI>().holdSound.transform.position = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position;
        if (!ManagerClass.Instance.playerUi.GetComponent<UI>().holdSound.isPlaying)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().holdSound.Play();
        }
    }
    /// <summary>
    /// Pins the target and rest point to the current spot so the NPC stays put, and clears hold and
    /// flight.
    /// </summary>
    public void Release()
    {
        Debug.Log("release");
        MovePosition = transform.position;
        save_pos = transform.position;
        isHold = false;
        isFly = false;

        
        wing_anim.SetBool("standFly5", false);
    }
    /// <summary>
    /// Spawns the explosion prefab here with a 10-damage weapon, the player reference and its
    /// destroy flag set.
    /// </summary>
    void Explosion()
    {
        Weapon w = new Weapon();
        w.damage = 10;
        GameObject explosion_effect = Instantiate(explosion, transform.position, explosion.transform.rotation);
        explosion_effect.GetComponent<Explosion>().player = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.gameObject;
        explosion_effect.GetComponent<Explosion>().destory = true;
        explosion_effect.GetComponent<Explosion>().w = w;
    }
    /// <summary>
    /// When not flying, each loop picks a new offset (x and z within ±0.5, y from -0.5 to 0) and
    /// then waits twice, so the offset changes every 3 s. While flying it only waits, keeping the
    /// last offset.
    /// </summary>
    IEnumerator move2()
    {
        while (true)
        {
            if (!isFly)
            {
                subPos = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 0f), Random.Range(-1.0f, 1.0f)) * 0.5f;
                yield return new WaitForSeconds(1.5f);
            }
                    yield return new WaitForSeconds(1.5f);
        }
    }
    /// <summary>
    /// Beyond 5 units speed rises by 1 per second; closer in it decays by 1 per second down to 1,
    /// then snaps to exactly 1.
    /// </summary>
    void accelerate(float dist1)
    {
        if (dist1 > 5.0f)
        {
            acceleration += 1.0f * Time.deltaTime;
        }
        else if (acceleration > 1.0f)
        {
            acceleration -= 1.0f * Time.deltaTime;
        }
        else
        {
            acceleration = 1.0f;
        }
    }

    /// <summary>
    /// acceleration is the speed in units per second; MoveTowards never overshoots target plus
    /// subPos. A turn rate of 100 makes facing effectively instant.
    /// </summary>
    void move(Vector3 target)
    {
        wing_anim.SetBool("standFly", true);
        float d = acceleration;
        float s = d * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target + subPos, s);
        Turn(100, target + subPos);
    }
    /// <summary>
    /// Shows the action prompt "Talk" 3 units above the NPC.
    /// </summary>
    void updateCurrentItem(Collider other)
    {
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(true);
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.transform.position = transform.position + new Vector3(0, 3, 0);
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.GetComponent<TextMesh>().text = "Talk";
    }
    /// <summary>
    /// Costs 20 MP; if MP is short, consumeMp zeroes it and nothing else happens. Otherwise it
    /// spawns a self-destroying effect 1 unit above the player, plays the cure animation, knocks
    /// the player down and adds recovery HP.
    /// </summary>
    void Cure(float recovery)
    {
        if (consumeMp(20))
        {
            ParticleSystem effect = Instantiate(cureEffect);
            effect.transform.position = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position + new Vector3(0, 1.0f, 0);
            effect.GetComponent<MyParticle>().play_end_destory = true;
            anim.Play("cure");


            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.Play("KnockDown");
            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.plusHp(recovery);
        }
    }
    /// <summary>
    /// Turning on saves the rotation, marks flight and hides every wing renderer. Turning off pins
    /// MovePosition to the current spot so the NPC does not fly back, restores the saved rotation
    /// and shows the wings.
    /// </summary>
    public void ChangeBigWing(bool on)
    {
        if (on)
        {
            rotTmp = transform.rotation;
            isFly = true;
            foreach (Renderer r in wingObj.GetComponentsInChildren<Renderer>())
            {
                r.enabled = false;
            }
        }
        else
        {
            MovePosition = transform.position;
            transform.rotation = rotTmp;
            isFly = false;
            foreach (Renderer r in wingObj.GetComponentsInChildren<Renderer>())
            {
                r.enabled = true;
            }
        }
    }
    /// <summary>
    /// RotateTowards allows speed × deltaTime radians per call; 1000 × 0.02 = 20 rad, more than a
    /// half turn, so large speeds snap at once. Forward is turned toward -tar, pointing away from
    /// the target, and only the resulting yaw is applied while pitch and roll are kept.
    /// </summary>
    public void Turn(int speed, Vector3 target)
    {
        Vector3 tar = target - transform.position;
        float speed2 = speed * Time.deltaTime;
        Vector3 new_tar = Vector3.RotateTowards(transform.forward, -tar, speed2, 0.0f);
        Quaternion quaternion = Quaternion.LookRotation(new_tar);
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, quaternion.eulerAngles.y, transform.eulerAngles.z);
    }
    /// <summary>
    /// Switches the camera to a cinematic follow of this NPC, disables player input and marks the
    /// player dead.
    /// </summary>
    public void Dead()
    {
        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().isCinematic = true;
        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().Player = transform;
        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().target = transform;
        ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl>().actionEnable = false;
        ManagerClass.Instance.currentGameInfo.currentMap.instance_player.IsDead = true;
    }
    /// <summary>
    /// HP is clamped at 0, so with 10 HP and 10 damage it becomes 0 and Dead runs. isDie makes Dead
    /// run only once.
    /// </summary>
    public void DeductPoints(float damage)
    {
        if (current_hp > damage)
        {
            current_hp -= damage;
        }
        else
        {
            current_hp = 0;
        }

        if(current_hp <= 0 && !isDie)
        {
            isDie = true;
            Dead();
        }
    }

    public void Teleport()
    {
        StartCoroutine(TeleportOn());
    }
    /// <summary>
    /// Plays the necklace teleport effect and slow motion, then after 0.1 s moves the player 5
    /// units along this NPC's negative forward axis.
    /// </summary>
    IEnumerator TeleportOn()
    {
        ManagerClass.Instance.currentGameInfo.currentMap.instance_player.necklace.TeleportEffectOn();
        ManagerClass.Instance.playerUi.GetComponent<UI>().SlowMotion(5);
        yield return new WaitForSeconds(0.1f);

        ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position = transform.position + transform.forward * -5;
    }
}
