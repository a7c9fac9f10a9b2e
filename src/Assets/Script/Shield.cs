/*
 * Shield item that decides whether a weapon hit is blocked and performs parries. isBlock succeeds
 * only while the holder's animator is in the GroundedBlock state and the hit comes from in front,
 * and it spawns a block effect when it does. Parry works from states tagged grounded: it knocks
 * down every living opponent within 3 units that is attacking and triggers slow motion. The
 * holder's tag decides which side counts as the opponent.
 */
using UnityEngine;
public class Shield : Item {

    public ParticleSystem blockEffect;
    public GameObject reflectEffect;

    // Use this for initialization
    void Start()
    {

        // Parry reads the tag of player, so Start must have run before Parry is called.
        player = GetComponentInParent<ThirdPersonCharacter>().gameObject;

    }

    // Update is called once per frame
    void Update()
    {

    }



    public bool isBlock(Weapon w)
    {
       


     

        bool isblocks = false;

        if (GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GroundedBlock") )
        {
            if (w.coll_obj)
            {
                // Vector3.Angle returns 0 to 180 degrees between the holder's facing and the
                // direction to the hit point, so under 90 means the front half; e.g. a hit
                // straight behind gives 180 and is not blocked.
                float angle = Vector3.Angle(GetComponentInParent<ThirdPersonCharacter>().gameObject.transform.forward, w.hitPosition- GetComponentInParent<ThirdPersonCharacter>().gameObject.transform.position);
                if (Mathf.Abs(angle) < 90)
                {
                    isblocks = true;



                    ParticleSystem ps = Instantiate(blockEffect);
                    ps.transform.position = w.coll_obj.transform.position;
                    ps.gameObject.transform.LookAt(w.hitPosition);
                    // Flags the spawned effect to remove itself after it plays.
                    ps.GetComponent<MyParticle>().play_end_destory = true;
                    ps.Play();


                }
            }

        }


        return isblocks;

    }

    public void Parry()
    {
       
       

        // A holder tagged neither Player nor monster does nothing here.
        if (player.tag == "Player")
        {
            if (GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("grounded"))
            {

                GetComponentInParent<Animator>().Play("Parry");
            

                foreach (var m in GameObject.FindGameObjectsWithTag("monster"))
                {
                    Monster mob = m.GetComponent<Monster>();
                    if(!mob.isDie){
                                    if (Vector3.Distance(mob.transform.position, this.transform.position) < 3)
                            {
                                // Only opponents currently in a state tagged attack or arts are
                                // knocked down; opponents in range that are not attacking are
                                // unaffected.
                                if(mob.anim.GetCurrentAnimatorStateInfo(0).IsTag("attack") || mob.anim.GetCurrentAnimatorStateInfo(0).IsTag("arts")){
                                mob.anim.Play("KnockDown");

                            
                                ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().slowmotionOn(0, 0.5f);

                            

                                }
                            }
                    }
            }


            }


        }


        if(player.tag == "monster"){
            

            
              if (GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("grounded"))
            {

                GetComponentInParent<Animator>().Play("Parry");
            

                foreach (var m in GameObject.FindGameObjectsWithTag("Player"))
                {
                   Player mob = m.GetComponent<Player>();
                    if(!mob.IsDead){
                            if (Vector3.Distance(mob.transform.position, this.transform.position) < 3)
                            {
                                if(mob.m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("attack") || mob.m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("arts")){
                                mob.m_Animator.Play("KnockDown");

                                 // Only the monster-side parry creates a parry effect on the
                                 // knocked-down player.
                                 ManagerClass.Instance.playerUi.GetComponent<UI>().CreateParryEffect(mob.gameObject);
                                ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().slowmotionOn(0, 0.5f);

                            

                                }
                            }
                    }
            }


            }
            


            }
        }
    
}
