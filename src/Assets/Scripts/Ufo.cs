/*
 * When the player enters this trigger, teleports them to the girl NPC if she has more than 10 mp,
 * is over 10 units away, isCreepBall is off and react is clear; it also starts the necklace effect
 * and sends InteractHit to any light she is carrying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ufo : MonoBehaviour
{
    Player player;
    Npc1 girlNpc;

    public bool isCreepBall;

    bool react;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Fetched on each entry so Teleport acts on the current map's player and NPC.
            player = ManagerClass.Instance.currentGameInfo.currentMap.instance_player;
            girlNpc = ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc;

            // Strict tests: mp of exactly 10, or a gap of exactly 10 units, blocks the teleport.
            if (girlNpc.current_mp > 10 && Vector3.Distance(girlNpc.transform.position, player.transform.position) > 10f && !isCreepBall && !react)
            {
                //텔포
                Teleport();

                player.necklace.TeleportEffectOn();

                //도깨비 빛을 들고 있었다면 빛 놓아두기
                if (girlNpc.captureLight)
                {
                    girlNpc.captureLight.interactObject.SendMessage("InteractHit", SendMessageOptions.DontRequireReceiver);
                }

                //0.1초 대기후 반응하도록
                react = true;
                StartCoroutine(reactReadytime());
            }

        }
    }

    IEnumerator reactReadytime()
    {
        yield return new WaitForSeconds(0.1f);
        react = false;
        yield return null;
    }

    void Teleport()
    {
        player.transform.position = girlNpc.transform.position;

        //텔포 사운드 재생
        ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.transform.position = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position;
        ManagerClass.Instance.playerUi.GetComponent<UI>().teleportSound.Play();


        ManagerClass.Instance.currentGameInfo.currentMap.PlayCamCheck2();



    }

}
