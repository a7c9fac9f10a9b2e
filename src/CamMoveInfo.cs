/*
 * Runs one step of a scripted cutscene and chains to the next step. RunCam starts either noCamRun,
 * which only fires the step's events and waits, or the pair runCam and camUpdate. runCam fires the
 * events through OnCamEvent, holds the grounded player frozen for time seconds and then sets end.
 * Meanwhile camUpdate keeps the UI camera in cinematic mode until it sees end. camUpdate then
 * clears end and starts next, or calls End on the last step, which loads nextScene or gives
 * control back to the player. Stop cancels a running chain and the movers it started.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Cameras;

public class CamMoveInfo : MonoBehaviour {

    /// <summary>
    /// Length of this step in seconds; runCam and noCamRun both wait this long before the step
    /// finishes.
    /// </summary>
    public float time;
    public float camMoveSpeed=10f;
    public Transform camTarget;
    public Dialogue dialogue;
    public CamMoveInfo next;
    public Transform startCamPos;
    public int nextScene;
    public RouteMove[] moveOjbectList;
    public GameObject[] enableObjectList;
    public GameObject[] disableObjectList;
    public CamMoveInfo[] noCamMoveInfoList;
    public MotionInfo[] motionInfoList;
    public RouteMoveInfo[] routeMoveInfoList;
    public GameObject controlObject;
    public float SlowTime;

    /// <summary>
    /// The sign picks the effect in OnCamEvent: positive fades in for that many seconds, negative
    /// fades out for its absolute value (-1.5 fades out over 1.5 seconds), zero does nothing.
    /// </summary>
    public float fadeEffectTime;
    public float fadeEffectTime2;
    public Color fadeEffectColr;
    /// <summary>
    /// Set by runCam when the step's time is up and polled by camUpdate; camUpdate clears it again
    /// so the component can be run another time.
    /// </summary>
    bool end = false;
    public bool noCam;
    public bool autoStart;
    public bool forceRestart;
    public bool blow;
    public bool loading_ui;
    /// <summary>
    /// Marks that runCam has frozen the player and still owes one animator Rebind once the player
    /// is back in GroundedNonbattle.
    /// </summary>
    bool anim_reset;
    /// <summary>
    /// Last player rotation seen while the step ran; End hands it to RagDollManager.qt when control
    /// is restored.
    /// </summary>
    Quaternion rot_tmp;

    // Use this for initialization
    void Start () {
     
    }
    private void OnEnable()
    {
        if (autoStart)
            RunCam();
    }
    // Update is called once per frame
    void Update () {
		
	}
    /// <summary>
    /// Applies the step's one-shot side effects in a fixed order: fade, enabling then disabling
    /// objects, starting the listed no-camera steps, slow motion, route movers, motions, route
    /// infos, and last the map's blow flag.
    /// </summary>
    void OnCamEvent()
    {
             
        if (fadeEffectTime>0)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().FadeInEffect(fadeEffectColr, fadeEffectTime,fadeEffectTime2);

        }
        if (fadeEffectTime < 0)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().FadeOutEffect(fadeEffectColr, -fadeEffectTime,fadeEffectTime2);
        }
        if (enableObjectList!= null)
        {
            foreach (GameObject obj in enableObjectList)
            {
                obj.SetActive(true);
            }
        }
        if (disableObjectList != null)
        {
            foreach (GameObject obj in disableObjectList)
            {
                obj.SetActive(false);
            }
        }

        if (noCamMoveInfoList != null)
        {
            foreach (CamMoveInfo camMoveInfo in noCamMoveInfoList)
            {
                // Each listed step starts coroutines on its own component, so it runs alongside
                // this one.
                camMoveInfo.RunCam();
            }
        }

        if(SlowTime > 0)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().SlowMotion(SlowTime);
        }

        if(moveOjbectList!=null)
        {
            foreach (RouteMove obj in moveOjbectList)
            {
                obj.Action();
            }
        }

        if(motionInfoList !=null)
        {
            foreach (MotionInfo obj in motionInfoList)
            {
                obj.PlayMotion();
            }
        }

        if(routeMoveInfoList!=null)
        {
            foreach (RouteMoveInfo obj in routeMoveInfoList)
            {
                obj.Action();
            }
        }

        if(blow)
        {
            ManagerClass.Instance.currentGameInfo.currentMap.blow = true;
        }
    }

    public void RunCam()
    {
        // Clearing dialogue means runCam, started below in this same call, takes its timed branch,
        // and camUpdate enters cinematic mode only when camTarget is set.
        dialogue = null;
        if(noCam)
             StartCoroutine(noCamRun());
        else
        {
            StartCoroutine(camUpdate());
            StartCoroutine(runCam());
        }
    }

    /// <summary>
    /// Only the last step of a chain reaches End through camUpdate. A positive nextScene takes
    /// priority over everything else. Otherwise control is handed back, undoing what runCam froze,
    /// but only when a player exists and there is no next step.
    /// </summary>
    public void End()
    {
        if (nextScene > 0)
        {
            if(loading_ui)
                ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui2.SetActive(true);
            ManagerClass.Instance.currentGameInfo.LoadScene(nextScene);
        }
        else
        {
            if (controlObject)
                controlObject.SetActive(true);
            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player && next ==null)
            {
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = true;
                ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().isCinematic = false;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl>().enabled = true;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonCharacter>().enabled = true;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody>().isKinematic = false;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody>().useGravity = true;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager>().enabled = true;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager>().qt = rot_tmp;
                if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.gameObject.activeSelf)
                    ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager>().RagDollTimer2(0.1f);
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Player>().enabled = true;
            }
            // forceRestart turns the end of the scene into a game over, blocking player actions
            // first.
            if (forceRestart)
            {
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl>().actionEnable = false;
                ManagerClass.Instance.playerUi.GetComponent<UI>().GameOver();
            }

        }
    }
    /// <summary>
    /// No camera work and no call to End: events fire at once, and after time seconds the chain
    /// moves on to next if one is set.
    /// </summary>
    IEnumerator noCamRun()
    {
        OnCamEvent();
        yield return new WaitForSeconds(time);
        if (next)
            next.RunCam();
    }

    IEnumerator runCam()
    {
        // Seconds elapsed in the timed branch; with time at 0 or less the loop never runs and end
        // is set at once.
        float test = 0;
        if (dialogue == null)
        {
            OnCamEvent();
            while (time > test)
            {
            // Each pass re-checks the player, so the freeze happens on the first frame it is
            // grounded, under user control and in GroundedNonbattle; a player in the air keeps
            // moving until it lands.
            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player)
                {
                    rot_tmp = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.rotation;
                    if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonCharacter>().m_IsGrounded)
                    {
                        if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl>().enabled)
                        {
                            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GroundedNonbattle"))
                            {
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl>().enabled = false;
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonCharacter>().enabled = false;
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody>().isKinematic = true;
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody>().useGravity = false;
                                // Position is frozen on X and Z and rotation is locked, leaving Y
                                // free, while the body is kinematic with gravity off.
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Player>().enabled = false;
                                anim_reset = true;
                            }
                        }
                        else if (anim_reset && time>0.1f)
                        {
                            // Runs on a later pass once control is already off: Rebind plus
                            // Update(0) snaps the animator back to its default pose at once, once
                            // per freeze, and only for steps longer than 0.1 seconds.
                            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GroundedNonbattle"))
                            {
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Animator>().Rebind();
                                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Animator>().Update(0);
                                anim_reset = false;
                            }
                        }
                        
                    }

                }
                test += Time.deltaTime;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            end = true;
        }
        else
        {
            // Dialogue branch: the player is frozen and its animator rebound once grounded, events
            // fire only after the dialogue reports end, and the step then lasts a further time
            // seconds.
            dialogue.StartDialogue();
            while (!dialogue.end)
            {
                if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player)
                {
                    rot_tmp = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.rotation;
                    if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonCharacter>().m_IsGrounded)
                    {
                        if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl>().enabled)
                        {
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl>().enabled = false;
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonCharacter>().enabled = false;
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody>().isKinematic = true;
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody>().useGravity = false;
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Player>().enabled = false;
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Animator>().Rebind();
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Animator>().Update(0);

                        }
                    }
                }
                yield return new WaitForSeconds(0.01f);
            }
            OnCamEvent();
            yield return new WaitForSeconds(time);
            end = true;
        }
        
        yield return null;
    }

    IEnumerator camUpdate()
    {
        // Polls every 0.01 seconds until runCam sets end, calling CinematicMode again each tick
        // with this step's startCamPos, transform, camTarget and camMoveSpeed.
        while (!end)
        {
            yield return new WaitForSeconds(0.01f);
            if (camTarget != null || dialogue!=null) //시네마틱 내용----------
            {
                ManagerClass.Instance.playerUi.GetComponent<UI>().CinematicMode(true, startCamPos, transform, camTarget, camMoveSpeed);
            }
            else if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player && ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().isCinematic)
            {
                // A step without camTarget switches a camera still in cinematic mode back to
                // following the player.
                ManagerClass.Instance.playerUi.GetComponent<UI>().CinematicMode(false, null, ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform, ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform, camMoveSpeed);
            }
        }
        // Resetting end before chaining lets the same step be run again later.
        end = false;
        if (next)
            next.RunCam();
        else
            End();

    }
    IEnumerator NextScene()
    {
        ManagerClass.Instance.currentGameInfo.LoadScene(nextScene);
        yield return null;
    }

    /// <summary>
    /// Cancels this step, then next when its time is positive (recursively), the no-camera
    /// sub-steps, and the coroutines on the listed movers and motions. It does not call End, so
    /// player control is not handed back here.
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
        if (next != null)
            if (next.time > 0)
                next.Stop();
        end = false;
        if (noCamMoveInfoList != null)
        {
            foreach (CamMoveInfo camMoveInfo in noCamMoveInfoList)
            {
                camMoveInfo.Stop();
            }
        }
        if (moveOjbectList != null)
        {
            foreach (RouteMove obj in moveOjbectList)
            {
                obj.StopAllCoroutines();
            }
        }

        if (motionInfoList != null)
        {
            foreach (MotionInfo obj in motionInfoList)
            {
                obj.StopAllCoroutines();
            }
        }
        
        if (routeMoveInfoList != null)
        {
            foreach (RouteMoveInfo obj in routeMoveInfoList)
            {
                // Coroutines are stopped on each info's obj rather than on the info component
                // itself.
                obj.obj.StopAllCoroutines();
            }
        }
    }
}
