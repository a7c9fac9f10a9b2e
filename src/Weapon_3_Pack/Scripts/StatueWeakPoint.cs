/*
 * When hit, plays a self-destroying damage effect at this point, activates one randomly chosen
 * statue from its list and deactivates the statue it belongs to.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatueWeakPoint : MonoBehaviour
{
    public List<Statue> nextStatueList;
    public ParticleSystem damageEffect;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DeductPoints(Weapon w)
    {
        ParticleSystem damageParticle = GameObject.Instantiate<ParticleSystem>(damageEffect);
        damageParticle.transform.position = transform.position;
        damageParticle.GetComponent<MyParticle>().play_end_destory = true;
        damageParticle.Play();

        // An empty list skips activation; otherwise the int Range excludes its upper bound, so
        // with 3 entries the index is 0, 1 or 2.
        if (nextStatueList.Count > 0)
        {
            nextStatueList[UnityEngine.Random.Range(0, nextStatueList.Count)].gameObject.SetActive(true);
        }
       GetComponentInParent<Statue>().gameObject.SetActive(false);
    }
}
