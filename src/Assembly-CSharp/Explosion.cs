/*
 * A blast that harms the player by distance, not collision. During its first 0.1 seconds of
 * physics time, a player within 5 units (or 10 when skill3 is active) is ragdolled with
 * noLimitRagTime and IsDead set, and after that the sphere collider is turned off. Once destory is
 * set and the particles have stopped, the object removes itself.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public GameObject player;
    public Weapon w;
    public ParticleSystem particleSystem;


    public bool destory;
    float time = 0;
    float size = 0;
    void Start()
    {
    }
    /// <summary>
    /// Copies the weapon's damage, style, property and force into a new Weapon whose player is this
    /// explosion's player.
    /// </summary>
    public void setWeapon(Weapon weapon)
    {
        w = new Weapon();
        w.damage = weapon.damage;
        w.player = player;
        w.attackStyle = weapon.attackStyle;
        w.weaponProperty = weapon.weaponProperty;
        w.weapon_force = weapon.weapon_force;
    }
    // Update is called once per frame
    void Update()
    {


    }
    void FixedUpdate()
    {
        time += Time.fixedDeltaTime;
        // time adds up fixed steps, so at a 0.02-second step the distance check runs about five
        // times before the collider is turned off.
        if (time > 0.1f)
        {
            GetComponent<SphereCollider>().enabled = false;
        }
        else if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.activeSelf == true) //비행선 타고있을때
        {
            if (Vector3.Distance(ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position, this.transform.position) < 10f)
            {
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager>().noLimitRagTime = true;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager>().on = true;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.IsDead = true;
            }
        }
        else
        {
            if (Vector3.Distance(ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position, this.transform.position) < 5f)
            {
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager>().noLimitRagTime = true;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager>().on = true;
                ManagerClass.Instance.currentGameInfo.currentMap.instance_player.IsDead = true;
            }
        }
      

        if (!particleSystem.isPlaying && destory)
        {
            // The flag is cleared so Destroy is requested only once.
            destory = false;
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter(Collider other)
    {


    }

}
