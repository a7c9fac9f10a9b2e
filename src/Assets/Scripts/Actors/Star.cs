/*
 * Runs a collectible light that starts lit when on is set, or lights once repeated charge calls
 * push its energy past max_energy. While lit, a Player touching it heals the girl NPC by 50 and
 * turns it off. A Bullet hitting it destroys the bullet, turns it off and sends the girl NPC to
 * the star.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    public bool on;
    public float max_energy;
    public float current_energy;
    public ParticleSystem onEffect;
    public ParticleSystem instance_onEffect;
    public ParticleSystem chargeEffect;
    public ParticleSystem instance_chargeEffect;
    public ParticleSystem CollisionEffect;
    public LightPoint lightPoint;
	// Use this for initialization
	void Start () {
        if (on)
        {
            OnStar();
        }
        else
        {
            lightPoint.gameObject.SetActive(false);
        }
	}
    void OnDisable()
    {
        // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 and the
        // star relights on about half of its disables.
        if (Random.Range(0, 2) > 0)
        {
            OnStar();
        }
    }
	public void charge () {
        if (!on)
        {
            if (max_energy < current_energy)
            {
                OnStar();
            }
            else
            {
                // Energy grows with elapsed time: with max_energy 3 and one call per frame, the
                // star lights just over 3 seconds later.
                current_energy += Time.deltaTime*1;
            }

            // A new charge effect spawns only while the stored instance is null or already
            // destroyed, so at most one plays at a time.
            if (chargeEffect && instance_chargeEffect == null)
            {
                instance_chargeEffect = Instantiate<ParticleSystem>(chargeEffect, transform.position, transform.rotation);
                instance_chargeEffect.GetComponent<MyParticle>().play_end_destory = true;

            }
        }
	}
    public void OnStar()
    {
        on = true;
        if (lightPoint)
        {
            lightPoint.gameObject.SetActive(true);
        }
        if (instance_onEffect == null)
        {
            instance_onEffect = Instantiate<ParticleSystem>(onEffect, transform);
            instance_onEffect.GetComponent<MyParticle>().play_end_destory = true;
        }

        current_energy = 0;
    }
    public void OffStar()
    {

        if (lightPoint)
        {
            lightPoint.gameObject.SetActive(false);
        }
        ParticleSystem.MainModule main_module = instance_onEffect.main;
        // Turning off looping lets the lit effect finish its current cycle instead of stopping at
        // once.
        main_module.loop = false;
        on = false;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && on)
        {
            ParticleSystem collisionEffect = Instantiate<ParticleSystem>(CollisionEffect, transform.position, transform.rotation);
            collisionEffect.GetComponent<MyParticle>().play_end_destory = true;
            ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.RecoveryHp(50);
            OffStar();
        }
        if (other.GetComponent<Bullet>() && on)
        {
            ParticleSystem collisionEffect = Instantiate<ParticleSystem>(CollisionEffect, transform.position, transform.rotation);
            collisionEffect.GetComponent<MyParticle>().play_end_destory = true;
            OffStar();
            Destroy(other.gameObject);
            ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.MovePosition = transform.position;
        }
    }
}
