/*
 * Runs a timed creature cycle from one endless coroutine, move, and picks the branch from which
 * inspector references are set. With no callGirlPos the creature only charges and attacks every 35
 * seconds. With callGirlPos set it also spends 15 seconds pulling instance_girlNpc toward
 * callGirlPos before each attack, and with summon_effectObject set as well it then teleports the
 * player 15 seconds after the attack. move talks to the per-frame code through the callGirl flag,
 * which Update reads, and through the map's blow flag, which move sets when the charge starts and
 * AttackEffect clears afterwards. AttackEffect decides the outcome of each attack, and FixedUpdate
 * keeps the shield and the shared UI audio sources in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

public class CreepOriginal : MonoBehaviour
{
    /// <summary>
    /// Set true by move for the 15 seconds before each charge and set false right after Attack;
    /// Update passes it to CallGirl every frame, so this flag switches the telepathy pull on and
    /// off.
    /// </summary>
    bool callGirl;
    public Transform callGirlPos;
    public GameObject attackEffect;
    public GameObject attackReadyEffect;
    public GameObject shieldEffect;
    public GameObject telepathyEffect;
    /// <summary>
    /// Written only by ShieldEffect and read by FixedUpdate, which shows the shield and pins it to
    /// the player while this is true.
    /// </summary>
    private bool onShieldEffect;
    public GameObject summon_effectObject;
    public GameObject ready_summon_effectObject;
    public GameObject ufo_summon_off;
    public GameObject ufo_summon_on;
    public GameObject ufo_summon_on_effect;
    /// <summary>
    /// Destination for the player, and for the girl when she is carrying the player, when
    /// SummonPlayer runs while the player's actions are enabled.
    /// </summary>
    public Transform telePort;
    /// <summary>
    /// Destination for the skill3 aircraft and the skill2 girlNpc when SummonPlayer runs while the
    /// player's actions are disabled.
    /// </summary>
    public Transform telePort2;
    private void Start()
    {
        // Starts the attack cycle once; the coroutine runs until this object is deactivated or
        // destroyed.
        StartCoroutine(move());

    }
    private void Update()
    {
        // CallGirl runs only when a call position is set and a map is loaded, and it is called
        // with either flag value so the false case can switch the telepathy effect off.
        if (callGirlPos != null && ManagerClass.Instance.currentGameInfo.currentMap != null)
        {
            CallGirl(callGirl);
        }
    }
    private void FixedUpdate()
    {
        // While the shield is on it is moved onto the player each physics step and turned to face
        // this creature.
        if (onShieldEffect)
        {
            shieldEffect.transform.position = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position;
            shieldEffect.transform.LookAt(transform.position);
            shieldEffect.SetActive(true);
        }
        else
        {
            shieldEffect.SetActive(false);
        }
        //플레이어 부품 장착 효과
        ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReactionSound.transform.position = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position;
        //크리퍼 전용 소리들...
        ManagerClass.Instance.playerUi.GetComponent<UI>().shieldSound.transform.position = shieldEffect.transform.position;
        // These shared UI audio sources are moved every physics step, even while silent, so a
        // later Play call is heard at the current player, shield or creature position.
        ManagerClass.Instance.playerUi.GetComponent<UI>().summonPlayerSound.transform.position = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position;
        ManagerClass.Instance.playerUi.GetComponent<UI>().creepOriginalAttackReadySound.transform.position = transform.position;
        ManagerClass.Instance.playerUi.GetComponent<UI>().creepOriginalAttackSound.transform.position = transform.position;

    }
    /// <summary>
    /// The attack runs as a coroutine so move keeps its own timing; the attack's 5-second tail
    /// overlaps the next cycle's idle wait.
    /// </summary>
    void Attack()
    {
        StartCoroutine(AttackEffect());
    }
    IEnumerator AttackEffect()
    {
        // The hit lands distance/1000 seconds after the sound starts; for example, a player 250
        // units away is hit 0.25 seconds later.
        float distance = Vector3.Distance(ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position, transform.position);
        ManagerClass.Instance.playerUi.GetComponent<UI>().creepOriginalAttackSound.Play();
        attackEffect.SetActive(true);
        yield return new WaitForSeconds(distance / 1000f);
        // The outcome is picked in order: current_mp above 10 triggers the shield and no harm;
        // otherwise an active skill3 sets currentFlypoint to 0 and IsDead; otherwise a player with
        // actions enabled is ragdolled and IsDead is set. If neither applies, the player is left
        // alone.
        if (ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.current_mp > 10)
        {
            StartCoroutine(ShieldEffect());
        }
        else if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.activeSelf == true)
        {
            ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.currentFlypoint = 0;
            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.IsDead = true;


        }
        else if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl>().actionEnable)
        {
            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl>().actionEnable = false;
            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager>().on = true;
            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager>().noLimitRagTime = true;
            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.IsDead = true;
        }
        // blow stays true from the start of the 6-second charge until 5 seconds after the hit, and
        // is cleared here along with the attack effect.
        yield return new WaitForSeconds(5);
        ManagerClass.Instance.currentGameInfo.currentMap.blow = false;
        attackEffect.SetActive(false);
    }
    IEnumerator ShieldEffect()
    {
        // The shield uses up all of current_mp, so the next attack can be blocked only once
        // current_mp is above 10 again.
        ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.current_mp = 0;
        ManagerClass.Instance.currentGameInfo.currentMap.instance_player.necklace.TeleportEffectOn();
        onShieldEffect = true;
        ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReactionSound.Play();
        ManagerClass.Instance.playerUi.GetComponent<UI>().shieldSound.Play();
        yield return new WaitForSeconds(5);
        ManagerClass.Instance.playerUi.GetComponent<UI>().shieldSound.Stop();
        onShieldEffect = false;
    }



    /// <summary>
    /// When on, the first call shows the telepathy effect and starts its sound, and later calls
    /// keep the effect aimed at the player before trying to send the girl to callGirlPos. When off,
    /// the effect is hidden and the sound stopped once.
    /// </summary>
    private void CallGirl(bool on)
    {
        if (on)
        {
            if (!telepathyEffect.activeSelf)
            {
                telepathyEffect.SetActive(true);
                ManagerClass.Instance.playerUi.GetComponent<UI>().telepathySound.Play();
            }
            else
            {
                telepathyEffect.transform.LookAt(ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position);
            }
            RaycastHit hit;
            // The girl is redirected only if she has current_mp and is not already heading to
            // callGirlPos; once MovePosition is set below, later frames skip the linecast.
            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.current_mp > 0 && ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.MovePosition != callGirlPos.position)
                if (Physics.Linecast(callGirlPos.position, ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.gameObject.transform.position, out hit))
                {
                    // The first collider on the line from callGirlPos to the girl must sit in an
                    // Npc1 hierarchy, so anything standing between them blocks the call.
                    if (hit.collider.GetComponentInParent<Npc1>())
                    {
                        if (!ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.isHold) //메이트가 주인공 안들고있다.
                        {
                            // When she is not holding the player, she is sent to callGirlPos at
                            // acceleration 1, and save_pos is set to the same point.
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.acceleration = 1;
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.MovePosition = callGirlPos.position;
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.save_pos = callGirlPos.position;
                        }
                        else
                        {
                            // When she holds the player and the player's Forward value is below
                            // 0.1, stamina drains at 25 per second, about 0.42 per frame at 60
                            // frames per second.
                            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.GetFloat("Forward") < 0.1f)
                            {
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.consumeStamina(25 * Time.deltaTime);

                            }
                        }
                    }
                }
        }
        else
        {
            if (telepathyEffect != null && telepathyEffect.activeSelf)
            {
                telepathyEffect.SetActive(false);
                ManagerClass.Instance.playerUi.GetComponent<UI>().telepathySound.Stop();
            }
        }
    }

    /// <summary>
    /// Starts the 10-second UFO visuals, then moves whoever is affected. An on-foot player with
    /// actions enabled goes to telePort, together with the girl if she holds the player. Otherwise
    /// the aircraft (if skill3 is active) and the skill2 girlNpc (if skill2 is active) go to
    /// telePort2, and both can move in the same call.
    /// </summary>
    private void SummonPlayer()
    {
        StartCoroutine(SummonEffect());
        if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl>().actionEnable)
        {
            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.isHold)
            {
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position = telePort.position;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.transform.position = telePort.position;
            }
            else
            {
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position = telePort.position;
            }

        }
        else
        {
            //aircraft
            if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.activeSelf == true)
            {
                ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.transform.position = telePort2.position;
                ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.GetComponent<Skill3>().OnFlyTeleportOutOfControl();
            }
            //girl
            if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill2.gameObject.activeSelf)
            {
                ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill2.girlNpc.transform.position = telePort2.position;
            }
        }
    }
    /// <summary>
    /// Swaps the UFO to its on objects for 10 seconds, then swaps back and stops summonPlayerSound.
    /// move starts that sound 5 seconds before SummonPlayer, so it plays for about 15 seconds.
    /// </summary>
    IEnumerator SummonEffect()
    {
        ufo_summon_off.SetActive(false);
        ufo_summon_on.SetActive(true);
        ufo_summon_on_effect.SetActive(true);
        summon_effectObject.SetActive(true);

        yield return new WaitForSeconds(10);

        ufo_summon_off.SetActive(true);
        ufo_summon_on.SetActive(false);
        ufo_summon_on_effect.SetActive(false);
        summon_effectObject.SetActive(false);
        ManagerClass.Instance.playerUi.GetComponent<UI>().summonPlayerSound.Stop();
    }
    /// <summary>
    /// Each pass of the endless loop is one full cycle, and the branch is chosen again on every
    /// pass.
    /// </summary>
    IEnumerator move()
    {
        while (true)
        {
            // Attack-only cycle: 29 seconds idle, then blow is set and the ready effect and sound
            // run for 6 seconds before Attack, 35 seconds per cycle.
            if (callGirlPos == null)
            {
                yield return new WaitForSeconds(29);
                ManagerClass.Instance.currentGameInfo.currentMap.blow = true;
                attackReadyEffect.SetActive(true);
                ManagerClass.Instance.playerUi.GetComponent<UI>().creepOriginalAttackReadySound.Play();
                yield return new WaitForSeconds(6);
                attackReadyEffect.SetActive(false);
                Attack();
            }
            else if (summon_effectObject == null)
            {
                // Call-and-attack cycle: 14 seconds idle, 15 seconds of pulling the girl, a
                // 6-second charge, then Attack, 35 seconds per cycle.
                yield return new WaitForSeconds(14);
                callGirl = true;
                yield return new WaitForSeconds(15);
                ManagerClass.Instance.currentGameInfo.currentMap.blow = true;
                ManagerClass.Instance.playerUi.GetComponent<UI>().creepOriginalAttackReadySound.Play();
                attackReadyEffect.SetActive(true);
                yield return new WaitForSeconds(6);
                attackReadyEffect.SetActive(false);
                Attack();
                // callGirl is cleared in the same frame as Attack, so the next Update's CallGirl
                // hides the telepathy effect.
                callGirl = false;
            }
            else
            {
                // Same 35-second call-and-attack sequence, then after 10 seconds a 5-second summon
                // warning, a teleport sound and SummonPlayer, 50 seconds per cycle.
                yield return new WaitForSeconds(14);
                callGirl = true;
                yield return new WaitForSeconds(15);
                ManagerClass.Instance.currentGameInfo.currentMap.blow = true;
                ManagerClass.Instance.playerUi.GetComponent<UI>().creepOriginalAttackReadySound.Play();
                attackReadyEffect.SetActive(true);
                yield return new WaitForSeconds(6);
                attackReadyEffect.SetActive(false);
                Attack();
                callGirl = false;
                yield return new WaitForSeconds(10);
                ManagerClass.Instance.playerUi.GetComponent<UI>().summonPlayerSound.Play();
                ready_summon_effectObject.SetActive(true);
                yield return new WaitForSeconds(5);
                ready_summon_effectObject.SetActive(false);
                // The teleport sound is placed where the player stands before SummonPlayer moves
                // the player, so it is heard at the departure point.
                ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.transform.position = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position;
                ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.Play();
                SummonPlayer();
            }
        }
    }


}
