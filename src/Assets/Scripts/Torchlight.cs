/*
 * Sets the Player's lookLight to true on each physics step while a Player-tagged collider stays in
 * this trigger, and to false when it leaves.
 */
using UnityEngine;

public class Torchlight : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            other.gameObject.GetComponent<Player>().lookLight = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            other.gameObject.GetComponent<Player>().lookLight = true;
        }
    }
}
