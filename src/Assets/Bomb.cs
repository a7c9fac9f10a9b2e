/*
 * Throws this object as a bomb and later replaces it with an explosion. Start runs
 * SimulateProjectile, which pushes the Rigidbody up and forward. In normal style it then schedules
 * generatorExplosion after time; in trap style it starts OnTrap, which arms after time and
 * detonates once the UI's player or any object tagged monster comes within 5 units.
 * generatorExplosion packs damage, owner, attack style, property and force into a Weapon for the
 * spawned Explosion and destroys the bomb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public GameObject player;
    public float damage;
    public float time;
    public BombStyle bombStyle;
    public Weapon.AttackStyle attackStyle;
    public Weapon.WeaponProperty weaponProperty;
    public enum BombStyle
    {
        normal,
        trap
    }
    GameObject Projectile;
    Transform myTransform;
    public GameObject explosion;
    Animator anim;
    public float firingAngle = 45.0f;
    public float weaponForce = 1;
    void Start()
    {
        Projectile = this.gameObject;
        myTransform = this.transform;
        StartCoroutine(SimulateProjectile());
    }
    IEnumerator generatorExplosion(float damage, float time)
    {
        yield return new WaitForSeconds(time);
        Weapon w = new Weapon();
        w.damage = damage;
        w.player = player;
        w.attackStyle = this.attackStyle;
        w.weaponProperty = this.weaponProperty;
        w.weapon_force = weaponForce;
        GameObject tmp = Instantiate(explosion);
        tmp.GetComponent<Explosion>().player = player;
        tmp.GetComponent<Explosion>().destory = true;
        tmp.GetComponent<Explosion>().setWeapon(w);
        tmp.transform.position = this.gameObject.transform.position;
        Destroy(this.gameObject);
    }
    IEnumerator SimulateProjectile()
    {
        Projectile.SetActive(true);
        Debug.Log("throw");
        Projectile.transform.position =
            myTransform.position + new Vector3(0, 0, 0);

        // A single push of forward × 400 plus 600 upward, applied at the world point (0, 2, 0), so
        // the bomb's offset from that point also gives it spin.
        Projectile.GetComponent<Rigidbody>().AddForceAtPosition(
            this.transform.forward * 400 + new Vector3(0, 600, 0),
            new Vector3(0, 2, 0));
        switch (bombStyle)
        {
            case BombStyle.normal:
                StartCoroutine(generatorExplosion(damage, time));
                break;
            case BombStyle.trap:
                StartCoroutine(OnTrap(time));
                break;
        }
        yield return null;
    }
    IEnumerator OnTrap(float time)
    {
        bool IsNear = false;
        yield return new WaitForSeconds(time);
        while (true)
        {
            // Checked every 0.1 s; the UI's player also sets the trap off.
            float dist = Vector3.Distance(transform.position, ManagerClass.Instance.playerUi.GetComponent<UI>().player.transform.position);
            if (dist < 5f)
            {
                IsNear = true;
            }
            foreach (GameObject m in GameObject.FindGameObjectsWithTag("monster"))
            {
                dist = Vector3.Distance(transform.position, m.transform.position);
                if (dist < 5f)
                {
                    IsNear = true;
                }
            }
            if (IsNear)
            {
                StartCoroutine(generatorExplosion(damage, 0f));
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
    }
}
