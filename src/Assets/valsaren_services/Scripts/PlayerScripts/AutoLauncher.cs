/*
 * Fires copies of a template bullet from this transform. Enabling the object starts a loop that
 * shoots at once and then every shot_interval seconds. Disabling the object stops the loop.
 */
using System.Collections;
using UnityEngine;

// The robot's gun: while active it fires its bullet forward at an interval.
public class AutoLauncher : MonoBehaviour
{
    public Bullet bullet;
    public GameObject player; // the robot that shoots
    /// <summary>
    /// 0.5 gives two shots a second.
    /// </summary>
    [SerializeField] float shot_interval = 0.5f;

    void OnEnable()
    {
        StartCoroutine(shot());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator shot()
    {
        while (true)
        {
            GameObject newBullet = Instantiate(bullet.gameObject);
            newBullet.GetComponent<Bullet>().destory = false;
            // Each copy gets a new Weapon built from the template's damage and force, so no two
            // shots share a weapon object.
            newBullet.GetComponent<Bullet>().w = new Weapon();
            newBullet.GetComponent<Bullet>().w.damage = bullet.damage;
            newBullet.GetComponent<Bullet>().w.weapon_force = bullet.weapon_force;
            newBullet.GetComponent<Bullet>().w.player = player;
            newBullet.GetComponent<Bullet>().shot_player = player;
            newBullet.transform.rotation = transform.rotation;
            // The copy starts one unit ahead along the launcher's forward, with the launcher's
            // rotation.
            newBullet.transform.position = transform.position + transform.forward;
            yield return new WaitForSeconds(shot_interval);
        }
    }
}
