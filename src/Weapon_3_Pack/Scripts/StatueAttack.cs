/*
 * Each time this object is enabled, spawns an explosion effect at its position that carries a
 * collision weapon with 100 damage.
 */
using UnityEngine;

public class StatueAttack : MonoBehaviour
{
    public GameObject explosion_attack_Effect;

    public void explosion()
    {
        Weapon explosion_attack = new Weapon();
        explosion_attack.damage = 100;

        explosion_attack.attackStyle = Weapon.AttackStyle.collision;

        GameObject explosion = GameObject.Instantiate(explosion_attack_Effect);
        explosion.GetComponent<Explosion>().destory = true;
        explosion.GetComponent<Explosion>().w = explosion_attack;
        explosion.transform.position = gameObject.transform.position;
    }

    /// <summary>
    /// OnEnable fires on every activation, not just the first, so each re-enable spawns another
    /// explosion.
    /// </summary>
    private void OnEnable()
    {
        explosion();
    }

    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
