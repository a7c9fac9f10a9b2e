/*
 * Drives a robot through a state loop that hunts the girl NPC with a capture light and is stunned
 * by hits. Start gives the capture light this object and launches RobotAction. After a one-second
 * delay, RobotAction polls every 0.01 s: idle lasts until the RouteMove reports its end, trace
 * switches to capture within 300 units, and capture raycasts from the light toward the girl to
 * show or hide it and to drive the shared capture sound on the UI. DeductPoints and InteractHit
 * start StopTime, which parks the robot in stop for 60 s, blinks its eye and, when a chained robot
 * is set, pulls the girl to that robot's hold point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallRobot5 : MonoBehaviour
{
    public Npc1 girlNpc;
    public RobotState robotState;
    public CaptureLight captureLight;
    public GameObject eye;
    public Transform lookAt;
    public int turn_speed;
    RouteMove routeMove;
    public CamMoveInfo InteractHitCmi;
    /// <summary>
    /// Optional; when set, StopTime keeps moving the girl to this robot's capture light hold point.
    /// </summary>
    public BallRobot5 chainRobot;

    public enum RobotState
    {
        idle,
        trace,
        capture,
        stop
    }
    void Start()
    {
        captureLight.interactObject = gameObject;
        StartCoroutine(RobotAction());
        routeMove = GetComponent<RouteMove>();
    }
    IEnumerator RobotAction()
    {
        // Start assigns routeMove only after launching this coroutine, so this one-second wait is
        // what makes routeMove available before its first read.
        yield return new WaitForSeconds(1f);
        girlNpc = ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc;
        captureLight.girlNpc = girlNpc;
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            // Idle is re-checked on each pass before the switch, so idle lasts only while the
            // route is unfinished; once routeMove.end is true, the idle set by InteractHit ends on
            // the next pass.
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
            switch (robotState)
            {
                case RobotState.idle:
                    break;
                case RobotState.trace:
                    if (Vector3.Distance(transform.position, girlNpc.transform.position) < 300)
                    {
                        robotState = RobotState.capture;
                    }
                    break;
                case RobotState.capture:
                    if (Vector3.Distance(transform.position, girlNpc.transform.position) < 300)
                    {
                        // The ray is only as long as the light-to-girl distance, so a hit on
                        // anything but her means something stands between them; a miss leaves the
                        // light and sound as they were.
                        float dist = Vector3.Distance(captureLight.lightOrigin.position, girlNpc.transform.position);
                        RaycastHit hit;
                        if (Physics.Raycast(captureLight.lightOrigin.position, captureLight.lightOrigin.forward, out hit, dist))
                        {
                            if (hit.collider.GetComponentInParent<Npc1>())
                            {
                                // A non-null captureLight on the girl means a light already holds
                                // her: if it is this robot's light, the sound just follows this
                                // robot; otherwise this robot turns its light and the sound off.
                                if (girlNpc.captureLight != null)
                                {
                                    if (girlNpc.captureLight.Equals(captureLight))
                                    {
                                        ManagerClass.Instance.playerUi.GetComponent<UI>().captureLightSound.transform.position = transform.position;
                                    }
                                    else
                                    {
                                        captureLight.gameObject.SetActive(false);
                                        ManagerClass.Instance.playerUi.GetComponent<UI>().captureLightSound.Stop();
                                    }
                                }
                                else
                                {
                                    // Nobody holds her yet, so start the shared sound once, place
                                    // it here and switch this light on.
                                    if (!ManagerClass.Instance.playerUi.GetComponent<UI>().captureLightSound.isPlaying)
                                    {
                                        ManagerClass.Instance.playerUi.GetComponent<UI>().captureLightSound.Play();
                                    }
                                    ManagerClass.Instance.playerUi.GetComponent<UI>().captureLightSound.transform.position = transform.position;
                                    captureLight.gameObject.SetActive(true);
                                }
                            }
                            else
                            {
                                captureLight.gameObject.SetActive(false);
                                ManagerClass.Instance.playerUi.GetComponent<UI>().captureLightSound.Stop();
                            }
                        }
                        // The turn runs whether or not the ray hit, so the robot keeps swinging
                        // toward the girl while she is within 300 units.
                        Turn(1, girlNpc.transform.position);
                        if (Vector3.Distance(captureLight.holdPoint.transform.position, girlNpc.transform.position) < 5f)
                        {

                        }
                    }
                    else
                    {
                        // Beyond 300 units the robot falls back to trace, which re-enters capture
                        // when she comes close again.
                        robotState = RobotState.trace;
                    }
                    break;
                case RobotState.stop:
                    // Stop runs on every pass while stunned, so the sound stays silenced and the
                    // robot keeps turning toward the player.
                    ManagerClass.Instance.playerUi.GetComponent<UI>().captureLightSound.Stop();
                    Turn(1, ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position);
                    break;
            }
        }
    }
    /// <summary>
    /// Callers start this only when the state is not stop, so two stuns do not overlap; after 60 s
    /// the state returns to trace, not idle.
    /// </summary>
    IEnumerator StopTime()
    {
        captureLight.gameObject.SetActive(false);
        robotState = RobotState.stop;
        StartCoroutine(BlinkEffect());
        if (chainRobot != null)
        {
            StartCoroutine(chainRobotCapture());
        }
        yield return new WaitForSeconds(60f);
        robotState = RobotState.trace;
    }
    /// <summary>
    /// After half a second, each pass sets the girl's MovePosition to the chained robot's hold
    /// point and marks her lit. It stops only once she is more than 15 units from this robot, so it
    /// can outlast the stun.
    /// </summary>
    IEnumerator chainRobotCapture(){
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            girlNpc.MovePosition=chainRobot.captureLight.holdPoint.position;
            girlNpc.isLight = true;
            Debug.Log("crc");
            if (Vector3.Distance(girlNpc.transform.position, transform.position) > 15f)
            {
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }
        Debug.Log("crc_end");
    }
    /// <summary>
    /// Steps straight toward target at fly_speed units per second (20 at 0.02 s moves 0.4 units)
    /// and, if turnTr is set, turns toward it; the turn_speed parameter hides the field of the same
    /// name.
    /// </summary>
    void move(Transform target, Transform turnTr, float fly_speed, int turn_speed)
    {
        float accel = fly_speed;
        float val = accel * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target.position,
    val);
        if (turnTr)
        {
            Turn(turn_speed, (turnTr.position));
        }
    }
    /// <summary>
    /// Rotates by at most speed × deltaTime radians per call (speed 1 at 0.02 s is about 1.15°)
    /// toward -toTarget, so the robot's −Z side ends up facing the target; LookRotation uses world
    /// up, so any roll is dropped.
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
    /// Matches the message name Bullet sends with SendMessage; every weapon hit plays the collision
    /// sound at the robot, but only a robot that is not already stopped gets stunned.
    /// </summary>
    public void DeductPoints(Weapon w)
    {
        Debug.Log("am " + w.name);
        float damage = w.damage;
        ManagerClass.Instance.playerUi.GetComponent<UI>().stoneCollisionRobotSound.transform.position = transform.position;
        ManagerClass.Instance.playerUi.GetComponent<UI>().stoneCollisionRobotSound.Play();
        if (robotState != RobotState.stop)
        {
            StartCoroutine(StopTime());
        }
    }
    /// <summary>
    /// With a camera move assigned, the robot drops to idle and plays the move instead of being
    /// stunned; idle then gives way to trace as soon as routeMove.end is true.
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
    /// With an eye set, each of the 50 rounds hides and shows it over about 1.01 s, so blinking
    /// lasts about 50.5 s; without an eye, the loop ends after 50 short waits.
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
