/*
 * A creep hazard that reacts to the player standing in its trigger, based on the girl NPC's mp.
 * With mp above 10 and indestructible unset, Extinction hides obj, shows extinctionEffect, plays
 * the sounds and starts ReincarnationTime, which restores the creep after 15 s. In every other
 * case, Attack turns all the player's renderers to creep_material, enables the ragdoll with no
 * time limit, marks the player dead and pulls them to the creep. The on flag disables the trigger
 * for the 15 s gap. Start also starts a looping creep sound at this position and, for destructible
 * creeps only, the vessel flicker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Creep : MonoBehaviour
{
    
        public GameObject[] blood_vesselList;
        public Material blood_vessel_def_mat;
        public Material blood_vessel_reaction_mat;
        public bool on = true;
    public bool indestructible;
    public GameObject extinctionEffect;
    public GameObject obj;
    public Material creep_material;
    // Start is called before the first frame update
    void Start()
    {
        if (!indestructible)
        {
            StartCoroutine(BloodVesselEffect());
        }
        // The int overload of Random.Range excludes its maximum, so one of creepSound entries 0 to
        // 3 is chosen; the array needs at least four entries.
        AudioSource GS = Instantiate(ManagerClass.Instance.playerUi.GetComponent<UI>().creepSound[Random.Range(0, 4)]);
        GS.transform.position = this.transform.position;
        GS.Play();
        GS.loop = true;

    }

    // Update is called once per frame
    void Update()
    {
    }
    
    IEnumerator BloodVesselEffect()
    {
        while (true)
        {
            // Every 0.25 s, while mp is above 10, each vessel independently gets the reaction
            // material with a 50% chance; at 10 or below, all vessels fall back to the default
            // material.
            yield return new WaitForSeconds(0.25f);

            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.current_mp > 10)
            {

                for (int i = 0; i < blood_vesselList.Length; i++)
                {
                    if (Random.Range(0f, 100f) < 50f)
                    {
                        blood_vesselList[i].GetComponent<Renderer>().material = blood_vessel_reaction_mat;
                    }
                    else
                    {
                        blood_vesselList[i].GetComponent<Renderer>().material = blood_vessel_def_mat;
                    }
                }
            }
            else
            {
                for (int i = 0; i < blood_vesselList.Length; i++)
                {
                    blood_vesselList[i].GetComponent<Renderer>().material = blood_vessel_def_mat;
                }

            }
        }
    }
    void Attack() {
        Renderer[] renders = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].material = creep_material;
        }
        ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager>().on = true;
        ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager>().noLimitRagTime = true;
        ManagerClass.Instance.currentGameInfo.currentMap.instance_player.IsDead = true;
        // Moving the ragdolled player onto the creep's position keeps them in the trigger, so the
        // attack keeps firing while on stays true.
        ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position = this.transform.position;

    }
    
    void Extinction() {
       
        ManagerClass.Instance.currentGameInfo.currentMap.instance_player.necklace.TeleportEffectOn();
        // Clearing on stops OnTriggerStay from acting again until ReincarnationTime sets it back
        // after 15 s.
        this.on = false;
        obj.SetActive(false);
        extinctionEffect.SetActive(true);
        StartCoroutine(ReincarnationTime());
        ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReactionSound.transform.position = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position;
        ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReactionSound.Play();

        ManagerClass.Instance.playerUi.GetComponent<UI>().creepExtinctionSound.transform.position = this.transform.position;
        ManagerClass.Instance.playerUi.GetComponent<UI>().creepExtinctionSound.Play();
    }
    void OnTriggerStay(Collider other)
    {
        // OnTriggerStay fires on every physics step of overlap, so this check repeats for as long
        // as the player stays inside.
        if (other.tag == "Player" && on==true)
        {
            // Indestructible creeps always take the Attack branch, whatever the mp.
            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.current_mp > 10 && !this.indestructible)
            {
                Extinction();
            }
            else { 
            
                Attack();
              
            }
        }
    }
    IEnumerator ReincarnationTime() {
        yield return new WaitForSeconds(15f);
        extinctionEffect.SetActive(false);
        obj.SetActive(true);
        this.on = true;

    }

}
