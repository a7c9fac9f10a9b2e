/*
 * Drives a charge-and-release slingshot built on Spell. PullRope starts PullTime, which raises
 * power while pull stays true, and ReleaseRope starts ReleaseRopeTime, which clears pull once the
 * animator reaches the bow state. PullTime then fires through shot and shotBullet only if power
 * has passed 0.5. shotBullet spawns one bullet whose speed scales with power, then deactivates the
 * object. shotReady gates everything: OnEnable sets it and shot clears it, so each activation
 * allows one shot, and Drop aborts a loaded sling.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class SlingShot : Spell
{
    public GameObject rope;
    public GameObject drawPoint;
    public GameObject knot1;
    public GameObject knot2;
    public float power ;
    /// <summary>
    /// True while the rope is held; PullTime loops on it, and only ReleaseRopeTime and Drop set it
    /// back to false.
    /// </summary>
    public bool pull;
    public GameObject slingShot_r;
    void OnEnable()
    {
        if (slingShot_r)
        {
            slingShot_r.SetActive(false);
        }
        rope.SetActive(true);
        // Switching each knot off and then on again makes its own disable and enable handlers run,
        // restarting it every time the sling is enabled.
        knot1.SetActive(false);
        knot1.SetActive(true);
        knot2.SetActive(false);
        knot2.SetActive(true);
        drawPoint.SetActive(false);
        onDelay = false;
        shotReady = true;
        if (hangWeapon)
        {
            hangWeapon.SetActive(false);
        }
        if (showReadyBullet)
        {
            showReadyBullet.SetActive(true);
        }
    }
    void OnDisable()
    {
        if (slingShot_r)
        {
            slingShot_r.SetActive(true);
        }
        rope.SetActive(false);
        drawPoint.SetActive(false);
        if (showReadyBullet)
        {
            showReadyBullet.SetActive(false);
        }
    }
    public void PullRope()
    {
        Debug.Log("pull");
        // Ignored while a pull is already running or after the single shot is spent, so repeated
        // calls start only one PullTime coroutine.
        if(!pull && shotReady)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().GunCamOn(true, camTr);
            drawPoint.SetActive(true);
            pull = true;
            StartCoroutine(PullTime());
        }
    }
    public IEnumerator PullTime()
    {
        anim.Play("preBowReady");
        ManagerClass.Instance.playerUi.GetComponent<UI>().slingShotPullRope.Play();
        power = 0;
        if (showReadyBullet)
        {
            showReadyBullet.SetActive(true);
        }
        // Each step adds 0.01 and waits at least 0.01 s, and WaitForSeconds never resumes before
        // the next frame. Full power therefore takes 100 steps: about 1 s at best, and nearer 1.7
        // s at 60 frames per second.
        while (pull)
        {
            if (power < 1)
            {
                power += 0.01f;
            }
            yield return new WaitForSeconds(0.01f);
        }
        Debug.Log("shot");
        // A release with power above 0.5 (more than 50 steps) fires. A weaker pull only drops the
        // gun camera, and shotReady stays true, so another pull is allowed.
        if (shotReady && power > 0.5f)
        {
            shot();
        }
        else
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().GunCamOn(false, camTr);
        }
        yield return null;
    }

    public IEnumerator ReleaseRopeTime()
    {
        Debug.Log("releaseRopeTime");
        // Keeps requesting the attack animation every 0.01 s until the base layer is in the bow
        // state. Only then does it end the pull, so the shot waits for the release animation.
        while (!anim.GetCurrentAnimatorStateInfo(0).IsName("bow"))
        {
            anim.SetInteger("Attack", anim_attack);
            yield return new WaitForSeconds(0.01f);
        }
        pull = false;

        yield return null;
    }
    public void ReleaseRope()
    {
        Debug.Log("release");
        anim.SetFloat("Weapon_speed", speed);
        drawPoint.SetActive(false);
        if (ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().gunCam)
        {
            StartCoroutine(ReleaseRopeTime());
        }

    }
    public void shot()
    {
        Debug.Log("shot");
        StartCoroutine(shotBullet(shotBulletTime));
        // Cleared so PullRope refuses further pulls; it is set again only by OnEnable after
        // shotBullet deactivates this object.
        shotReady = false;
    }
    public void Drop()
    {
        // Only a loaded sling can be dropped; StopAllCoroutines ends any pull or release loop
        // before pull is reset by hand.
        if(shotReady)
        {
            StopAllCoroutines();
            anim.Play("PickUp");
            if (bullet.dropItem)
            {
                GameObject newObj = Instantiate(bullet.dropItem);
                newObj.transform.position = drawPoint.transform.position;
                newObj.transform.rotation = drawPoint.transform.rotation;
            }
            pull = false;
            drawPoint.SetActive(false);
            ManagerClass.Instance.playerUi.GetComponent<UI>().GunCamOn(false, camTr);
            gameObject.SetActive(false);
        }
    }
    public IEnumerator shotBullet(float time)
    {
        yield return new WaitForSeconds(0.01f);
        if (showReadyBullet)
        {
            showReadyBullet.SetActive(false);
            ManagerClass.Instance.playerUi.GetComponent<UI>().slingShotReleaseRope.Play();
        }

        frontSight = player.gameObject.transform.position + player.gameObject.transform.forward * -1 + new Vector3(0, 1.5f, 0);
        if (player.tag == "Player")
        {
            RaycastHit hit;
            Vector3 p1 = ManagerClass.Instance.playerUi.GetComponent<UI>().cam.transform.position;
            if (Physics.Raycast(p1, ManagerClass.Instance.playerUi.GetComponent<UI>().cam.transform.forward, out hit, 1000f))
            {
                frontSight = hit.point;
                Debug.Log("hit " + hit.collider.gameObject.tag);
            }
            else
            {
                frontSight = p1 + ManagerClass.Instance.playerUi.GetComponent<UI>().cam.transform.forward * 1000;
            }
        }

        GameObject newBullet = Instantiate(bullet.gameObject);
        newBullet.GetComponent<Bullet>().destory = false;

        newBullet.GetComponent<Bullet>().w = new Weapon();
        newBullet.GetComponent<Bullet>().w.damage = bullet.GetComponent<Bullet>().damage;

        newBullet.GetComponent<Bullet>().w.weapon_force = bullet.GetComponent<Bullet>().weapon_force;

        // Speed follows draw strength: a full pull gives about 50, and the weakest shot that fires
        // (power just over 0.5) gives about 25.
        newBullet.GetComponent<Bullet>().Vx = power * 50;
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

        newBullet.transform.Rotate(0, player.transform.eulerAngles.y + 180, 0);

        Vector3 targetDir = frontSight - newBullet.transform.position;
        Vector3 newDir = Vector3.RotateTowards(newBullet.transform.forward, targetDir, 100, 0);
        Quaternion tmpRotation = Quaternion.LookRotation(newDir);
        newBullet.transform.rotation = new Quaternion(tmpRotation.x, tmpRotation.y, tmpRotation.z, tmpRotation.w);
        newBullet.transform.position = newBullet.transform.position + newBullet.transform.forward * bullet_start_position;

        ManagerClass.Instance.playerUi.GetComponent<UI>().GunCamOn(false, camTr);
        // Deactivating here ends the sling's single use; the next activation runs OnEnable and
        // reloads it.
        this.gameObject.SetActive(false);
    }
}
