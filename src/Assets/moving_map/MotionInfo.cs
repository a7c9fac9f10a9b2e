/*
 * Runs a scripted step for a target character: an optional warp, a walk to a point, a turn, an
 * animation and a camera. PlayMotion picks a coroutine by tag. girlNpc targets are driven through
 * Npc1 fields, and all others through NoNavMeshAgentAiCharacterControl. For those others, the
 * controller's control flag stays set for the whole sequence, so it steers toward its target, and
 * the flag is cleared at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

public class MotionInfo : MonoBehaviour
{
    [Header("누구의 모션을 재생할 것인가?")]
    public GameObject target;
    [Header("플레이할 모션은 무엇인가?(이름을 적어야 합니다)")]
    public string play_anim;
    [Header("어디를쳐다볼것인가?")]
    public Transform lookAtTr;
    [Header("어디로 자동으로 적군을 이동시키나")]
    public Transform newPos;
    [Header("초기 위치로 텔레포트")]
    public Transform new_first_tr;
    [Header("달려가는 속도")]
    public float runSpeed;
    [Header("시작 시 시야제어")]
    public CamMoveInfo startCamera;
    [Header("고개 제어")]
    public Transform headLookAt;
    [Header("여자anpc경우 정지")]
    public bool girlNpcIgnore;
    public void PlayMotion() {
        if (target.tag == "girlNpc")
        {
            StartCoroutine(MoveAndMotion2());
        }
        else
        {
            StartCoroutine(MoveAndMotion());
        }
    }
    IEnumerator MoveAndMotion()
    {
        // Enabling control makes the controller move the character toward its target on each frame
        // until the end of this coroutine.
        target
            .GetComponent<NoNavMeshAgentAiCharacterControl>()
            .control = true;
        //워프시키기
        if(new_first_tr != null)
        {
            target.transform.position = new_first_tr.position;
            // Setting target to the warp point as well makes the character stand still there
            // instead of heading for an earlier target.
            target.GetComponent<NoNavMeshAgentAiCharacterControl>().target
                = new_first_tr.position;
        }
        //주어진 위치까지 이동
        if (newPos!= null)
        {
            
            target.GetComponent<NoNavMeshAgentAiCharacterControl>().target
                = newPos.position;
            target.GetComponent<NoNavMeshAgentAiCharacterControl>().speed
                = runSpeed;
            //도달했을시 애니메이션 상태가 Idle인지
            while (true)
            {
                // The loop ends only when the character is within stoppingDistance and the
                // Animator's Forward value is below 0.001, which means the walk has settled.
                yield return new WaitForSeconds(0.01f);
                if (Vector3.Distance(
                    newPos.position,
                    target.transform.position)
                    < target
                    .GetComponent<NoNavMeshAgentAiCharacterControl>().stoppingDistance
                    && target.GetComponent<Animator>().GetFloat("Forward")<0.001f){
                    break;
                }
            }
        }
        if (lookAtTr)
        {
            // Each Turn call at speed 18 rotates by up to 18 × deltaTime radians. At 60 fps that
            // is 0.3 rad per call, about 3 rad over the ten calls.
            for (int i = 0; i < 10; i++)
            {
                target
                    .GetComponent<NoNavMeshAgentAiCharacterControl>()
                    .Turn(18, lookAtTr.position);
                yield return new WaitForSeconds(0.01f);
            }
        }
        
        if (headLookAt && target.GetComponent<Monster>())
        {
            target.GetComponent<Monster>().headLookAt = headLookAt;
            
        }
        // An empty play_anim skips the animation. Otherwise the string is passed to Animator.Play
        // as a state name.
        if (play_anim.Length > 0)
        {
            Debug.Log("anim start");
            target.GetComponent<Animator>().Play(play_anim);
        }
        if (startCamera)
        {
            startCamera.RunCam();
        }
        // Control is cleared after the animation starts, so the controller no longer moves the
        // character.
        target.GetComponent<NoNavMeshAgentAiCharacterControl>().control 
            = false;
        yield return null;
    }
    IEnumerator MoveAndMotion2()
    {
        // ignore is cleared at the start and set again only when girlNpcIgnore is true.
        target.GetComponent<Npc1>().ignore = false;
        //워프시키기
        if (new_first_tr != null)
        {
            target.transform.position = new_first_tr.position;
        }
        //주어진 위치까지 이동
        if (newPos != null)
        {
            // originPos records the position after any warp, before the move begins.
            target.GetComponent<Npc1>().originPos = target.transform.position;
            while (true)
            {
                yield return new WaitForSeconds(0.01f);
                // Arrival here uses a fixed 1-unit radius. Until then, MovePosition, save_pos and
                // the hold Animator bool are reassigned on every poll.
                if (Vector3.Distance(
                    newPos.position,
                    target.transform.position)
                    <1f)
                {
                    break;
                }
                else
                {
                    target
                        .GetComponent<Npc1>().MovePosition = newPos.position;
                    target
                        .GetComponent<Npc1>().save_pos = newPos.position;
                    target.GetComponent<Npc1>().GetComponent<Animator>()
                        .SetBool("hold", true);
                    Debug.Log("MoveAndMotion2");
                }
            }
        }
        if (girlNpcIgnore)
        {
            target
                .GetComponent<Npc1>().ignore = true;
        }
        if (lookAtTr)
        {
            target.GetComponent<Npc1>().lookAtTr = lookAtTr;
        }
        if (play_anim.Length > 0)
        {
            target.GetComponent<Animator>().Play(play_anim);
        }
        if (startCamera)
        {
            startCamera.RunCam();
        }
        yield return null;
    }
}
