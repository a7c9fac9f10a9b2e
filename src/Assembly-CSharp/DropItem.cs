/*
 * Makes a world item collectible: while the player stands in the trigger and presses Fire1, pickUP
 * hands it to the Player component and destroys this object.
 */
using UnityEngine;

public class DropItem : MonoBehaviour
{
    public string item;


    // Start is called before the first frame update
    void Start()
    {

    }

    void pickUP(Collider other)
    {
        // The item is picked up only with empty hands: the shield, right-hand weapon and
        // sub-weapon item must all be inactive, or the press is ignored.
        if (!other.gameObject.GetComponent<Player>().current_shield.gameObject.activeSelf && !other.gameObject.GetComponent<Player>().current_rightHand_weapon.gameObject.activeSelf && !other.gameObject.GetComponent<Player>().current_subWeapon_item.gameObject.activeSelf)
        {

            if (item == "shield")
            {
                other.gameObject.GetComponent<ThirdPersonCharacter>().getAnimator().Play("PickUp");
                other.gameObject.GetComponent<Player>().PickUpShield();
                Destroy(this.gameObject);
            }
            // A stone is taken only while slingShot_r is active in the hierarchy; an item string
            // matching none of the three names is never picked up.
            if (item == "stone" && other.gameObject.GetComponent<Player>().slingShot.slingShot_r.activeInHierarchy)
            {
             
                other.gameObject.GetComponent<ThirdPersonCharacter>().getAnimator().Play("PickUp");
                other.gameObject.GetComponent<Player>().PickUpStone();
                Destroy(this.gameObject);
            }
            if (item == "iron_pipe")
            {
                other.gameObject.GetComponent<ThirdPersonCharacter>().getAnimator().Play("PickUp");
                other.gameObject.GetComponent<Player>().PickUpRightHandItem();

                Destroy(this.gameObject);
            }
        }

    }
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            if (ManagerClass.Instance.GetFixedButtonDown("Fire1"))
            {
                pickUP(other);
            }
        }
    }
}
