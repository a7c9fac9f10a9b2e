/*
 * A trigger-based sight sensor under a character that tracks whether its owner sees an opposing
 * character: a monster seeing the player, or the player seeing a monster. Entering the trigger
 * records the target's position and sets isLook unless the target is dead. Exiting starts
 * LookDelay, which clears isLook after one second, and re-entering within that second cancels the
 * pending clear. Other code reads IsLook and LookObjPosition, and lookLight lets it push a
 * position to look at.
 */
using UnityEngine;
using System.Collections;

public class View : MonoBehaviour
{
    public bool isLook;
    public Vector3 LookObjPosition = new Vector3(-100,-100,-100);
    public GameObject LookObj;
    public GameObject myObject;
    // Use this for initialization
    void Awake()
    {
        // The owner is the nearest ThirdPersonCharacter above this object, and its tag decides
        // which side of the check it is on.
        myObject = gameObject.GetComponentInParent<ThirdPersonCharacter>().gameObject;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.GetComponentInParent<ThirdPersonCharacter>()==null)
        {
            return;
        }
        GameObject target = other.gameObject.GetComponentInParent<ThirdPersonCharacter>().gameObject;
        if (myObject.tag == "monster" && target.gameObject.tag == "Player")
        {
            // Stopping by name works because both OnTriggerExit branches start LookDelay by its
            // string name, so a target that comes back within a second keeps sight alive.
            StopCoroutine("LookDelay");
            LookObjPosition = target.transform.position;
            // LookObj is only recorded when a monster sees the player; the player branch stores
            // just the position.
            LookObj = target;
            isLook = true;
            if (target.GetComponent<Player>().IsDead)
            {
                isLook = false;
            }
        }
        else if (myObject.tag == "Player" && target.gameObject.tag == "monster")
        {
            StopCoroutine("LookDelay");
            LookObjPosition = target.transform.position;
            isLook = true;
            if (target.GetComponent<Monster>().isDie)
            {
                isLook = false;
            }
        }
        else
        {
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponentInParent<ThirdPersonCharacter>() == null)
        {
            return;
        }

        GameObject target = other.gameObject.GetComponentInParent<ThirdPersonCharacter>().gameObject;
        if (myObject.tag == "monster" && target.tag == "Player")
        {
            StartCoroutine("LookDelay");
            LookObjPosition = target.transform.position;

            isLook = true;
            if (target.GetComponent<Player>().IsDead)
            {
                isLook = false;
            }
        }
        else if (myObject.tag == "Player" && target.tag == "monster")
        {
            StartCoroutine("LookDelay");
            LookObjPosition = target.transform.position;

            isLook = true;
            if (target.GetComponent<Monster>().isDie)
            {
                isLook = false;
            }
        }
        else
        {
        }
    }

    IEnumerator LookDelay()
    {
        yield return new WaitForSeconds(1);
        // For a Player owner the light flag raised by lookLight is dropped together with sight.
        isLook = false;
        if (myObject.tag == "Player" )
        {
            myObject.GetComponent<Player>().lookLight = false;
        }
        yield return null;
    }

    public bool IsLook()
    {
        return isLook;
    }

    public void lookLight(Vector3 v)
    {
        if (myObject != null)
           {
            if (myObject.tag == "Player" )
            {
                myObject.GetComponent<Player>().lookLight = true;
            }
            else
            {
                // The integer Random.Range excludes its upper bound, so 50 of the 100 values pass,
                // giving a non-player owner a 50% chance to turn toward v.
                if (Random.Range(0, 100) < 50)
                {
                    isLook = true;
                    LookObjPosition = v;
                }
            }
        }
    }
}
