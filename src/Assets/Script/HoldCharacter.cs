/*
 * Reparents any ThirdPersonCharacter that enters the trigger to this object's parent, so it moves
 * along with it, and detaches it to the scene root on exit.
 */
using UnityEngine;

public class HoldCharacter : MonoBehaviour {

    private void OnTriggerEnter(Collider other) {
        if (other.GetComponent<ThirdPersonCharacter>() != null) {
            other.transform.parent = gameObject.transform.parent;
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.GetComponent<ThirdPersonCharacter>() != null) {
            other.transform.parent = null;
        }
    }
}
