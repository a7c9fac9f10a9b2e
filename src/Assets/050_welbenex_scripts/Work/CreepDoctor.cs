/*
 * Summons the player to telePort again and again, with a buildup before each summon. Summon ticks
 * every 0.1 s and adds 0.1 to time. In the last 7 s before delayTime, a growing share of the
 * vessels flickers. With under 5 s left, ReadyEffect plays the summon sound and ready effect once.
 * When time passes delayTime, the vessels reset, SummonPlayer runs, and time and ready are
 * cleared. SummonPlayer moves the player on foot, or else the active skill3 aircraft and skill2
 * NPC to telePort2. Update keeps the summon sound following the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreepDoctor : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject[] blood_vesselList;
    public Material blood_vessel_def_mat;
    public Material blood_vessel_reaction_mat;
    public Transform telePort;
    public Transform telePort2;
    public float delayTime;
    /// <summary>
    /// Counts the nominal 0.1 s steps since the last summon, not the real elapsed time.
    /// </summary>
    private float time;
    private bool ready; // 이번 소환 주기의 준비 효과를 시작했는지
    public GameObject effectObject;
    public GameObject ready_effectObject;

    public GameObject ufo_summon_off;
    public GameObject ufo_summon_on;
    public GameObject ufo_summon_on_effect;
    void Start()
    {
        StartCoroutine(Summon());
    }

    // Update is called once per frame
    void Update()
    {
        // Moved every frame, so the summon sound follows the player between ReadyEffect starting
        // it and Effect stopping it.
        ManagerClass.Instance.playerUi.GetComponent<UI>().summonPlayerSound.transform.position = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position;
    }
    void SummonPlayer() {
        StartCoroutine(Effect());
        
        // With actionEnable set, the player is teleported on foot; otherwise any active skill3
        // aircraft and skill2 NPC are moved to telePort2.
        if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl>().actionEnable)
        {

            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.isHold)
            {
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position = telePort.position;
                // A held NPC lands on exactly the player's point, with no vertical offset.
                ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.transform.position = telePort.position;
            }
            else
            {
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position = telePort.position;

            }
        }
        else {
            if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.activeSelf == true)
            {
                ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.transform.position = telePort2.position;
                ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.GetComponent<Skill3>().OnFlyTeleportOutOfControl();

            }
            if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill2.gameObject.activeSelf == true)
            {
            
              ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill2.girlNpc.transform.position = telePort2.position;

            }
        }
    }
    IEnumerator Effect() {
        ufo_summon_off.SetActive(false);
        ufo_summon_on.SetActive(true);
        ufo_summon_on_effect.SetActive(true);
        effectObject.SetActive(true);
        // The UFO-on state and effectObject stay visible for 10 s; this runs alongside Summon,
        // which keeps counting the next cycle.
        yield return new WaitForSeconds(10);
        ufo_summon_off.SetActive(true);
        ufo_summon_on.SetActive(false);
        ufo_summon_on_effect.SetActive(false);
        effectObject.SetActive(false);
        ManagerClass.Instance.playerUi.GetComponent<UI>().summonPlayerSound.Stop();

    }
    IEnumerator ReadyEffect() {

        ManagerClass.Instance.playerUi.GetComponent<UI>().summonPlayerSound.Play();
        ready_effectObject.SetActive(true);
        // Because ReadyEffect starts just under 5 s before the summon, the teleport sound plays
        // around the moment of the summon.
        yield return new WaitForSeconds(5);
        ready_effectObject.SetActive(false);
        ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.transform.position = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position;
        ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.Play();
    }
    IEnumerator Summon()
    {
        while (true) {
            yield return new WaitForSeconds(0.1f);
            time += 0.1f;

            if (time > delayTime)
            {
                for (int i = 0; i < blood_vesselList.Length; i++)
                {
                  
                    blood_vesselList[i].GetComponent<Renderer>().material = blood_vessel_def_mat;
                    blood_vesselList[i].GetComponent<Renderer>().material = blood_vessel_def_mat;
                }
                SummonPlayer();
                time = 0;
                ready = false;
            }
            else
            {
                // per is how many vessels flicker: with 8 vessels and delayTime 20, time 15 gives
                // 6, so vessels 0 to 5 flicker and 6 and 7 keep their material.
                float per = time / delayTime * blood_vesselList.Length;
                // Flicker runs only in the last 7 s, for example from time 13 on when delayTime is
                // 20.
                if (delayTime - time < 7)
                {
                    for (int i = 0; i < (int)per; i++)
                    {
                        if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                        {
                            blood_vesselList[i].GetComponent<Renderer>().material = blood_vessel_reaction_mat;
                            blood_vesselList[i].GetComponent<Renderer>().material = blood_vessel_reaction_mat;

                        }
                        else
                        {
                            blood_vesselList[i].GetComponent<Renderer>().material = blood_vessel_def_mat;
                            blood_vesselList[i].GetComponent<Renderer>().material = blood_vessel_def_mat;
                        }
                    }
                }
                // ready limits the ready effect to one start per cycle; it is cleared after the
                // summon.
                if (delayTime - time < 5f && !ready)
                {
                    ready = true;
                    StartCoroutine(ReadyEffect());
                }
            }
        }
        
    }
}
