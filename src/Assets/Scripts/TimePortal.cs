/*
 * Teleports the player, and the skill3 aircraft, to newTr. A Player-tagged collider entering the
 * trigger is moved there with the held girl NPC, the SmoothFollow camera is retargeted, and a fade
 * and the portal sound play. Update checks the aircraft each frame and, once it is within 20
 * units, moves it and starts CamChange. CamChange freezes the aircraft's Rigidbody for 0.2 seconds
 * under a cinematic camera, keeping its velocity in tmp_aircraft_v so it can be restored
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TimePortal : MonoBehaviour
{
    /// <summary>
    /// Destination: its position is given to the player, the held NPC, the aircraft and the portal
    /// sound, and it is the camera's new target.
    /// </summary>
    public Transform newTr;
    /// <summary>
    /// Aircraft velocity read by CamChange before the wait and written back after it.
    /// </summary>
    private Vector3 tmp_aircraft_v;
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        // Other colliders entering the trigger are ignored.
        if(other.tag == "Player")
        {
            other.gameObject.transform.position = newTr.position;

            //이동시 도깨비도 따라오기
            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.isHold)
            {
                //도깨비 이동
                ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.gameObject.transform.position = newTr.position;
                // The held NPC is released only when the player is grounded; if the player is in
                // the air, she is moved but stays held.
                if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonCharacter>().m_IsGrounded)
                {
                    ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.Release();
                }
            }

            //화면연출
            ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().startSetCam(newTr);

            //이펙트 재생
            ManagerClass.Instance.playerUi.GetComponent<UI>().FadeInEffect(new Color(255, 255, 255), 0.5f, 0.4f);
            ManagerClass.Instance.playerUi.GetComponent<UI>().timePortalSound.transform.position = newTr.position;
            ManagerClass.Instance.playerUi.GetComponent<UI>().timePortalSound.Play();


            // Ufo.Teleport makes the same call after moving the player.
            ManagerClass.Instance.currentGameInfo.currentMap.PlayCamCheck2();
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Checked by distance each frame rather than by trigger; nothing happens unless skill3 is
        // active and its aircraft exists.
        if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.activeSelf)
        {
            if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft != null)
            {
                Transform skill3_aircraft_pos = ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.transform;

                //기계가 포탈가까이 오면
                float dist = Vector3.Distance(skill3_aircraft_pos.position, transform.position);

                // Strict test: at 19.9 units the aircraft is sent through, at exactly 20 it is
                // not.
                if (dist < 20f)
                {
                    ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.transform.position = newTr.position;

                    // CamChange sets this same position again after its 0.2 second wait.
                    StartCoroutine(CamChange());

                    //이펙트 재생
                    ManagerClass.Instance.playerUi.GetComponent<UI>().FadeInEffect(new Color(255, 255, 255), 0.5f, 0.2f);
                    ManagerClass.Instance.playerUi.GetComponent<UI>().timePortalSound.transform.position = newTr.position;
                    ManagerClass.Instance.playerUi.GetComponent<UI>().timePortalSound.Play();
                }
                    
            }
        }
    }

    IEnumerator CamChange()
    {
        //기존 벨로시티 값 저장
        tmp_aircraft_v = ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.GetComponent<Rigidbody>().velocity;

        //중력 삭제 & Asleep
        ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.GetComponent<Rigidbody>().useGravity = false;
        // Kinematic and without gravity, the body holds still through the wait; the velocity was
        // read first so it can be put back.
        ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.GetComponent<Rigidbody>().isKinematic = true;

        //카메라 줌인
        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().isCinematic = true;
        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().startSetCam(newTr);

        //0.2초 대기
        yield return new WaitForSeconds(0.2f);

        // The aircraft can be destroyed during the wait, so it is checked again before its
        // Rigidbody is touched.
        if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft != null)
        {
            //중력 다시 사용 & Asleep 해제
            ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.GetComponent<Rigidbody>().useGravity = true;
            ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.GetComponent<Rigidbody>().isKinematic = false;

            //원래 벨로시티 값 가져오기
            ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.GetComponent<Rigidbody>().velocity = tmp_aircraft_v;

            //기계 위치 이동
            ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.transform.position = newTr.position;
        }
        // Runs even when the aircraft is gone, so the camera leaves cinematic mode in every case.
        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().isCinematic = false;
    }
}
