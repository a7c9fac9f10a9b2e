/*
 * Provides the ranged attack used by both players and monsters. shot is called repeatedly and
 * works as a two-step switch: it first arms the weapon through the shotDelay coroutine, then, once
 * armed and the animator is in a shotReady-tagged state, it triggers the attack animation and
 * starts shotBullet. shotBullet works out an aim point and spawns shot_number volleys spaced by
 * its time argument, each shaped by bulletStyle. shotReady and onDelay are the shared state:
 * OnEnable disarms, shotDelay arms, and a player's shot disarms again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class Spell : Item
{
    public enum AttackStyle { attack, back_attack, dash_attack, block }
    public enum BulletStyle { normal, shotgun, bomb, rocket_launcher, emanation }
  
    public float attackDist;
    public float mp;
    public Animator anim;
    public Bullet bullet;
    public Bomb bomb;
    public Vector3 frontSight;
    public AttackStyle attackStyle;
    public BulletStyle bulletStyle;
    public GameObject hangWeapon;
    public GameObject shotPos;
    public Transform camTr;
    public GameObject showReadyBullet;
    public float speed = 1;
    public float shotBulletTime = 0.05f;
    public float shotDelayTime = 0.05f;
    public float bombTime = 3f; 
    /// <summary>
    /// Written to the animator's Attack integer to pick the attack animation.
    /// </summary>
    public int anim_attack =10;
    /// <summary>
    /// True while shotDelay is waiting, so repeated shot calls start only one arming coroutine.
    /// </summary>
    public bool onDelay;
    /// <summary>
    /// Distance each projectile is pushed along its final aim direction after it has been placed.
    /// </summary>
    public float bullet_start_position = 1;
    /// <summary>
    /// Number of volleys per shot, each waited for separately; for example 3 volleys with
    /// shotBulletTime 0.05 finish about 0.15 s after the start delay.
    /// </summary>
    public int shot_number = 1;
    public bool knockDownEnable = true;
    public enum SpellType { main, sub, sub2 }
    public SpellType spellType;
    public AttackStyle getAttackStyle() { return attackStyle; }
    /// <summary>
    /// Armed flag: false after OnEnable and after each player shot, and set true only by shotDelay.
    /// </summary>
    public bool shotReady = true;

    // Use this for initialization
    void Start()
    {
    }
    void OnEnable()
    {
        onDelay = false;
        // Each activation starts disarmed, so the first shot call only begins the arming delay.
        shotReady = false;
        if (hangWeapon)
        {
            hangWeapon.SetActive(false);
        }
        if (showReadyBullet)
        {
            showReadyBullet.SetActive(false);
        }
    }
    void OnDisable()
    {
        if (showReadyBullet)
        {
            showReadyBullet.SetActive(false);
        }
    }
    void Awake()
    {
        // player must already be assigned when the object wakes, because the Animator is read from
        // it here.
        anim = player.GetComponent<Animator>();
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void shot()
    {
        // Not armed: start arming only when no delay is running and the character is in a state
        // tagged grounded. Otherwise the call does nothing.
        if (!shotReady)
        {
            if (!onDelay)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("grounded"))
                {
                    StartCoroutine(shotDelay(shotDelayTime));
                }
            }
        }
        else
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("shotReady"))
            {
                if (player.tag == "Player")
                {
                    // A player's shot disarms the weapon, so the next shot call must arm it again.
                    shotReady = false;
                    anim.SetFloat("Weapon_speed", speed);
                    anim.SetInteger("Attack", anim_attack);
                    StartCoroutine(shotBullet(shotBulletTime));             //마법 동작후 일정후에 
                    Debug.Log("shot");
                }
                // A monster's shot leaves shotReady set, so it can fire again whenever its
                // animator is in a shotReady state.
                if (player.tag == "monster")
                {
                    anim.SetFloat("Weapon_speed", speed);
                    anim.SetInteger("Attack", anim_attack);
                    StartCoroutine(shotBullet(shotBulletTime));
                }
            }
        }
    }
    public IEnumerator shotDelay(float time)
    {
        onDelay = true;
        anim.Play("preBowReady");
        if (showReadyBullet)
        {
            showReadyBullet.SetActive(true);
        }
        yield return new WaitForSeconds(time);
        shotReady = true;
        onDelay = false;
        yield return null;
    }
    public IEnumerator shotBullet(float time)
    {
        yield return new WaitForSeconds(0.01f);
        if (showReadyBullet)
        {
            showReadyBullet.SetActive(false);
        }

        // Fallback aim point one unit behind the shooter and 1.5 up; for the Player it is replaced
        // by the camera ray result below.
        frontSight = player.gameObject.transform.position + player.gameObject.transform.forward * -1 + new Vector3(0, 1.5f, 0);
        if (player.tag == "Player")
        {
            RaycastHit hit;
            Vector3 p1 = ManagerClass.Instance.playerUi.GetComponent<UI>().cam.transform.position;
            // Aims at whatever the camera's centre ray hits within 1000 units, or at the point
            // 1000 units along that ray when nothing is hit.
            if (Physics.Raycast(p1, ManagerClass.Instance.playerUi.GetComponent<UI>().cam.transform.forward, out hit, 1000f))
            {
                frontSight = hit.point;
                Debug.Log("hit " + hit.collider.gameObject.tag);
            }
            else
            {
                frontSight = p1 + ManagerClass.Instance.playerUi.GetComponent<UI>().cam.transform.forward * 1000;
            }
            // Every object tagged monster is told the spell's position on each player shot. Each
            // such object needs a Monster component with m_view set for this loop to complete.
            foreach (GameObject obj in GameObject.FindGameObjectsWithTag("monster"))
            {
                Monster m = obj.GetComponent<Monster>();
                m.m_view.lookLight(this.transform.position);
            }
        }
        int number = 0;
        // Each volley waits time seconds before spawning, so even a single volley fires
        // shotBulletTime after the 0.01 s start delay.
        while (number < shot_number)
        {
            number ++;
            yield return new WaitForSeconds(time);
            switch (bulletStyle)
            {
                case BulletStyle.normal:
                    // Monsters fire for free. A player fires only while this object is still
                    // active and consumeMp returns true, and the && order means a deactivated
                    // spell never calls consumeMp. The cost is paid once per volley, even for the
                    // six-pellet shotgun.
                    if (player.tag == "monster" || (gameObject.activeSelf && player.GetComponent<Player>().consumeMp(mp)))
                    {
                        GameObject newBullet = Instantiate(bullet.gameObject);
                        newBullet.GetComponent<Bullet>().destory = false;

                        // The copy gets a fresh Weapon carrying the template's damage and force
                        // plus the shooter, so the hit data travels with the projectile.
                        newBullet.GetComponent<Bullet>().w = new Weapon();
                        newBullet.GetComponent<Bullet>().w.damage = bullet.damage;

                        newBullet.GetComponent<Bullet>().w.weapon_force = bullet.GetComponent<Bullet>().weapon_force;

                        if (!knockDownEnable)
                        {

                            newBullet.GetComponent<Bullet>().w.attackStyle = Weapon.AttackStyle.attack;
                        }
                        else
                        {

                            newBullet.GetComponent<Bullet>().w.attackStyle = Weapon.AttackStyle.knock_down;
                        }
                        newBullet.GetComponent<Bullet>().w.player = player;
                        newBullet.GetComponent<Bullet>().shot_player = player;
                        newBullet.transform.position = shotPos.transform.position;

                        // The yaw set here only seeds the current forward; the rotation assigned
                        // below is built from the aim direction.
                        newBullet.transform.Rotate(0, player.transform.eulerAngles.y + 180, 0);

                        Vector3 targetDir = frontSight - newBullet.transform.position;
                        // With 100 radians as the limit the vector turns fully onto targetDir, and
                        // a magnitude change of 0 keeps forward's unit length. newDir is therefore
                        // the unit direction towards frontSight.
                        Vector3 newDir = Vector3.RotateTowards(newBullet.transform.forward, targetDir, 100, 0);
                        Quaternion tmpRotation = Quaternion.LookRotation(newDir);
                        newBullet.transform.rotation = new Quaternion(tmpRotation.x, tmpRotation.y, tmpRotation.z, tmpRotation.w);
                        newBullet.transform.position = newBullet.transform.position + newBullet.transform.forward * bullet_start_position;
                    }
                    break;
                case BulletStyle.shotgun:
                    if (player.tag == "monster" || (gameObject.activeSelf && player.GetComponent<Player>().consumeMp(mp)))
                    {
                        // Six pellets, for i from -3 to 2. Each aim vector is shifted by (i + 0.5)
                        // * 0.1 on both x and z, giving -0.25, -0.15, -0.05, 0.05, 0.15 and 0.25,
                        // which fans them around frontSight.
                        for (int i = -3; i < 3; i++)
                        {
                            GameObject newBullet = Instantiate(bullet.gameObject);
                            newBullet.GetComponent<Bullet>().destory = false;
                            newBullet.GetComponent<Bullet>().w = new Weapon();
                            newBullet.GetComponent<Bullet>().w.damage = bullet.damage;

                            // Pellets always use the collision style whatever knockDownEnable
                            // says, and they spawn 1 unit above the player's position instead of
                            // at shotPos.
                            newBullet.GetComponent<Bullet>().w.attackStyle = Weapon.AttackStyle.collision;
                            newBullet.GetComponent<Bullet>().shot_player = player;
                            newBullet.GetComponent<Bullet>().w.player = player;
                            newBullet.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 1, player.transform.position.z); ;
                            newBullet.transform.Rotate(0, player.transform.eulerAngles.y + 180, 0);

                            Vector3 targetDir = frontSight - newBullet.transform.position;
                            targetDir += new Vector3((i + 0.5f) * 0.1f,0, (i + 0.5f) * 0.1f);
                            Vector3 newDir = Vector3.RotateTowards(newBullet.transform.forward, targetDir, 100, 0);
                            Quaternion tmpRotation = Quaternion.LookRotation(newDir);
                            newBullet.transform.rotation = new Quaternion(tmpRotation.x, tmpRotation.y, tmpRotation.z, tmpRotation.w);
                            newBullet.transform.position = newBullet.transform.position + newBullet.transform.forward * bullet_start_position;
                        }
                    }
                    break;
                case BulletStyle.bomb:
                    if (player.tag == "monster" || (gameObject.activeSelf && player.GetComponent<Player>().consumeMp(mp)))
                    {
                        GameObject newBullet = Instantiate(bomb.gameObject);
                        newBullet.GetComponent<Bomb>().player = player;
                        // Bomb copies take their damage from the template bomb and their time from
                        // bombTime, and they receive no Weapon data.
                        newBullet.GetComponent<Bomb>().damage = bomb.damage;      // 공격력도 무기꺼 들고옴
                        newBullet.GetComponent<Bomb>().time = bombTime;
                        newBullet.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 1, player.transform.position.z); ;
                        newBullet.transform.Rotate(0, player.transform.eulerAngles.y + 180, 0);

                        Vector3 targetDir = frontSight - newBullet.transform.position;
                        Vector3 newDir = Vector3.RotateTowards(newBullet.transform.forward, targetDir, 100, 0);
                        Quaternion tmpRotation = Quaternion.LookRotation(newDir);
                        newBullet.transform.rotation = new Quaternion(tmpRotation.x, tmpRotation.y, tmpRotation.z, tmpRotation.w);
                        newBullet.transform.position = newBullet.transform.position + newBullet.transform.forward * bullet_start_position;
                    }
                    break;
                case BulletStyle.rocket_launcher:
                    if (player.tag == "monster" || (gameObject.activeSelf && player.GetComponent<Player>().consumeMp(mp)))
                    {
                        GameObject newBullet = Instantiate(bullet.gameObject);
                        newBullet.GetComponent<Bullet>().destory = false;
                        newBullet.GetComponent<Bullet>().w = new Weapon();
                        newBullet.GetComponent<Bullet>().w.damage = bullet.damage;
                        if (!knockDownEnable)
                        {

                            newBullet.GetComponent<Bullet>().w.attackStyle = Weapon.AttackStyle.attack;
                        }
                        else
                        {

                            newBullet.GetComponent<Bullet>().w.attackStyle = Weapon.AttackStyle.knock_down;
                        }
                        newBullet.GetComponent<Bullet>().w.player = player;
                        newBullet.GetComponent<Bullet>().shot_player = player;
                        // Unlike the other styles, no yaw is applied first; the rotation comes
                        // only from the aim direction.
                        newBullet.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 1, player.transform.position.z);
                        Vector3 targetDir = frontSight - newBullet.transform.position;
                        Vector3 newDir = Vector3.RotateTowards(newBullet.transform.forward, targetDir, 100, 0);
                        Quaternion tmpRotation = Quaternion.LookRotation(newDir);
                        newBullet.transform.rotation = new Quaternion(tmpRotation.x, tmpRotation.y, tmpRotation.z, tmpRotation.w);
                        newBullet.transform.position = newBullet.transform.position + newBullet.transform.forward * bullet_start_position;
                    }
                    break;
                case BulletStyle.emanation:
                    if (player.tag == "monster" || (gameObject.activeSelf && player.GetComponent<Player>().consumeMp(mp)))
                    {
                        GameObject newBullet = Instantiate(bullet.gameObject);
                        newBullet.GetComponent<Bullet>().destory = false;

                        newBullet.GetComponent<Bullet>().w = new Weapon();
                        newBullet.GetComponent<Bullet>().w.damage = bullet.damage;
                        if (!knockDownEnable)
                        {

                            newBullet.GetComponent<Bullet>().w.attackStyle = Weapon.AttackStyle.attack;
                        }
                        else
                        {

                            newBullet.GetComponent<Bullet>().w.attackStyle = Weapon.AttackStyle.knock_down;
                        }
                        newBullet.GetComponent<Bullet>().w.player = player;
                        newBullet.GetComponent<Bullet>().shot_player = player;
                        // Spawns at this spell object's own position rather than at shotPos or
                        // beside the player.
                        newBullet.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                        newBullet.transform.Rotate(0, player.transform.eulerAngles.y + 180, 0);

                        Vector3 targetDir = frontSight - newBullet.transform.position;
                        Vector3 newDir = Vector3.RotateTowards(newBullet.transform.forward, targetDir, 100, 0);
                        Quaternion tmpRotation = Quaternion.LookRotation(newDir);
                        newBullet.transform.rotation = new Quaternion(tmpRotation.x, tmpRotation.y, tmpRotation.z, tmpRotation.w);
                        newBullet.transform.position = newBullet.transform.position + newBullet.transform.forward * bullet_start_position;

                    }
                    break;

            }
        }
    }
}
