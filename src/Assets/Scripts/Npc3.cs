/*
 * Keeps this NPC ragdolled without a time limit while it has no player reference, and shows a
 * "Talk" prompt above it while the player is inside its trigger, hiding it when they leave.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Npc3 : MonoBehaviour
{
    public Quest quest;
    public Transform cockpit;
    GameObject player;
    void Start()
    {
        
    }

    void Update()
    {
        if (player)
        {
            
            
        }
        else
        {
            // The flags are set once; later frames see on already true and skip.
            if (!GetComponent<RagDollManager>().on)
            {
                GetComponent<RagDollManager>().on = true;
                GetComponent<RagDollManager>().noLimitRagTime = true;
            }
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            updateCurrentItem(other);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(false);
        }
    }
    void updateCurrentItem(Collider other)
    {
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(true);
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.transform.position = transform.position + new Vector3(0, 3, 0);
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.GetComponent<TextMesh>().text = "Talk";
    }
}
