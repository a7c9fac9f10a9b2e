/*
 * A light trigger that pulls the girl NPC into its beam. While the NPC is inside the trigger and
 * the beam reaches it unobstructed, the NPC is steered to holdPoint and flagged as lit. Once it is
 * held, the light drains player stamina while the player stands still, and drains the NPC's fly
 * points. Disabling the light or the NPC leaving releases it where it stands.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;


public class CaptureLight : MonoBehaviour {

    public Npc1 girlNpc;
    public Transform lightOrigin;
    public Transform holdPoint;
    public GameObject interactObject;
    public float onTime;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
    }
    void OnDisable()
    {
        if (girlNpc) {
            girlNpc.captureLight = null;
            girlNpc.isLight = false;
            girlNpc.MovePosition = girlNpc.transform.position;
            girlNpc.save_pos = girlNpc.transform.position;
        }
        onTime = 0;
    }
    void OnTriggerStay(Collider other)
    {
       if(other.tag == "girlNpc")
        {
            // The ray goes along lightOrigin.forward, not toward the NPC, and is cut off at the
            // NPC's distance. A hit counts only when the beam points at the NPC and nothing nearer
            // is in the way.
            float dist = Vector3.Distance(lightOrigin.position, girlNpc.transform.position);
            Debug.DrawRay(lightOrigin.position, lightOrigin.forward, Color.green);
            RaycastHit hit;
            if (Physics.Raycast(lightOrigin.position, lightOrigin.forward, out hit, dist))
            {
                if (hit.collider.GetComponentInParent<Npc1>())
                {
                    if (hit.collider.GetComponentInParent<Npc1>().gameObject.tag == "girlNpc")
                    {
                        if (!girlNpc.isHold)
                        {
                            girlNpc.MovePosition = holdPoint.position;
                            girlNpc.isLight = true;
                            girlNpc.captureLight = this;
                            onTime = 0;
                        }
                        else if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player.m_Animator.GetFloat("Forward") < 0.1f)
                        {
                            // Inside a physics callback Time.deltaTime is the fixed step, so these
                            // drains come to 25 stamina and 10 fly points per second of contact.
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.consumeStamina(25 * Time.deltaTime);
                        }
                        if (girlNpc.currentFlypoint>0)
                        {
                            girlNpc.consumeFlyPoint(10*Time.deltaTime);
                        }       
                    }
                    
                }
                else
                {
                    onTime += Time.deltaTime;
                }
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "girlNpc")
        {
            girlNpc.captureLight = null;
            girlNpc.isLight = false;
            girlNpc.MovePosition = girlNpc.transform.position;
            girlNpc.save_pos = girlNpc.transform.position;
        }
    }
}
