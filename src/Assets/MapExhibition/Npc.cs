/*
 * Shows the shared action prompt, reading Talk, three units above this NPC while the player stays
 * in its trigger, and hides the prompt when the player leaves.
 */
using UnityEngine;
using UnityEngine.AI;

public class Npc : MonoBehaviour
{

    // Start is called before the first frame update
    public Monster mMonster;
    void Start()
    {
        mMonster = GetComponentInParent<Monster>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
     void updateCurrentItem(Collider other)
    {

        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui
            .SetActive(true);
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.transform.position
            = transform.position + new Vector3(0, 3f, 0);
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.GetComponent<TextMesh>().text
            = "Talk";
    }

    /// <summary>
    /// The prompt is re-shown and repositioned on every stay step, so it follows the NPC while it
    /// moves.
    /// </summary>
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
   
}
