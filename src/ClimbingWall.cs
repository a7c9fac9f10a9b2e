/*
 * Each ClimbingWall is one rung of a climb, linked to neighbouring rungs through Up_object and
 * Down_object. A player who enters without a ragdoll running, without a shield or sub-weapon
 * shown, and outside GroundedHold is snapped to the rung and hung there kinematically. While the
 * player stays, forward or backward input moves them to the next rung. Fire2 drops them off with a
 * ragdoll, and no input pins them back to the rung. Leaving the trigger releases the hang.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class ClimbingWall : MonoBehaviour {

    public GameObject Up_object;
    public GameObject Down_object;
    public GameObject Right_object;
    public GameObject Left_object;
    public GameObject rotTarget;
    /// <summary>
    /// A top rung sends a staying player straight down to Down_object.
    /// </summary>
    public bool top;
    /// <summary>
    /// Hang time on this rung, counted at 1.5 times real time; each move waits for it to pass a
    /// threshold.
    /// </summary>
    private float time;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !other.GetComponent<RagDollManager>().on && !other.GetComponent<Player>().current_shield.gameObject.activeSelf && !other.GetComponent<Player>().current_subWeapon_item.gameObject.activeSelf && other.GetComponent<Player>().m_Animator != null)
        {
            if (!other.GetComponent<Player>().m_Animator.GetCurrentAnimatorStateInfo(0).IsName("GroundedHold")) {
                Debug.Log("wall");
                other.gameObject.transform.position = this.transform.position;
                other.GetComponent<Rigidbody>().isKinematic = true;
                other.GetComponent<Animator>().SetBool("jump", false);
                other.GetComponent<Animator>().SetTrigger("nonBattle");
                other.GetComponent<Animator>().SetBool("hang", true);
                // noDelay is raised while hanging and lowered again in OnTriggerExit.
                ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().noDelay = true;
                time = 0;
            }
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && !other.GetComponent<RagDollManager>().on && !other.GetComponent<Player>().current_shield.gameObject.activeSelf && !other.GetComponent<Player>().current_subWeapon_item.gameObject.activeSelf && other.GetComponent<Player>().m_Animator != null)
        {
            if (!other.GetComponent<Player>().m_Animator.GetCurrentAnimatorStateInfo(0).IsName("GroundedHold"))
            {
                if (top)
                {
                    other.GetComponent<Animator>().SetTrigger("climbDown");
                    other.gameObject.transform.position = Down_object.transform.position;
                }
                else
                {
                    // Turn with speed 1000 keeps the player facing rotTarget on every physics
                    // step.
                    other.GetComponent<ThirdPersonUserControl>().Turn(1000,rotTarget.transform.position);
                    // At the 1.5× rate, time passes 1 after about 0.67 seconds (needed to climb up
                    // or let go) and 0.75 after 0.5 seconds (needed to climb down).
                    time += Time.deltaTime * 1.5f;
                    Debug.Log("time/" + time +"/"+ other.GetComponent<Animator>().GetFloat("Forward"));
                    // Branches are tried in order: up, down, Fire2, then idle. Fire2 only drops
                    // the player when no earlier branch's condition holds this step.
                    if (other.GetComponent<Animator>().GetFloat("Forward") > 0f && time >1f)
                    {
                        if (Up_object)
                        {
                            other.GetComponent<Animator>().SetTrigger("climbUp");
                            other.gameObject.transform.position = Up_object.transform.position;
                            ManagerClass.Instance.playerUi.GetComponent<UI>().climbingLadder_audioEffect(other.gameObject.transform.position);
                            // Zeroing Forward means fresh input is needed before the next move.
                            other.GetComponent<Animator>().SetFloat("Forward", 0);
                            // A target without its own ClimbingWall is the exit at the top, so the
                            // hang ends there and the player plays StandUp2 with physics back on.
                            if (Up_object.GetComponent<ClimbingWall>() == null)
                            {
                                other.GetComponent<Rigidbody>().isKinematic = false;
                                other.GetComponent<Animator>().SetBool("hang", false);
                                other.GetComponent<Animator>().Play("StandUp2");
                            }

                        }
                    }
                    else if(other.GetComponent<Animator>().GetFloat("Forward") < 0f && time>0.75f)
                    {
                        if (Down_object) {
                            other.GetComponent<Animator>().SetTrigger("climbDown");
                            other.gameObject.transform.position = Down_object.transform.position;
                            ManagerClass.Instance.playerUi.GetComponent<UI>().climbingLadder_audioEffect(other.gameObject.transform.position);
                            other.GetComponent<Animator>().SetFloat("Forward", 0);
                        }
                        else
                        {
                            // With no rung below, pulling back lets go of the wall.
                            other.GetComponent<Rigidbody>().isKinematic = false;
                            other.GetComponent<Animator>().SetBool("hang", false);
                            time = 0;
                        }
                    }
                    else if(ManagerClass.Instance.GetFixedButtonDown("Fire2") && time > 1f)
                    {
                            other.GetComponent<Rigidbody>().isKinematic = false;
                            other.GetComponent<Animator>().SetBool("hang", false);
                        other.GetComponent<RagDollManager>().RagDollTimer(1);
                            time = 0;
                    }
                    else if(other.GetComponent<Animator>().GetFloat("Forward")==0)
                    {
                        // With no input the player is put back on this rung and the hang state is
                        // set again every step, holding them in place.
                        other.gameObject.transform.position = this.transform.position;
                        other.GetComponent<Rigidbody>().isKinematic = true;
                        other.GetComponent<Animator>().SetBool("jump", false);
                        other.GetComponent<Animator>().SetTrigger("nonBattle");
                        other.GetComponent<Animator>().SetBool("hang", true);
                        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().noDelay = true;


                    }


                }
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && !other.GetComponent<RagDollManager>().on && !other.GetComponent<Player>().current_shield.gameObject.activeSelf && !other.GetComponent<Player>().current_subWeapon_item.gameObject.activeSelf)
        {
            // Leaving the rung turns physics back on, clears the camera's noDelay and resets time,
            // so re-entering starts the wait again.
            if (!other.GetComponent<Player>().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GroundedHold"))
            {
                other.GetComponent<Rigidbody>().isKinematic = false;
                other.GetComponent<Animator>().SetBool("hang", false);
                ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().noDelay = false;
                time = 0;
            }
        }
    }
}
