/*
 * Drives a creeping robot that lunges at the player whenever the girl NPC's current_mp exceeds 10.
 * RobotAction, launched from Start and delayed one second, polls every 0.01 s. On each pass it
 * first calls move toward move_pos_tmp at speed v, then runs one state: trace ramps up v and
 * switches to dash, while dash aims a ray from the capture light at the player and either targets
 * the player or halts. Dash and capture always hand back to trace, so while current_mp stays above
 * 10 the passes alternate between trace and dash. InteractHit either plays a camera move or starts
 * StopTime, which holds the robot in stop for 50 s and then runs one capture pass toward the girl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallRobot6 : MonoBehaviour
{
    public Npc1 girlNpc;
    public Player player;
    public RobotState robotState;
    public CaptureLight captureLight;
    public GameObject eye;
    public Transform lookAt;
    public int turn_speed;
    RouteMove routeMove;
    public CamMoveInfo InteractHitCmi;
    /// <summary>
    /// The point the robot moves toward on each pass; setting it to the current position is how the
    /// code halts movement.
    /// </summary>
    Vector3 move_pos_tmp;
    /// <summary>
    /// Passed to move as the turn target, but RobotAction calls move with turn speed 0, so this
    /// does not rotate the robot.
    /// </summary>
    Transform target_tmp;
    /// <summary>
    /// Move speed in units per second; it rises by 0.04 per trace pass while current_mp &gt; 10 up
    /// to about 10, and is set to 0 whenever the robot must halt.
    /// </summary>
    float v;
    public enum RobotState
    {
        idle,
        trace,
        capture,
        dash,
        stop
    }
    void Start()
    {
        captureLight.interactObject = gameObject;
        StartCoroutine(RobotAction());
        routeMove = GetComponent<RouteMove>();
        // Starting at its own position with zero speed, the first move calls leave the robot in
        // place.
        move_pos_tmp = transform.position;
        target_tmp = transform;
    }
    IEnumerator RobotAction()
    {
        yield return new WaitForSeconds(1f);
        girlNpc = ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc;
        player = ManagerClass.Instance.currentGameInfo.currentMap.instance_player;
        captureLight.girlNpc = girlNpc;
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            // Idle is kept only until routeMove.end turns true.
            if (robotState == RobotState.idle)
            {
                if (routeMove.end)
                {
                    robotState = RobotState.trace;
                }
                else
                {
                    robotState = RobotState.idle;
                }
            }
            // This runs before the state switch, so a target chosen on one pass is only moved
            // toward on the next; with v = 0 the robot stays put.
            move(move_pos_tmp, target_tmp, v,
                    0);

            switch (robotState)
            {
                case RobotState.idle:
                    break;
                case RobotState.trace:
                    // Above 10 mp the robot shows its eye, queues dash for the next pass and
                    // speeds up; starting from 0, v needs 250 such trace passes to reach 10.
                    if (girlNpc.current_mp > 10f)
                    {
                        eye.SetActive(true);
                        robotState = RobotState.dash;
                        if (v < 10f)
                        {
                            v += 0.04f;
                        }
                        ManagerClass.Instance.playerUi.GetComponent<UI>().creepRobotSound.transform.position = transform.position;
                        if(!ManagerClass.Instance.playerUi.GetComponent<UI>().creepRobotSound.isPlaying){
                            ManagerClass.Instance.playerUi.GetComponent<UI>().creepRobotSound.Play();
                        }
                    }
                    else
                    {
                        // Otherwise the robot resets its speed, hides its eye, freezes in place
                        // and stops the creep sound; the state stays trace.
                        v = 0f;
                        eye.SetActive(false);
                        move_pos_tmp = transform.position;
                        robotState = RobotState.trace;
                        ManagerClass.Instance.playerUi.GetComponent<UI>().creepRobotSound.Stop();
                    }
                    break;
                // This case is reached only when StopTime ends. It is one pass that turns toward
                // the girl and, if the 300-unit ray from the light hits her while she is 8 or more
                // units away, targets a point 5 units above her before returning to trace.
                case RobotState.capture:
                    captureLight.gameObject.SetActive(false);
                    Turn(1, girlNpc.transform.position);
                    if (Vector3.Distance(transform.position, girlNpc.transform.position) < 300)
                    {
                        float dist = 300f;
                        RaycastHit hit;
                        if (Physics.Raycast(captureLight.lightOrigin.position, captureLight.lightOrigin.forward, out hit, dist))
                        {
                            if (hit.collider.GetComponentInParent<Npc1>())
                            {
                                Debug.Log("dash:"+hit.collider.name);
                                if (Vector3.Distance(transform.position, girlNpc.transform.position) < 8)
                                {
                                    move_pos_tmp = transform.position;
                                }
                                else
                                {
                                    move_pos_tmp = girlNpc.transform.position + new Vector3(0f, 5f, 0f);
                                    target_tmp = girlNpc.transform;
                                }
                            }
                            else
                            {
                                Debug.Log("nodash:"+hit.collider.name);
                            }
                        }
                    }
                    robotState = RobotState.trace;
                    break;
                case RobotState.dash:
                    captureLight.gameObject.SetActive(false);
                    // A player beyond 3000 units, or a ray that hits nothing, halts the robot; a
                    // hit decides below between chasing and halting.
                    Turn(1, player.GetComponent<ThirdPersonCharacter>().head.transform.position);
                    if (Vector3.Distance(transform.position, player.transform.position) < 3000)
                    {
                        float dist = 300f;
                        RaycastHit hit;
                        if (Physics.Raycast(captureLight.lightOrigin.position, captureLight.lightOrigin.forward, out hit, dist))
                        {
                            if (hit.collider.GetComponentInParent<Player>())
                            {
                                move_pos_tmp = player.transform.position + new Vector3(0f, 5f, 0f);
                                target_tmp = player.transform;
                            }
                            else
                            {
                                // A hit on something else still counts as clear when it lies at
                                // least as far from the light as the player's head: with the head
                                // at 20, a hit at 25 lies behind the player, so chase; a hit at 12
                                // blocks the view, so halt.
                                if (Vector3.Distance(hit.point, captureLight.lightOrigin.position) >= Vector3.Distance(player.GetComponent<ThirdPersonCharacter>().head.transform.position, captureLight.lightOrigin.position))
                                {
                                    move_pos_tmp = player.transform.position + new Vector3(0f, 5f, 0f);
                                    target_tmp = player.transform;
                                }
                                else
                                {
                                    v = 0f;
                                    move_pos_tmp = transform.position;
                                }
                            }
                            // Within 8 units the player is knocked down once: controls off,
                            // ragdoll on with no time limit, IsDead set; the actionEnable check
                            // keeps this from repeating.
                            if (Vector3.Distance(player.transform.position, transform.position) < 8)
                            {
                                if (player.GetComponent<ThirdPersonUserControl>().actionEnable)
                                {
                                    player.GetComponent<ThirdPersonUserControl>().actionEnable = false;
                                    player.GetComponent<RagDollManager>().on = true;
                                    player.GetComponent<RagDollManager>().noLimitRagTime = true;
                                    player.IsDead = true;
                                }
                                robotState = RobotState.trace;
                            }

                        }
                        else
                        {
                            v = 0f;
                            move_pos_tmp = transform.position;
                        }
                    }
                    else
                    {
                        v = 0f;
                        move_pos_tmp = transform.position;
                    }
                    // Dash always hands back to trace, which decides afresh whether to dash again.
                    robotState = RobotState.trace;
                    break;
                case RobotState.stop:
                    // Stop freezes the robot's position and keeps turning it toward the player on
                    // each pass until StopTime changes the state.
                    move_pos_tmp = transform.position;
                    target_tmp = transform;
                    Turn(1, ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position);
                    break;
            }
        }
    }
    /// <summary>
    /// InteractHit starts this only when the robot is not already stopped; after 50 s it sets
    /// capture rather than trace, so the robot makes one capture pass first.
    /// </summary>
    IEnumerator StopTime()
    {
        captureLight.gameObject.SetActive(false);
        robotState = RobotState.stop;
        StartCoroutine(BlinkEffect());
        yield return new WaitForSeconds(50f);
        robotState = RobotState.capture;
    }
    /// <summary>
    /// Steps toward target by fly_speed × deltaTime, so v = 10 at 0.02 s moves 0.2 units; turnTr is
    /// turned toward at turn_speed, which RobotAction passes as 0.
    /// </summary>
    void move(Vector3 target, Transform turnTr, float fly_speed, int turn_speed)
    {
        float accel = fly_speed;
        float val = accel * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target,
    val);
        if (turnTr)
        {
            Turn(turn_speed, (turnTr.position));
        }
    }
    /// <summary>
    /// Rotates at most speed × deltaTime radians toward -toTarget, so the −Z side faces the target;
    /// with speed 0 the forward direction is kept.
    /// </summary>
    public void Turn(int speed, Vector3 target)
    {
        Vector3 toTarget = target - transform.position;
        float val = speed * Time.deltaTime;      // 已经转过的度数 = 速率  * 已用时间
        Vector3 newDir = Vector3.RotateTowards(transform.forward, -toTarget, val, 0.0f);
        //旋转模型对齐向量
        Quaternion rotation =
            Quaternion.LookRotation(newDir);
        transform.rotation = rotation;
    }
    /// <summary>
    /// While the robot is not stopped, a set camera move sends it to idle and runs the move;
    /// otherwise the robot is stunned.
    /// </summary>
    public void InteractHit()
    {
        if (robotState != RobotState.stop)
        {
            if (InteractHitCmi)
            {
                robotState = RobotState.idle;
                captureLight.gameObject.SetActive(false);
                InteractHitCmi.RunCam();
            }
            else
            {
                StartCoroutine(StopTime());
            }
        }
    }
    /// <summary>
    /// Blinks the eye 50 times at about 1.01 s per round, about 50.5 s in all, slightly longer than
    /// the 50 s stun; without an eye it only waits 50 short steps.
    /// </summary>
    IEnumerator BlinkEffect()
    {
        for (int i = 0; i < 50; i++)
        {
            if (eye)
            {
                yield return new WaitForSeconds(0.5f);
                eye.SetActive(false);
                yield return new WaitForSeconds(0.5f);
                eye.SetActive(true);
            }
            yield return new WaitForSeconds(0.01f);
        }
    }
}
