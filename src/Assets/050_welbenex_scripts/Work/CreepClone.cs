/*
 * Loads scene index nextScene once this object is purified. Purification happens when the player
 * walks in with mp above 10 and skill3 inactive, or when skill3's aircraft comes within 15 units
 * with mp above 10. An aircraft in range with mp at 10 or below instead zeroes the NPC's fly
 * points every frame. isPure makes sure the fade-and-load coroutine starts only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreepClone : MonoBehaviour
{
    // Start is called before the first frame update
    public int  nextScene;
    private Player player;
    private Npc1 girlNpc;
    private bool isPure=false;
    void Start()
    {
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            player = ManagerClass.Instance.currentGameInfo.currentMap.instance_player;
            girlNpc = ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc;
            // The isPure check blocks a second scene load if the aircraft path has already
            // purified this object.
            if (girlNpc.current_mp > 10 && !ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.activeSelf && isPure == false)
            {
                Purify();
                player.necklace.TeleportEffectOn();
                
            }
        }

    }
        IEnumerator PurifyTime()
    {
        ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.transform.position= ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position;
        ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.Play();
        Debug.Log("pure");
        ManagerClass.Instance.playerUi.GetComponent<UI>().FadeOutEffect(new Color(255, 255, 255), 0.25f, 0.01f);
        // The fade runs for 0.5 s; the panel is then forced fully opaque so the load happens
        // behind a covered screen.
        yield return new WaitForSeconds(0.5f);
        ManagerClass.Instance.playerUi.GetComponent<UI>().fade_panel.GetComponent<UnityEngine.UI.Image>().color = new Color(255, 255, 255, 1);
        ManagerClass.Instance.currentGameInfo.LoadScene(nextScene);
    }
    void Purify() {
        // isPure is set before the coroutine starts, so both the trigger and Update see it on
        // their next check.
        isPure = true;
        StartCoroutine(PurifyTime());
    }
    // Update is called once per frame
    void Update()
    {
       
        if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.activeSelf == true&& isPure==false) {
            if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft != null)
            {
                Transform skill3_tr = ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.aircraft.transform;
                float dis = Vector3.Distance(skill3_tr.position, this.transform.position);
                // The range is 15 units here, tighter than the 20 used by Clone's aircraft check.
                if (dis < 15)
                {
                    player = ManagerClass.Instance.currentGameInfo.currentMap.instance_player;
                    girlNpc = ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc;
                    if (girlNpc.current_mp > 10)
                    {
                        player.necklace.TeleportEffectOn();
                        Purify();
                    }
                    else {
                        // Runs every frame while the aircraft stays within 15 units and mp is at
                        // or below 10, holding the fly points at zero.
                        girlNpc.currentFlypoint = 0;

                    }
                }
            }
        }
    }
}
