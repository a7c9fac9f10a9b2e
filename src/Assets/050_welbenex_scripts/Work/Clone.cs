/*
 * Runs two teleport paths tied to this trigger. The walking path starts when the player enters the
 * trigger while the girl NPC has more than 10 mp and skill3's object is inactive. It moves the
 * player, and a held NPC, to telePort, then plays the sounds and calls PlayCamCheck2. The flying
 * path is checked every frame while skill3 is active: an aircraft within 20 units is moved to
 * telePort2 and its fly points are restored. Both paths hit creepBallRobot first when it is set,
 * and both re-read player and girlNpc from the current map before use.
 */
using UnityEngine;

public class Clone : MonoBehaviour
{
    // Start is called before the first frame update
    private Player player;
    private Npc1 girlNpc;
    public Transform  telePort;
    public Transform telePort2;
    public BallRobot6 creepBallRobot;

    void Start()
    {
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            player = ManagerClass.Instance.currentGameInfo.currentMap.instance_player;
           girlNpc = ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc;
            // The walking path runs only while skill3's object is inactive; while it is active,
            // the aircraft check in Update covers this trigger instead.
            if (girlNpc.current_mp > 10 && !ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.activeSelf )
            {
               
                Teleport();
                player.necklace.TeleportEffectOn();
                ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.transform.position = player.transform.position;
                ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.Play();

                ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReactionSound.transform.position = player.transform.position;
                ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReactionSound.Play();

                ManagerClass.Instance.currentGameInfo.currentMap.PlayCamCheck2();
                Debug.Log("te1");
            }
        }

    }
    void Teleport() {
        if (creepBallRobot != null)
        {
            creepBallRobot.InteractHit();
        }
       
        // Only the player moves unconditionally; the NPC follows only when isHold is set.
        player.transform.position = telePort.position;
        if (girlNpc.isHold)
        {
            // The held NPC lands 2 units above the target, so a target at (5,0,5) puts her at
            // (5,2,5).
            girlNpc.transform.position = telePort.position + new Vector3(0, 2,0);
        }
    }
    void Teleport2()
    {
        if (creepBallRobot != null)
        {
            creepBallRobot.InteractHit();
        }
        // telePort2 is optional; when it is unset, the aircraft goes to the same point the walking
        // path uses.
        if (telePort2 != null)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.transform.position = telePort2.position;
        }
        else
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.transform.position = telePort.position;
        }
       
        // The aircraft is moved before OnFlyTeleportOutOfControl is called, so that call sees it
        // already at the destination.
        ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.GetComponent<Skill3>().OnFlyTeleportOutOfControl();
    }

        // Update is called once per frame
        void Update()
    {
        if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.activeSelf == true) {
            if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft != null)
            {
                player = ManagerClass.Instance.currentGameInfo.currentMap.instance_player;
                girlNpc = ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc;
                Transform skill3_tr = ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.transform;
                // Only the necklace sound is repositioned before Teleport2; the teleport sound is
                // moved after it.
                ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReactionSound.transform.position = player.transform.position;
                // Distance is measured to this object's pivot, not to its collider; 19.9 units
                // triggers, 20 does not.
                float dis = Vector3.Distance(skill3_tr.position, this.transform.position);
                if (dis < 20 && girlNpc.current_mp > 10)
                {
                  
                    player.necklace.TeleportEffectOn();
                    Teleport2();
                    ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.transform.position = player.transform.position;
                    ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.Play();
                    ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReactionSound.Play();
                    // Runs only on this path, so walking through the trigger restores no fly
                    // points.
                    girlNpc.RecoveryFlyPoint(12.5f);
                    Debug.Log("ref");

                }
            }
        }
    }
  
}
