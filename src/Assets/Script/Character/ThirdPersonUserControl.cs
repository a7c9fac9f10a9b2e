/*
 * Turns player input into camera-relative movement, attacks, charge attacks, item drops and
 * partner interactions for a ThirdPersonCharacter, and also takes incoming damage. Update reads
 * button presses while time is running and passes them to Action. FixedUpdate reads the movement
 * axes and scales them for walking or for the gun camera. It then hands them, with the latched
 * jump flag, to ThirdPersonCharacter.Move and tracks fall time to pick a ragdoll stun or death on
 * landing. DeductPoints applies shield blocks, elemental bonus damage and status-effect coroutines
 * before lowering HP through Player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof (ThirdPersonCharacter))]
public class ThirdPersonUserControl : MonoBehaviour
{
    private ThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
    private Transform m_Cam;                  // A reference to the main camera in the scenes transform
    private Vector3 m_CamForward;             // The current forward direction of the camera
    private Vector3 m_Move;                   // the world-relative desired move direction, calculated from the camForward and user input.
    /// <summary>
    /// Latched in Update so a press made on a frame with no physics step is not lost; FixedUpdate
    /// clears it after passing it to Move.
    /// </summary>
    public bool m_Jump;
    public GameObject action_ui;
    /// <summary>
    /// When false, Update skips Action and FixedUpdate zeroes movement and jump; it also gates the
    /// landing camera reset and fall-time tracking.
    /// </summary>
    public bool actionEnable;
    public ParticleSystem damageEffect; // 맞았을때 피격지점 보여주는 파티클
   
    Player player; // 플레이어 클래스
    Animator m_Animator;
    /// <summary>
    /// Counts seconds of charge, since Action adds Time.deltaTime per Update; reaching 1.5 fires
    /// the arts attack.
    /// </summary>
    float charge_power;// 활 차지 파워
    public Transform holdTr;

    /// <summary>
    /// Grows only while airborne, not hanging and moving downward; its value on landing chooses the
    /// stun length, and past 2.1 seconds the player dies mid-air.
    /// </summary>
    float fallTime; // 낙하시간 체크
    AudioSource tmp_jump_audio; // 낙하시 점프 높이 중첩 방지를 위해 임시로 담아두는 점프사운드 오디오 변수
    /// <summary>
    /// Holds the last y seen while falling so that an unchanged height on the next step can be
    /// detected.
    /// </summary>
    float tmp_y; // 캐릭터 간혹 벽 안으로 파고드는데 그 현상 방지하기 위한 변수

    bool changeWeapon; // 무기 변경 플래그 (Fire6 떼면 해제)
    /// <summary>
    /// When true, lightning hits skip the weaponProperty_damage bonus, but the lightning hit effect
    /// still spawns.
    /// </summary>
    public bool lightning_resistance;
    public bool fire_resistance;
    private void Start()
    {
        m_Animator = GetComponent<Animator>();
        // get the transform of the main camera
        if (Camera.main != null)
        {
            m_Cam = Camera.main.transform;
        }
        else
        {
            Debug.LogWarning(
                "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.", gameObject);
            // we use world-relative controls in this case, which may not be what the user wants, but hey, we warned them!
        }

        // get the third person character ( this should never be null due to require component )
        m_Character = GetComponent<ThirdPersonCharacter>();
        player = GetComponent<Player>();
    }


    private void Update()
    {
        // The main camera may appear after Start, so the lookup is retried each frame until it
        // succeeds.
        if (m_Cam == null)
        {
            if (Camera.main != null)
                m_Cam = Camera.main.transform;
        }

        // 버튼은 프레임마다 읽는다 (물리 스텝이 없는 프레임에도). 시간이 멈춘 동안은 읽지 않는다
        if (Time.timeScale > 0)
        {
            // GetButtonDown is true only on the frame of the press, so these edges are read here
            // in Update and handed to Action rather than read in FixedUpdate.
            bool x = CrossPlatformInputManager.GetButtonDown("Fire1"); // 무기 기본 Attack
            bool c = CrossPlatformInputManager.GetButtonDown("Fire2"); // 회피
            bool z = CrossPlatformInputManager.GetButtonDown("Fire3"); // 무기 버리기
            // Assigned only while false, so a press stays latched across several Updates until the
            // next FixedUpdate uses it.
            if (!m_Jump)
                m_Jump = CrossPlatformInputManager.GetButtonDown("Jump");
            if (actionEnable)
                Action(x,c,z);
        }
    }


    // Fixed update is called in sync with physics
    private void FixedUpdate()
    {
        // read inputs

        float h = CrossPlatformInputManager.GetAxis("Horizontal");
        float v = CrossPlatformInputManager.GetAxis("Vertical");

        // Jump is cleared too, so a press latched before control was disabled is not used
        // afterwards.
        if (!actionEnable)
        {
            h = 0;
            v = 0;
            m_Jump = false;
        }
        // In gun-camera aiming mode forward input is dropped here, and the remaining movement is
        // scaled down further below.
        if (ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().gunCam)
            v = 0;
        // C는 달리기 shift는 걷기
        bool running = Input.GetKey(KeyCode.C); 
        if (m_Cam != null)
        {
            // Scaling by (1,0,1) removes the vertical part so a camera looking down does not slow
            // the character; forward (0,-0.6,0.8) becomes (0,0,0.8) and normalizes to (0,0,1).
            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized; // 이번에 계산된 카메라가 바라보는 방향
            m_Move = v * m_CamForward + h * m_Cam.right;
        }
        else
        {
            // Without a camera the axes map straight onto world forward and right.
            m_Move = v * Vector3.forward + h * Vector3.right;
        }

        // Key Input
        if (Input.GetKey(KeyCode.LeftShift))
        {
            // Shift halves the move vector; full diagonal input of length about 1.41 becomes about
            // 0.71.
            m_Move *= 0.5f;
        }

        if (ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().gunCam)
        {
            // While aiming, movement shrinks to 0.0001 of its size and extraTurnSpeed drops to
            // 0.1; it goes back to 1 when the gun camera is off.
            m_Move *= 0.0001f;
            m_Character.extraTurnSpeed = 0.1f;
        }
        else
        {
            m_Character.extraTurnSpeed = 1f;
        }

        m_Character.Move(m_Move, running, m_Jump);



        // Cleared after Move so one press gives one jump.
        m_Jump = false;

        // 착지했을때 초기화 해줌
        if (GetComponent<ThirdPersonCharacter>().m_IsGrounded)
        {
            // On landing with control enabled, the follow camera's fixed-update mode is switched
            // off.
            if (actionEnable)
                ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().isFixedUpdate = false;
    
            // Landing outcomes are judged only when a collision is recorded, and fallTime is reset
            // only inside this block. Ranges: up to 0.5 s nothing happens; (0.5,0.7] stuns 0.1 s;
            // (0.7,0.8] stuns 1 s; (0.8,2.0] stuns 2 s with the high landing effect; above 2.0
            // stuns 5 s and kills. For example, fallTime 0.75 gives RagDollTimer(1.0) plus the low
            // landing effect on concrete.
            if (GetComponent<ThirdPersonCharacter>().m_collision != null)
            {
                // 높낮이에 따라 기절시간이 바뀜 
                if (fallTime > 0.5f && fallTime <= 0.7f)
                {
                    GetComponent<RagDollManager>().RagDollTimer(0.1f);
                    if (GetComponent<ThirdPersonCharacter>().m_collision.other.tag == "concrete")
                    {
                        ParticleSystem tmp_effect = Instantiate(ManagerClass.Instance.playerUi.GetComponent<UI>().low_landingEffect);
                        tmp_effect.transform.position = transform.position;
                        tmp_effect.GetComponent<MyParticle>().play_end_destory = true;
                    }
                }
                else if (fallTime > 0.7f && fallTime <= 0.8f)
                {
                    GetComponent<RagDollManager>().RagDollTimer(1.0f);
                    if (GetComponent<ThirdPersonCharacter>().m_collision.other.tag == "concrete")
                    {
                        ParticleSystem tmp_effect = Instantiate(ManagerClass.Instance.playerUi.GetComponent<UI>().low_landingEffect);
                        tmp_effect.transform.position = transform.position;
                        tmp_effect.GetComponent<MyParticle>().play_end_destory = true;
                    }
                }
                else if (fallTime > 0.8f && fallTime <= 2.0f)
                {
                    GetComponent<RagDollManager>().RagDollTimer(2.0f);
                    if (GetComponent<ThirdPersonCharacter>().m_collision.other.tag == "concrete")
                    {
                        ParticleSystem tmp_effect = Instantiate(ManagerClass.Instance.playerUi.GetComponent<UI>().high_landingEffect);
                        tmp_effect.transform.position = transform.position;
                        tmp_effect.GetComponent<MyParticle>().play_end_destory = true;
                    }
                }
                else if (fallTime > 2.0f)
                {
                    // 많이 높은 곳에서 떨어졌다가 착지하면 기절 후 사망 처리
                    GetComponent<RagDollManager>().RagDollTimer(5.0f);
                    player.IsDead = true;
                }


                // Resetting fallTime starts the next fall from zero, and clearing tmp_jump_audio
                // lets the next takeoff play a jump sound again.
                fallTime = 0;
                tmp_jump_audio = null;
            }
        }
        // 착지 상태가 아닐때 셋팅
        else
        {
            // A state tagged "hang" resets fallTime, so time spent hanging never counts as
            // falling.
            if (!m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("hang") && actionEnable)
            {
                if (GetComponent<Rigidbody>().velocity.y < 0.0f)
                {
                    // Only downward velocity adds time, so the rising part of a jump does not
                    // count.
                    fallTime += Time.deltaTime;
                }
                // Death is set while still in the air once the fall passes 2.1 s, without waiting
                // for a landing.
                if (fallTime > 2.1f)
                {
                    player.IsDead = true;

                }

                // Plays one jump sound at the start of the airborne phase. The non-null
                // tmp_jump_audio blocks repeats until landing clears it. Random.Range(0, 2) on
                // ints gives index 0 or 1.
                if (fallTime < 0.01f && tmp_jump_audio == null)
                {
                    tmp_jump_audio = ManagerClass.Instance.playerUi.GetComponent<UI>().jumpSound[UnityEngine.Random.Range(0, 2)];
                    tmp_jump_audio.transform.position = transform.position;
                    tmp_jump_audio.Play();
                }
                // During a fall an unchanged height is taken as being stuck in geometry, and a
                // backward force of 10000 is applied; otherwise the new height is stored for the
                // next step.
                if (fallTime > 0)
                {
                    // 낙하 중 높이가 변하지 않으면 끼인 것으로 보고 뒤쪽으로 힘을 가함
                    if (transform.position.y == tmp_y)
                    {
                        Vector3 f_direction = -transform.forward * 10000;
                        GetComponent<Rigidbody>().AddForce(f_direction);
                    }
                    else
                        tmp_y = transform.position.y;
                }
            }
            else
                fallTime = 0;

           
        }
      
       


    }
    /// <summary>
    /// Called by name through Invoke from Action after the call animation starts.
    /// </summary>
    void Call()
    {
        StartCoroutine(LoopCall());
     
    }
    IEnumerator LoopCall()
    {
        // Calls PlayerCall ten times at 0.1 s intervals, about one second of summons toward this
        // transform.
        for (int i = 0; i < 10; i++)
        {
            ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.PlayerCall(this.transform);

            yield return new WaitForSeconds(0.1f);
        }

        yield return null;
    }
    public void Action(bool x, bool c, bool z)
    { // 버튼 액션 여과 손에 무기 있으면 무기 사용가능 아니면 유리한 상호작용
        // Weapon use applies only when the right-hand weapon or the sub-weapon is active.
        if (player.current_rightHand_weapon.gameObject.activeSelf || player.current_subWeapon_item.gameObject.activeSelf)
        { 
            if (player.current_rightHand_weapon.gameObject.activeSelf)
            {
                // An attack press takes priority over any charge handling on the same frame.
                if (x)
                    player.current_rightHand_weapon.GetComponent<Weapon>().attack();
                else if (CrossPlatformInputManager.GetButtonUp("Fire4") || charge_power >= 1.5f)
                {
                    if (charge_power >= 1.5f)
                    {
                        player.current_rightHand_weapon.GetComponent<Weapon>().arts_attack();
                    }
                    charge_power = 0.0f;
                    m_Animator.SetFloat("charge", -1);
                }
                else if (CrossPlatformInputManager.GetButtonDown("Fire4") || (charge_power > 0.0f && charge_power < 1.5f))
                {
                    charge_power += Time.deltaTime;

                    m_Animator.SetFloat("charge", charge_power);
                    player.current_rightHand_weapon.GetComponent<Weapon>().chargeEffect(charge_power);

                }
                else
                {
                    // With no charge in progress, -1 is sent to both the weapon effect and the
                    // animator as the idle value.
                    player.current_rightHand_weapon.GetComponent<Weapon>().chargeEffect(-1);
                    m_Animator.SetFloat("charge", -1);
                }
            }
            // The slingshot reads Fire1 directly rather than x: the rope is pulled on press and
            // released on release.
            if (player.current_subWeapon_item.gameObject.activeSelf)
            {
                if (CrossPlatformInputManager.GetButtonDown("Fire1"))
                {
                    player.current_subWeapon_item.GetComponent<SlingShot>().PullRope();
                }
                if (CrossPlatformInputManager.GetButtonUp("Fire1"))
                {
                    player.current_subWeapon_item.GetComponent<SlingShot>().ReleaseRope();
                }
            }


        }


            // 회피
            if (c && !player.current_shield.gameObject.activeSelf && !player.current_subWeapon_item.gameObject.activeSelf)
                m_Animator.SetTrigger("tumbling");
     
        if (CrossPlatformInputManager.GetButtonUp("Fire6"))
            changeWeapon = false;




        // Resets the Attack integer outside the Grounded, charge and shotReady states when no
        // attack was pressed this frame.
        if (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Grounded"))
        {

            if (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("charge"))
            {
                if (!m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("shotReady") && !x)
                    m_Animator.SetInteger("Attack", 0);


            }
        }

        // Releasing Fire3 drops at most one item, checked in order: shield, then right-hand
        // weapon, then sub-weapon. With empty hands it drives partner interactions instead.
        if (player.current_shield.gameObject.activeSelf)
        { // 손에 방패 들고 있을때 액션

            // 들고 있는 방패 버림
            if (CrossPlatformInputManager.GetButtonUp("Fire3"))
            {
                player.DropShield();
            }

        }

        else if (player.current_rightHand_weapon.gameObject.activeSelf)
        {
            // 들고 있는 무기 버림
            if (CrossPlatformInputManager.GetButtonUp("Fire3"))
            {
                player.DropRightHandItem();
            }


        }


        else if (player.current_subWeapon_item.gameObject.activeSelf)
        {
            // 들고 있는 무기 버림
            if (CrossPlatformInputManager.GetButtonUp("Fire3"))
            {
                player.current_subWeapon_item.GetComponent<SlingShot>().Drop();
            }


        }
        else
        { // 손이 비어있을 때는 파트너 호출 줍기

            // Within 5 units the partner can be held or released; farther away, releasing Fire3
            // calls her.
            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc)
            {
                if (Vector3.Distance(ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.transform.position, transform.position) < 5)
                {

                    // While onRestrictionNecklace is set, no hold or release input is handled at
                    // close range.
                    if (!ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.onRestrictionNecklace)
                    {
                        // In GroundedNonbattle, pressing Fire3 holds the partner and releasing it
                        // lets go.
                        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("GroundedNonbattle"))
                        {
                            if (CrossPlatformInputManager.GetButtonDown("Fire3"))
                            {
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.PlayerHold();
                            }
                            if (CrossPlatformInputManager.GetButtonUp("Fire3"))
                            {
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.Release();
                            }
                        }
                        else
                        {
                            // A knockdown forces a release so the partner is not held while the
                            // player is down.
                            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("KnockDown"))
                            {
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.Release();
                            }

                            if (CrossPlatformInputManager.GetButtonUp("Fire3") && ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.isHold)
                            {
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.Release();
                            }


                            // When not holding, the nonBattle trigger is set until the animator
                            // reaches GroundedNonbattle, then reset so it does not fire again
                            // later.
                            if (!ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.isHold)
                            {
                                if (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("GroundedNonbattle"))
                                    m_Animator.SetTrigger("nonBattle");
                                else
                                    m_Animator.ResetTrigger("nonBattle");
                            }




                        }
                    }

                }
                else
                {
                    if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("GroundedNonbattle"))
                    {
                        if (CrossPlatformInputManager.GetButtonUp("Fire3"))
                        {
                            // Call is delayed by a random 0.3 to 0.5 s. Turn with speed 1000
                            // allows about 16.7 radians at 60 fps, more than half a turn, so the
                            // character faces the partner in one step.
                            Invoke("Call", UnityEngine.Random.Range(0.3f, 0.5f));
                            Turn(1000, ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.transform.position);
                            float tmp_random_number = UnityEngine.Random.Range(0f, 4f);
                            m_Animator.SetTrigger("call");
                            // A random float in [0,4) goes to call_number alongside the call
                            // trigger; the call sound index is 0, 1 or 2.
                            m_Animator.SetFloat("call_number", tmp_random_number);
                            AudioSource t_audio = ManagerClass.Instance.playerUi.GetComponent<UI>().callSound[UnityEngine.Random.Range(0, 3)];
                            t_audio.transform.position = transform.position;
                            t_audio.Play();
                        }
                    }

                    if (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("GroundedNonbattle"))
                        m_Animator.SetTrigger("nonBattle");
                    else
                        m_Animator.ResetTrigger("nonBattle");

                }
            }
        }

    }
    /// <summary>
    /// After 0.5 s, applies ten ticks of 15 damage one second apart, 150 in total. Each tick goes
    /// through DeductPoints, so invincibility, active ragdoll and shield blocks also stop ticks.
    /// </summary>
    IEnumerator abnormalStateBurn()
    {
        yield return new WaitForSeconds(0.5f);
        ManagerClass.Instance.playerUi.GetComponent<UI>().CreateBurnEffect(this.gameObject);
        for (int i = 0; i < 10; i++)
        {
            Weapon w = new Weapon();
            w.damage = 15;
            DeductPoints(w);
            yield return new WaitForSeconds(1f);
        }

        yield return null;
    }
    /// <summary>
    /// After 0.5 s, applies ten ticks of 5 damage two seconds apart, 50 over about 20 s.
    /// </summary>
    IEnumerator abnormalStatePoison()
    {
        yield return new WaitForSeconds(0.5f);
        ManagerClass.Instance.playerUi.GetComponent<UI>().CreatePoisonEffect(this.gameObject);
        for (int i = 0; i < 10; i++)
        {
            Weapon w = new Weapon();
            w.damage = 5;
            DeductPoints(w);
            yield return new WaitForSeconds(2f);
        }

        yield return null;
    }
    /// <summary>
    /// Plays Tired2 with the net effect, waits twenty one-second steps, then switches to Tired.
    /// </summary>
    IEnumerator abnormalStateParalysis()
    {
        yield return new WaitForSeconds(0.5f);
        m_Animator.Play("Tired2");
        ManagerClass.Instance.playerUi.GetComponent<UI>().CreateNetEffect(this.gameObject);
        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(1f);
        }
        m_Animator.Play("Tired");

        yield return null;
    }
    /// <summary>
    /// Plays Tired2 and shows BlackOut text every 2 s ten times, about 20 s, before switching to
    /// Tired.
    /// </summary>
    IEnumerator abnormalStateBlack_out()
    {
        yield return new WaitForSeconds(0.5f);
        m_Animator.Play("Tired2");
        for (int i = 0; i < 10; i++)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().CreateStateText("BlackOut", transform.position);
            yield return new WaitForSeconds(2f);
        }
        m_Animator.Play("Tired");

        yield return null;
    }
    /// <summary>
    /// Replays the fear animation and shows Noise text five times, one second apart.
    /// </summary>
    IEnumerator abnormalStateNoise()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 5; i++)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().CreateStateText("Noise", transform.position);
            m_Animator.Play("fear");
            yield return new WaitForSeconds(1f);
        }

        yield return null;
    }
    public void DeductPoints(Weapon w)
    {
        // void : 상대방 공격으로 HP 차감
        Animator t_anim = m_Character.getAnimator();
        // Any hit, status ticks included, is ignored while invincible or while the ragdoll is on.
        if (GetComponent<RagDollManager>().Invincibility || GetComponent<RagDollManager>().on)
        {
            return;
        }

        //방패로 막아 냈을경우 
        if (player.current_shield && player.current_shield.GetComponent<Shield>().isBlock(w))
        {
            Debug.Log("block");
            if (w.player)
            {
                w.BlockAttack(w);
                StartCoroutine(GetComponent<ThirdPersonCharacter>().AttackExplosionForce(w.coll_obj, w.hitPosition, 0.2f, 0.1f, null, w));
            }
            if (player.consumeStamina(30))
            {
                return;
            }
            t_anim.Play("Tired");
         
        }

        // A player already at 0 HP takes no further processing.
        if (player.current_hp == 0)
        {
            return;
        }

       
        float calc_damage = w.damage;
        float tmp_received_weaponForce; // 내 몸이 받는 힘
        // With weapon_force 40, this body receives 10 and the explosion strength is 40.
        float tmp_explosion_force = 1 * w.weapon_force; // 상대가 얼만큼 날라가는지
        tmp_received_weaponForce = w.weapon_force * 0.25f;
        // 무기 속성
        switch (w.weaponProperty)
        {
            case Weapon.WeaponProperty.none:
                {
                    break;
                }

            // Lightning and fire spawn their hit effect one unit above the character and add
            // weaponProperty_damage unless the matching resistance is set.
            case Weapon.WeaponProperty.lightning: // 번개
                {
                    ParticleSystem tmp_lightning = Instantiate(w.lightningHitEffect);
                    tmp_lightning.transform.position = transform.position + new Vector3(0, 1, 0);
                    tmp_lightning.GetComponent<MyParticle>().play_end_destory = true;
                    tmp_lightning.GetComponent<FlashEffect>().destory = true;
                    if (!lightning_resistance)
                        calc_damage += w.weaponProperty_damage;
                    break;
                }
            case Weapon.WeaponProperty.fire: // 화염
                {
                    ParticleSystem tmp_fire = Instantiate(w.fireHitEffect);
                    tmp_fire.transform.position = transform.position + new Vector3(0, 1, 0);
                    tmp_fire.GetComponent<MyParticle>().play_end_destory = true;
                    tmp_fire.GetComponent<FlashEffect>().destory = true;
                    if (!fire_resistance)
                        calc_damage += w.weaponProperty_damage;
                    break;
                }
            // Status cases add no immediate damage. They stop and restart their coroutine by name,
            // so a repeated hit restarts the effect instead of running a second copy.
            case Weapon.WeaponProperty.burn: //화상
                {
                    StopCoroutine("abnormalStateBurn");
                    StartCoroutine("abnormalStateBurn");
                    break;
                }
            case Weapon.WeaponProperty.black_out: //블랙아웃
                {
                    StopCoroutine("abnormalStateBlack_out");
                    StartCoroutine("abnormalStateBlack_out");
                    break;
                }
            case Weapon.WeaponProperty.poison: //중독
                {
                    StopCoroutine("abnormalStatePoison");
                    StartCoroutine("abnormalStatePoison");
                    break;
                }
            case Weapon.WeaponProperty.paralysis: //마비
                {
                    StopCoroutine("abnormalStateParalysis");
                    StartCoroutine("abnormalStateParalysis");
                    break;
                }
            case Weapon.WeaponProperty.noise: //공포
                {
                    StopCoroutine("abnormalStateNoise");
                    StartCoroutine("abnormalStateNoise");
                    break;
                }
        }
        if (player.current_hp > 0)
        {
            //무기 어택 스타일 
            if (w.getAttackStyle() == Weapon.AttackStyle.block) // 충돌 패링
            {

            }
            else if (w.getAttackStyle() == Weapon.AttackStyle.normal) // 기본
            {

            }
            else if (w.getAttackStyle() == Weapon.AttackStyle.collision) // 충돌
            {
            }
            else if (w.getAttackStyle() == Weapon.AttackStyle.dash_attack)
            {
                // Only dash attacks change damage: 20 base plus 10 fire gives 30, which becomes
                // 45.
                calc_damage *= 1.5f;
            }
            else if (w.getAttackStyle() == Weapon.AttackStyle.collision2)
            {
            }
            if (calc_damage > 0)
            {
                // The hit particle is placed at the attacker's collider, faces the hit point, and
                // is passed to the knockback coroutine, which applies both forces.
                if (w.coll_obj)
                {
                    ParticleSystem pp = Instantiate(damageEffect);
                    pp.transform.position = w.coll_obj.transform.position;
                    pp.gameObject.transform.LookAt(w.hitPosition);
                    pp.GetComponent<MyParticle>().play_end_destory = true;
                    pp.Play();
                    StartCoroutine(GetComponent<ThirdPersonCharacter>().AttackExplosionForce(w.coll_obj, w.hitPosition, tmp_received_weaponForce, tmp_explosion_force, pp, w));
                }
            }
            player.damage(calc_damage);
        }

        if (player.current_hp <= 0)
        {
            // Picks death animation 1 or 2 with even odds.
            float random_number = UnityEngine.Random.Range(0f, 1f);
            if (random_number > 0.5f)
            {
                t_anim.SetInteger("Dead", 1);
            }
            else
            {
                t_anim.SetInteger("Dead", 2);
            }
            player.IsDead = true;
            StopCoroutine("generatorPropertyDamage");
            // When this object also has a Monster component, its AI, NavMeshAgent and Monster
            // components are removed on death.
            if (GetComponent<Monster>())
            {
                Destroy(gameObject.GetComponent<AICharacterControl>());
                Destroy(gameObject.GetComponent<NavMeshAgent>());
                Destroy(gameObject.GetComponent<Monster>());
            }
        }
    }
    /// <summary>
    /// When partsList is set, the particle follows the weapon at its box collider centre for 0.3 s
    /// and is then detached into the world.
    /// </summary>
    IEnumerator CreateDamageEffect(ParticleSystem ps, Weapon w)
    {
        if (w.partsList != null)
        {
            ps.transform.SetParent(w.transform);
            ps.transform.localPosition = w.GetComponent<BoxCollider>().center;
        }
        yield return new WaitForSeconds(0.3f);
        ps.transform.SetParent(null);

        yield return null;
    }
    /// <summary>
    /// Turns the ragdoll on and gives every child rigidbody an impulse of explosionForce × 10
    /// within radius 5. It then waits 0.5 s plus RagDollDelayTime and polls every 0.5 s until
    /// grounded, clearing the ragdoll unless the player died.
    /// </summary>
    IEnumerator AttackExplosionForce(GameObject parent_obj, GameObject body, Vector3 hit, float RagDollDelayTime, float explosionForce, ParticleSystem ps, Weapon w)
    {
        GetComponent<RagDollManager>().on = true;
        StartCoroutine(CreateDamageEffect(ps, w));
        yield return new WaitForSeconds(0.01f);
        if (body.GetComponent<Rigidbody>())
        {

            foreach (var ragdollPart in gameObject.GetComponentsInChildren<Rigidbody>())
            {
                ragdollPart.GetComponent<Rigidbody>().AddExplosionForce(explosionForce * 10, hit, 5, 0.01f, ForceMode.Impulse);
            }
        }
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(RagDollDelayTime);
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (GetComponent<ThirdPersonCharacter>().m_IsGrounded)
                break;
        }
        if (!player.IsDead)
            GetComponent<RagDollManager>().on = false;
        yield return null;
    }
    /// <summary>
    /// Restores full HP and clears both the dead flag and the ragdoll state.
    /// </summary>
    public void revival()
    {
        player.current_hp = player.max_hp;
        player.IsDead = false;
        GetComponent<RagDollManager>().on = false;
    }

    /// <summary>
    /// 타겟을 향해 제자리 회전하는 함수
    /// </summary>
    /// <param name="speed">회전 속도</param>
    /// <param name="target">타겟 위치</param>
    public void Turn(int speed, Vector3 target)
    {
        // 현재 위치에서 목표 위치를 바라보는 방향벡터
        Vector3 targetDir = target - transform.position;

        // 최고속도(?) 회전값. 즉 퀵턴시의 회전각도.
        float maxRadiansDelta = speed * Time.deltaTime;

        // maxRadiansDelta만큼 회전했을때의 전방 단위벡터.
        Vector3 newForward = Vector3.RotateTowards(transform.forward, targetDir, maxRadiansDelta, 0.0f);

        // 위 전방 벡터를 타겟의 월드 좌표계로 변환 후 쿼터니언으로 변환.
        Quaternion newRotation = Quaternion.LookRotation(newForward);

        // 타겟의 y축 회전값을 변환한 쿼터니언에 적용. 
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, newRotation.eulerAngles.y, transform.eulerAngles.z);
    }
}
