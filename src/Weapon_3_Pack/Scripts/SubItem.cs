/*
 * Applies a consumable item to a Player or a Monster. After checks on the stack count and, for a
 * player, the animator state, it spawns an optional self-destroying effect, plays an animation and
 * acts by portion type: it restores a stat, hands the item to SetWeaponProperty, starts the
 * teleport coroutine, or throws a configured bomb. Only the Player overload then passes the item
 * to removeItem on ManagerClass's User component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;







public class SubItem : Item
{
    /// <summary>
    /// Picks the branch in Use; mp and stamina have cases only in the Player overload, so a Monster
    /// using such an item gets just the effect.
    /// </summary>
    public enum PortionType
    {
        hp,
        mp,
        stamina,
        wepon_property,
        teleport,
        bomb
    }
    public GameObject effect;

    public int etc_action_anim;

    public PortionType portionType;
    /// <summary>
    /// Amount passed to plusHp, RecoveryMp or RecoveryTiredStamina.
    /// </summary>
    public float recovery = 100;

    /// <summary>
    /// attackStyle, weaponProperty, time and damage are copied onto a thrown Bomb; the
    /// weaponProperty_ fields go along with the item itself into SetWeaponProperty.
    /// </summary>
    public Weapon.AttackStyle attackStyle;
    public Weapon.WeaponProperty weaponProperty;
    public float weaponProperty_damage;
    public float weaponProperty_time;
    public GameObject bomb;
    public float time;
    public float damage;

    /// <summary>
    /// Aim point for thrown bombs, reset at the start of each Use: one unit behind the user and two
    /// units up.
    /// </summary>
    Vector3 frontSight;
    private void Start()
    {
       
    }

    private void Update()
    {

    }


    public void Use(Player player)
    {
        frontSight = player.gameObject.transform.position + player.gameObject.transform.forward * -1 + new
       Vector3(0, 2, 0);
        // Nothing happens on an empty stack, or while the base layer is in any state other than
        // the one named Grounded.
        if (count <= 0)
            return;

        if(!player.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Grounded"))
           return;

        if (effect)
        {
            GameObject ef = GameObject.Instantiate(effect);
            ef.transform.position = player.gameObject.transform.position + new Vector3(0, 2, 0);
            ef.GetComponent<MyParticle>().play_end_destory = true;
        }
        switch (portionType)
        {
            case PortionType.hp:
                 player.m_Animator.SetTrigger("portion");
                player.plusHp(recovery);
                break;
            case PortionType.mp:
                player.m_Animator.SetTrigger("portion");
                player.RecoveryMp(recovery);
                break;
            case PortionType.stamina:
                player.m_Animator.SetTrigger("portion");
                player.RecoveryTiredStamina(recovery);
                break;
            case PortionType.wepon_property:
                player.m_Animator.SetInteger("etc_action", 3);
                // Applied only when a right-hand weapon is equipped.
                if (player.current_rightHand_weapon)
                {
                    player.SetWeaponProperty(this);
                }
                break;
            case PortionType.teleport:
                player.m_Animator.SetTrigger("portion");
                StartCoroutine(telePort(player));
                break;
            case PortionType.bomb:
                player.m_Animator.Play("throw");
                GameObject b = GameObject.Instantiate(bomb);
                b.GetComponent<Bomb>().player = player.gameObject;
                b.GetComponent<Bomb>().damage = this.damage;
                b.GetComponent<Bomb>().time = this.time;
                b.GetComponent<Bomb>().attackStyle = this.attackStyle;
                b.GetComponent<Bomb>().weaponProperty = this.weaponProperty;
                b.transform.position = new Vector3(player.transform.position.x,player.transform.position.y+1,player.transform.position.z);
                b.transform.Rotate(0, player.transform.eulerAngles.y + 180, 0);
                Vector3 newDir = frontSight - b.transform.position; // 회전할 방향
                // A 100-radian step turns fully onto newDir, so the bomb ends up facing
                // frontSight. Example: a player at the origin facing +z gives frontSight (0,2,-1),
                // bomb at (0,1,0), direction (0,1,-1), and the one-unit step along that forward
                // puts the bomb at about (0,1.71,-0.71).
                Vector3 direction = Vector3.RotateTowards(b.transform.forward, newDir, 100, 0.0f);
                Quaternion q = Quaternion.LookRotation(direction);
                b.transform.rotation = new Quaternion(q.x, q.y, q.z, q.w);
                b.transform.position = b.transform.position + b.transform.forward;
                break;
        }
        // Runs for every portion type once the early checks have passed.
        ManagerClass.Instance.GetComponent<User>().removeItem(this);
    }
    /// <summary>
    /// Monster counterpart: no animator-state check and no item removal, and the effect spawns at
    /// the aim point behind the monster instead of above it.
    /// </summary>
    public void Use(Monster player)
    {
        frontSight = player.gameObject.transform.position + player.gameObject.transform.forward * -1 + new
       Vector3(0, 2, 0);
        if (count <= 0)
            return;
        if (effect)
        {
            GameObject ef = GameObject.Instantiate(effect);
            ef.transform.position = player.gameObject.transform.position + player.gameObject.transform.forward*-1 + new Vector3(0, 2, 0);
            ef.GetComponent<MyParticle>().play_end_destory = true;
        }
        switch (portionType)
        {
            case PortionType.hp:

                player.anim.SetInteger("etc_action", 3);
                player.plusHp(recovery);
                break;
            case PortionType.wepon_property:
                player.anim.SetInteger("etc_action", 3);
                player.SetWeaponProperty(this);
                break;
            case PortionType.teleport:
                player.anim.SetInteger("etc_action", 3);
                StartCoroutine(telePort(player));
                break;
            case PortionType.bomb:

                player.anim.Play("throw");
                GameObject b = GameObject.Instantiate(bomb);
                b.GetComponent<Bomb>().player = player.gameObject;
                b.GetComponent<Bomb>().damage = this.damage;
                b.GetComponent<Bomb>().time = this.time;
                b.GetComponent<Bomb>().attackStyle = this.attackStyle;
                b.GetComponent<Bomb>().weaponProperty = this.weaponProperty;
                b.transform.position = new Vector3(player.transform.position.x, player.transform.position.y+1, player.transform.position.z);
                b.transform.Rotate(0, player.transform.eulerAngles.y + 180, 0);
                Vector3 newDir = frontSight - b.transform.position; // 회전할 방향
                Vector3 direction = Vector3.RotateTowards(b.transform.forward, newDir, 100, 0.0f);
                Quaternion q = Quaternion.LookRotation(direction);
                b.transform.rotation = new Quaternion(q.x, q.y, q.z, q.w);
                b.transform.position = b.transform.position + b.transform.forward;
                break;

        }
    }

    /// <summary>
    /// Both coroutines run on this item's own MonoBehaviour, so deactivating or destroying its
    /// GameObject stops them.
    /// </summary>
    IEnumerator telePort(Monster player)
    {
        yield return new WaitForSeconds(1);
    }
    IEnumerator telePort(Player player)
    {
        yield return new WaitForSeconds(1);
    }
}
