/*
 * While the Player stands in this light area holding GroundedBlock, shows the shield's reflect
 * effect aimed at a point behind and above the player. Otherwise, and on leaving or disabling,
 * hides it. A girlNpc inside has her mp held at maximum.
 */
using UnityEngine;

public class LightPoint : MonoBehaviour {
    private GameObject reflectEffect;

    void Start () {

    }

    void OnTriggerExit(Collider other) {
        if (other.tag == "Player") {
            reflectEffect.gameObject.SetActive(false);
        }
    }

    void OnTriggerStay(Collider other) {
        if (other.tag == "Player") {
            Player player = other.GetComponent<Player>();
            reflectEffect = player.current_shield.GetComponent<Shield>().reflectEffect;

            if (other.GetComponent<Player>().m_Animator != null) {
                if (player.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("GroundedBlock") == true) {
                    float dis = Vector3.Distance(transform.position, player.transform.position);

                    // The target lies 10 units behind the player at a height of 8 minus the cubed
                    // distance: at distance 1 it is 7 units up, at 2 it is level, and beyond 2 it
                    // drops below.
                    Vector3 pos = player.transform.position + player.transform.forward * -10f + new Vector3(0, 8 - dis * dis * dis, 0);

                    reflectEffect.gameObject.SetActive(true);

                    reflectEffect.transform.LookAt(pos);
                } else {
                    reflectEffect.gameObject.SetActive(false);
                }
            } else {
                reflectEffect.gameObject.SetActive(false);
            }
        }
        if (other.tag == "girlNpc") {
            ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.current_mp = ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.max_mp;
        }
    }
    void OnDisable() {
        if(reflectEffect) {
            reflectEffect.gameObject.SetActive(false);
        }
    }
}
