/*
 * Teleports the player to move_pos when it enters this trigger. It also retargets the follow
 * camera and carries the girl NPC along if that NPC is being held. On entry, the first block puts
 * the shared action label 3 units above the warp with the text "Warp", and the second block then
 * hides it and does the move. On exit, the player's action input is re-enabled.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class Warp : MonoBehaviour
{
    public Transform move_pos;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(true);
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.transform.position = this.transform.position + new Vector3(0, 3, 0);
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.GetComponent<TextMesh>().text = "Warp";
        }
        if (other.gameObject.tag == "Player")
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(false);

            ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().startSetCam(move_pos);
            other.gameObject.transform.position = move_pos.position;
            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.isHold)
            {
                // The held NPC lands 5 units above the destination rather than exactly on it.
                ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.transform.position = move_pos.position + new Vector3(0, 5, 0);
            }
            
        }
    }



    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = true;
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(false);
        }
    }

    
}
